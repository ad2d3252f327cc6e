/*
 * Declares the zip compression levels, passed on as 0..9 stream levels, and two callback
 * signatures that carry the file and archive names of a compressed or decompressed file.
 */
namespace FrameworkBase.Utils.Archivers
{
	/// <summary>
	/// Zip compression level (ZipOutputStream.SetLevel 0..9).
	/// </summary>
	public enum ZipCompressionLevel
	{
		Store = 0,
		Fastest = 1,
		Normal = 6,
		Maximum = 9
	}

	public delegate void ZipFileCompressed(string aFileName, string aTargetArchive);
	public delegate void ZipFileDecompressed(string aZipFilePath, string aEntryName, string aFileName);
}
