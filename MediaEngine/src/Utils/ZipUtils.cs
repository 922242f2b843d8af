using System;
using System.IO;
using System.IO.Packaging;

namespace MediaEngine.Utils
{
	/// <summary>
	/// Wraps a System.IO.Packaging package; the package must be closed with Close for entries to be
	/// flushed to disk.
	/// </summary>
	class ZipFile
	{
		private Package zipPackage;

		/// <summary>
		/// Opens or creates a zip file.
		/// </summary>
		public ZipFile(string zipFilename, FileMode zipMode)
		{
			zipPackage = Package.Open(zipFilename, zipMode);
		}

		/// <summary>
		/// Closes a zip file.
		/// </summary>
		public void Close()
		{
			zipPackage.Close();
		}

		/// <summary>
		/// Creates a zip entry inside the current zip file.
		/// </summary>
		public PackagePart CreateEntry(string relativeName)
		{
			// Part names must be relative URIs; CreatePartUri turns a name such as ".\dir\a.txt"
			// into a part URI such as "/dir/a.txt".
			var uri = PackUriHelper.CreatePartUri(new Uri(relativeName, UriKind.Relative));
			// if already exists, create will throw. we cannot check for existence
			// without creating a uri however, hence this check and the delete.
			if (zipPackage.PartExists(uri))
			{
				// Deleting first lets a name that is added again replace the earlier entry, so the
				// last write wins.
				zipPackage.DeletePart(uri);
			}
			// The content type is left empty and every entry uses normal compression.
			return zipPackage.CreatePart(uri,
				"", 
				CompressionOption.Normal);
		}

        /// <summary>
        /// Adds file to zip
        /// </summary>
        public void AddFile(PackagePart entry, string fileName)
        {
            // The part stream is disposed by the using block before the next entry is created, so
            // each entry is written in full before moving on.
            using (Stream dest = entry.GetStream())
			{
				// FileShare.ReadWrite allows reading a file that another process still holds open
				// for writing, such as a live log.
				using (var stream = new FileStream(fileName, FileMode.Open,
				 FileAccess.Read, FileShare.ReadWrite))
                {
                    CopyStream(stream, dest);
                    stream.Close();
                }
				dest.Close();
            }
        }

        public void AddContent(PackagePart entry, string fileContent)
        {

            using (Stream dest = entry.GetStream())
            {
                // ASCII encoding turns any character above 127 into a question mark, so non-ASCII
                // text does not survive the round trip.
                using (StreamWriter sw = new StreamWriter(dest, System.Text.Encoding.ASCII))
                {
					sw.Write(fileContent);
					sw.Close();
                }
				dest.Close();
            }
        }

        /// <summary>
        /// Copy input stream to output stream
        /// </summary>
        private void CopyStream(System.IO.Stream input, System.IO.Stream output)
        {
            // A 32768-byte buffer keeps each read below the large object heap threshold while
            // limiting the number of calls.
            byte[] buffer = new byte[32768];
            int bytesRead;

            while (true)
            {
                bytesRead = input.Read(buffer, 0, buffer.Length);

                // Read returns zero only at end of stream, which ends the copy; an empty source
                // yields an empty entry.
                if (bytesRead <= 0)
                {
                    break;
                }
                output.Write(buffer, 0, bytesRead);
            }
        }
    }

	public static class ZipUtil
	{
        public static void ZipDirectory(string zipFilename, FileMode fileMode, string dirName, ProcessFileDelegate processFile)
		{
            ZipFile zip = null;

            try
            {
                zip = new ZipFile(zipFilename, fileMode);
                var directoryInfo = new DirectoryInfo(dirName);
                // determine path of enclosing directory
                var rootDir = directoryInfo.FullName.Substring(0, directoryInfo.FullName.LastIndexOf(Path.DirectorySeparatorChar));
                walkDirTree(zip, directoryInfo, rootDir, processFile);
            }
            finally
            {
                // The package is closed even when walking the tree throws, so the archive file is
                // not left locked.
                if (zip != null)
                {
                    zip.Close();
                }
            }
		}

		/// <summary>
		/// Add all files contained in a specified folder to a zip file
		/// </summary>
		/// <param name="zip">Zip file where files get added</param>
		private static void walkDirTree(ZipFile zip, DirectoryInfo dir, string rootDir, ProcessFileDelegate processFile)
		{
			foreach (var file in dir.GetFiles())
			{
                // With no callback every file is copied.
                ProceesFileMode mode = (null != processFile) ? 
                    processFile(file) : ProceesFileMode.CopyFile;

                PackagePart entry = null;

                // A skipped file gets no entry at all, while a truncated file still appears, only
                // with no content.
                if (mode != ProceesFileMode.Skip)
                {
                    var entryName = file.FullName;
                    // Replace swaps every occurrence of the root text, not just the leading one.
                    entryName = entryName.Replace(rootDir, ".");
                    entry = zip.CreateEntry(entryName);
                }

                if (mode == ProceesFileMode.CopyFile || mode == ProceesFileMode.Proceed)
				{
					zip.AddFile(entry, file.FullName);
				}
                else if (mode == ProceesFileMode.Truncate)
				{
					// Writing an empty string creates the entry with zero bytes.
					zip.AddContent(entry, "");
				}
			}
			// Files are added before subfolders, so entries follow a depth-first order.
			foreach (var subDir in dir.GetDirectories())
			{
                walkDirTree(zip, subDir, rootDir, processFile);
			}
		}


        /// <summary>
        /// Add all files in a directory matching a pattern to zip
        /// </summary>
        public static void AddFilesToZip(string zipFilename, FileMode fileMode, string dirName, string filePattern)
        {
            ZipFile zip = null;
            try
            {
                zip = new ZipFile(zipFilename, fileMode);
                var directoryInfo = new DirectoryInfo(dirName);
                foreach (var file in directoryInfo.GetFiles(filePattern))
                {
						// Only the file name is kept, so files whose names differ only by folder
						// would replace one another.
						var entryName = ".\\" + Path.GetFileName(file.FullName);
                        PackagePart entry = zip.CreateEntry(entryName);
                        zip.AddFile(entry, file.FullName);
                }
            }
            finally
            {
                if (zip != null)
                {
                    zip.Close();
                }
            }
        }

        /// <summary>
        /// Add a single file to zip
        /// </summary>
        public static void AddFileToZip(string zipFilename, FileMode fileMode, string fileToAdd)
        {
            ZipFile zip = null;

            try
            {
                zip = new ZipFile(zipFilename, fileMode);

                // When the archive is opened to append, an entry with the same name is replaced
                // instead of duplicated.
                var entryName = ".\\" + Path.GetFileName(fileToAdd); // only add filename, no path
                PackagePart entry = zip.CreateEntry(entryName);
                zip.AddFile(entry, fileToAdd);
            }
            finally
            {
                if (zip != null)
                {
                    zip.Close();
                }
            }
        }

        /// <summary>
        /// Add textual content to zip
        /// </summary>
        public static void AddTextToZip(string zipFilename, FileMode fileMode, string fileToAdd, string fileContent)
        {
            ZipFile zip = null;

            try
            {
                zip = new ZipFile(zipFilename, fileMode);

                // The text is stored under the file name alone; no file is read from disk.
                var entryName = ".\\" + Path.GetFileName(fileToAdd); // only add filename, no path
                PackagePart entry = zip.CreateEntry(entryName);
                zip.AddContent(entry, fileContent);
            }
            finally
            {
                if (zip != null)
                {
                    zip.Close();
                }
            }
        }
	}

}
