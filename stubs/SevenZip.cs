// Replacement for SevenZipSharp (namespace SevenZip), which no registry serves. An Outlook for Mac
// archive (.olm) is a zip, so the archive work is handed on to System.IO.Compression.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SevenZip
{
    public struct ArchiveFileInfo
    {
        public int Index { get; internal set; }
        public string FileName { get; internal set; }
        public bool IsDirectory { get; internal set; }
        public ulong Size { get; internal set; }
    }

    public static class SevenZipCompressor
    {
        // SevenZipSharp loads 7z.dll from this path; the managed replacement has nothing to load.
        public static void SetLibraryPath(string libraryPath)
        {
        }
    }

    public class SevenZipExtractor : IDisposable
    {
        private readonly ZipArchive archive;

        /// <summary>
        /// Only zip archives open here, through ZipFile.OpenRead; SevenZipSharp opens 7z, rar and
        /// the other formats that 7z.dll reads.
        /// </summary>
        public SevenZipExtractor(string archiveFullName)
        {
            archive = ZipFile.OpenRead(archiveFullName);
            var files = new List<ArchiveFileInfo>();
            for (int i = 0; i < archive.Entries.Count; i++)
            {
                var entry = archive.Entries[i];
                files.Add(new ArchiveFileInfo
                {
                    Index = i,
                    FileName = entry.FullName.TrimEnd('/'),
                    IsDirectory = entry.FullName.EndsWith("/"),
                    Size = (ulong)entry.Length,
                });
            }
            ArchiveFileData = new ReadOnlyCollection<ArchiveFileInfo>(files);
        }

        public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData { get; private set; }

        public void ExtractFile(string fileName, Stream stream)
        {
            var entry = archive.Entries.FirstOrDefault(e => e.FullName.TrimEnd('/') == fileName);
            if (entry == null) throw new ArgumentException("The archive holds no file named " + fileName);
            lock (archive)
            {
                using (var source = entry.Open()) source.CopyTo(stream);
            }
        }

        public void ExtractFiles(string directory, params int[] indexes)
        {
            foreach (var index in indexes) Extract(directory, archive.Entries[index]);
        }

        public void ExtractFiles(string directory, params string[] fileNames)
        {
            foreach (var name in fileNames)
                foreach (var entry in archive.Entries.Where(e => e.FullName.TrimEnd('/') == name)) Extract(directory, entry);
        }

        private void Extract(string directory, ZipArchiveEntry entry)
        {
            string target = Path.Combine(directory, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
            // An entry whose name climbs out of the folder is not written outside it.
            if (!Path.GetFullPath(target).StartsWith(Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar)) return;
            if (entry.FullName.EndsWith("/"))
            {
                Directory.CreateDirectory(target);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            lock (archive)
            {
                using (var source = entry.Open())
                using (var file = File.Create(target)) source.CopyTo(file);
            }
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
