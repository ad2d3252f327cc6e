/*
 * Uses SharpZipLib to build zip archives from one file, a list of files, a whole folder or a
 * stream, and to extract archives to one file or to a folder. The public packing methods open the
 * target archive and a ZipOutputStream at the chosen level. They then hand the stream to the
 * private FilesCompress, which derives entry names relative to a source folder, and to
 * StreamCompress, which copies data into one entry. An existing archive is overwritten after its
 * read-only attribute is removed. Optional callbacks report each file packed or unpacked.
 */
using System;
using System.IO;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Checksum;

namespace FrameworkBase.Utils.Archivers
{
  public class ZipUtils
  {
    #region Private Methods

    /// <summary>
    /// An entry name is the file path with the source folder text removed and one leading slash or
    /// backslash dropped. For example, source C:\data and file C:\data\sub\a.txt give sub\a.txt.
    /// The callback gets the file path and archive path after that file's entry is written.
    /// </summary>
    private static void FilesCompress(string aSourceDir, string aTargetArchive, ZipOutputStream aZipStream, IEnumerable aFiles, ZipFileCompressed aOnFileCompressed)
    {
      string entry;
      foreach (string fileName in aFiles)
      {
        using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          entry = fileName.Replace(aSourceDir, string.Empty);
          if (entry.StartsWith("\\") || entry.StartsWith("/"))
            entry = entry.Substring(1, entry.Length - 1);

          StreamCompress(stream, entry, aZipStream);

          if (aOnFileCompressed != null)
            aOnFileCompressed(fileName, aTargetArchive);
        }
      }
    }

    /// <summary>
    /// Copies the stream into a new entry in 64 KB chunks, stamped with the current time. The size
    /// is set before writing only when the stream can seek. The CRC is computed alongside the copy
    /// and assigned to the entry once all data is written.
    /// </summary>
    private static void StreamCompress(Stream aStream, string aEntryName, ZipOutputStream aZipStream)
    {
      Crc32 crc = new Crc32();
      byte[] buffer = new byte[65536];
      ZipEntry entry = new ZipEntry(aEntryName);
      entry.DateTime = DateTime.Now;
      if (aStream.CanSeek)
        entry.Size = aStream.Length;
      aZipStream.PutNextEntry(entry);

      int count;
      while ((count = aStream.Read(buffer, 0, buffer.Length)) > 0)
      {
        aZipStream.Write(buffer, 0, count);
        crc.Update(new ArraySegment<byte>(buffer, 0, count));
      }

      entry.Crc = crc.Value;      
    }

    #endregion

    #region Public Methods

    public static void FileCompress(string aFilePath, string aTargetArchive, ZipCompressionLevel aCompressionLevel)
    {
      // The file's own folder serves as the source folder, so the entry name is just the file
      // name; no callback is passed.
      FilesCompress(new string[] { aFilePath }, Path.GetDirectoryName(aFilePath), aTargetArchive, aCompressionLevel, null);
    }

    /// <summary>
    /// Packs one file, but the entry takes aZipEntryName instead of a name derived from the file
    /// path.
    /// </summary>
    public static void FileCompressWithRename(string aFilePath, string aZipEntryName, string aTargetArchive, ZipCompressionLevel aCompressionLevel)
    {
      // Clearing the read-only attribute lets FileMode.Create overwrite an existing archive.
      if (File.Exists(aTargetArchive))
        SystemUtils.FileAttributeRemove(aTargetArchive, FileAttributes.ReadOnly);

      using (FileStream targetStream = new FileStream(aTargetArchive, FileMode.Create, FileAccess.Write))
      {
        using (ZipOutputStream zipStream = new ZipOutputStream(targetStream))
        {
          zipStream.SetLevel((int)aCompressionLevel);
          using (FileStream stream = new FileStream(aFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
          {
            StreamCompress(stream, aZipEntryName, zipStream);
          }
        }
      }
    }

    public static void FilesCompress(IEnumerable aFiles, string aSourceDir, string aTargetArchive, ZipCompressionLevel aCompressionLevel, ZipFileCompressed aOnFileCompressed)
    {
      if (File.Exists(aTargetArchive))
        SystemUtils.FileAttributeRemove(aTargetArchive, FileAttributes.ReadOnly);

      using (FileStream targetStream = new FileStream(aTargetArchive, FileMode.Create, FileAccess.Write))
      {
        using (ZipOutputStream zipStream = new ZipOutputStream(targetStream))
        {
          zipStream.SetLevel((int)aCompressionLevel);
          FilesCompress(aSourceDir, aTargetArchive, zipStream, aFiles, aOnFileCompressed);
        }
      }
    }

    public static void FolderCompress(string aSourceDir, string aTargetArchive, ZipCompressionLevel aLevel)
    {
      FolderCompress(aSourceDir, aTargetArchive, aLevel, null);
    }

    public static void FolderCompress(string aSourceDir, string aTargetArchive, ZipCompressionLevel aLevel, ZipFileCompressed aOnFileCompressed)
    {
      if (File.Exists(aTargetArchive))
        SystemUtils.FileAttributeRemove(aTargetArchive, FileAttributes.ReadOnly);

      using (FileStream targetStream = new FileStream(aTargetArchive, FileMode.Create, FileAccess.Write))
      {
        using (ZipOutputStream zipStream = new ZipOutputStream(targetStream))
        {
          zipStream.SetLevel((int)aLevel);

          // Every subdirectory, empty ones included, gets its own entry ending in a slash so the
          // folder tree survives. Files are added afterwards with names relative to aSourceDir.
          string[] dirs = Directory.GetDirectories(aSourceDir, "*", SearchOption.AllDirectories);
          string[] files = Directory.GetFiles(aSourceDir, "*.*", SearchOption.AllDirectories);

          string entry;
          ZipEntry emptyDir;
          
          foreach (string dirName in dirs)
          {
            entry = dirName.Replace(aSourceDir, string.Empty);
            if (entry.StartsWith("\\") || entry.StartsWith("/"))
              entry = entry.Substring(1, entry.Length - 1);
            
            emptyDir = new ZipEntry(StringUtils.StringSuffixForce(entry, "/"));
            emptyDir.DateTime = DateTime.Now;
            zipStream.PutNextEntry(emptyDir);
          }

          FilesCompress(aSourceDir, aTargetArchive, zipStream, files, aOnFileCompressed);
        }
      }
    }

    public static MemoryStream StreamCompress(Stream aStream, string aEntryName)
    {
      // A seekable stream longer than 1048576 bytes uses the fastest level; every other stream,
      // non-seekable ones included, uses the maximum level.
      return StreamCompress(aStream, aEntryName, aStream.CanSeek && aStream.Length > 1048576L ? ZipCompressionLevel.Fastest : ZipCompressionLevel.Maximum);

    }

    /// <summary>
    /// Returns an in-memory zip holding one entry, positioned at 0 for reading; the caller owns the
    /// returned MemoryStream. A seekable source is read from its start and then returned to its old
    /// position. For example, a stream at position 100 is compressed whole and left at 100.
    /// </summary>
    public static MemoryStream StreamCompress(Stream aStream, string aEntryName, ZipCompressionLevel aLevel)
    {
      MemoryStream targetStream = new MemoryStream();
      ZipOutputStream zipStream = new ZipOutputStream(targetStream);
      zipStream.SetLevel((int)aLevel);
      long iniPosition = aStream.CanSeek ? aStream.Position : 0L;

      if (aStream.CanSeek)
        aStream.Seek(0, SeekOrigin.Begin);
      
      StreamCompress(aStream, aEntryName, zipStream);

      if (aStream.CanSeek)
        aStream.Seek(iniPosition, SeekOrigin.Begin);

      // Finish writes the archive's closing records without closing zipStream, which would also
      // close targetStream.
      zipStream.Finish();
      targetStream.Position = 0L;
      return targetStream;
    }

    /// <summary>
    /// Writes only the first non-directory entry to aTargetFilePath, creating its folder if needed.
    /// Later entries are ignored, and an archive with no file entries creates no file.
    /// </summary>
    public static void ToFileDecompress(string aZipFilePath, string aTargetFilePath)
    {
      string targetDir = Path.GetDirectoryName(aTargetFilePath);
      if (!Directory.Exists(targetDir))
        Directory.CreateDirectory(targetDir);

      using (Stream stream = new FileStream(aZipFilePath, FileMode.Open, FileAccess.Read))
      {
        using (ZipInputStream zipStream = new ZipInputStream(stream))
        {
          ZipEntry entry;
          while ((entry = zipStream.GetNextEntry()) != null)
          {
            if (!entry.IsDirectory)
            {
              using (FileStream outputStream = File.Create(aTargetFilePath))
              {
                SystemUtils.StreamCopy(zipStream, outputStream);
              }

              break;
            }
          }
        }
      }
    }

    public static void ToFolderDecompress(string aZipFilePath, string aTargetDirPath)
    {
      ToFolderDecompress(aZipFilePath, aTargetDirPath, null);
    }
    
    /// <summary>
    /// Extracts every entry under aTargetDirPath, turning both slash kinds in entry names into the
    /// platform separator.
    /// </summary>
    public static void ToFolderDecompress(string aZipFilePath, string aTargetDirPath, ZipFileDecompressed aOnFileDecompressed)
    {
      using (Stream stream = new FileStream(aZipFilePath, FileMode.Open, FileAccess.Read))
      {
        using (ZipInputStream zipStream = new ZipInputStream(stream))
        {
          ZipEntry entry;
          while ((entry = zipStream.GetNextEntry()) != null)
          {
            string entryName = Path.Combine(aTargetDirPath, entry.Name.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
            // Any entry whose full path does not start with the target folder plus a separator
            // throws IOException. For example, an entry named ..\x resolves beside the target
            // folder and is rejected. The ordinal comparison is case-sensitive.
            if (!Path.GetFullPath(entryName).StartsWith(Path.GetFullPath(aTargetDirPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
              throw new IOException("Zip entry '" + entry.Name + "' lies outside the target folder '" + aTargetDirPath + "'");
            int separatorIndex = entryName.LastIndexOf(Path.DirectorySeparatorChar);

            // Parent folders come from the entry's own path, so a file whose folder had no entry
            // still extracts. A directory entry such as sub/ ends in a separator, so this step
            // creates that folder itself.
            if (separatorIndex > 0)
            {
              string path = entryName.Substring(0, separatorIndex);
              if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            }

            // For file entries, the callback gets the archive path, the entry name as stored and
            // the local path written.
            if (!entry.IsDirectory)
            {
              using (FileStream outputStream = File.Create(entryName))
              {
                SystemUtils.StreamCopy(zipStream, outputStream);

                if (aOnFileDecompressed != null)
                  aOnFileDecompressed(aZipFilePath, entry.Name, entryName);
              }
            }
          }
        }
      }
    }

    #endregion
  }
}
