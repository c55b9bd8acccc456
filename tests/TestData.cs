using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SyreNor.Tests
{
    // The test's OLM data: the folder of items under Data/olm, and an .olm archive made from it.
    internal static class TestData
    {
        public static string OlmFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "olm"); }
        }

        public static string NewTempFolder()
        {
            // A new GUID folder on every call keeps tests from sharing files; nothing here deletes
            // it.
            string folder = Path.Combine(Path.GetTempPath(), "syrenor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string MakeOlm()
        {
            string olm = Path.Combine(NewTempFolder(), "archive.olm");
            // The archive is a zip of Data/olm; writing into a fresh folder keeps
            // CreateFromDirectory from failing on an existing file.
            ZipFile.CreateFromDirectory(OlmFolder, olm);
            return olm;
        }

        public static string ItemFile(string name)
        {
            // The name must occur exactly once anywhere under the data folder.
            return Directory.GetFiles(OlmFolder, name, SearchOption.AllDirectories).Single();
        }
    }
}
