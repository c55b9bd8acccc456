
namespace SyreNor
{
    // The product's descriptor: its title and pages come from the program's settings (App.config); the
    // licence fields are filled by the licence check at start.
    public class Product
    {
        public string pd_title = System.Configuration.ConfigurationManager.AppSettings["ProductTitle"];
        public string pd_about_url = System.Configuration.ConfigurationManager.AppSettings["AboutUrl"];
        public string pd_buyurl = System.Configuration.ConfigurationManager.AppSettings["BuyUrl"];
        public string pd_support_url = System.Configuration.ConfigurationManager.AppSettings["SupportUrl"];
        public string pd_helpurl = System.Configuration.ConfigurationManager.AppSettings["HelpUrl"];
        public string email;
        public string pd_license_key;
        public string pd_days_remains;
        public int pd_bit;
    }

    public static class GlobalConfig
    {
        public static string pd_version = System.Configuration.ConfigurationManager.AppSettings["ProductVersion"];
    }
}
