// STAND-IN for the product's licence server, which can't be had here. It always refuses: no key is
// valid, so the program runs as a trial user.
namespace SyreNor.Licensing
{
    public static class LicenseServer
    {
        public static bool Activate(string email, string licenseKey, out string refusal)
        {
            refusal = "The licence server refused the key for \"" + email + "\": the key is not valid.";
            return false;
        }
    }
}
