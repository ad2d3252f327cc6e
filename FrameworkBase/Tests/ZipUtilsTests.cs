/*
 * Tests ZipUtils on a temporary tree rebuilt before each test: src holding a.txt, sub/b.txt and an
 * empty folder sub/empty. Compressing and decompressing a folder must rebuild the tree, empty
 * folder included. Decompressing must refuse an entry that points above the target. Entry names,
 * single-file compression and stream compression are also checked. TearDown deletes the whole
 * folder.
 */
using System.IO;
using System.Linq;
using System.Text;
using FrameworkBase.Utils.Archivers;
using ICSharpCode.SharpZipLib.Zip;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class ZipUtilsTests
	{
		private string _Dir;

		[SetUp]
		public void SetUp()
		{
			_Dir = Path.Combine(Path.GetTempPath(), "ZipUtilsTests");
			// A folder left by an aborted run is removed first, so every test starts from the same
			// files.
			if (Directory.Exists(_Dir))
				Directory.Delete(_Dir, true);
			Directory.CreateDirectory(Path.Combine(_Dir, "src", "sub", "empty"));
			File.WriteAllText(Path.Combine(_Dir, "src", "a.txt"), "alpha");
			File.WriteAllText(Path.Combine(_Dir, "src", "sub", "b.txt"), "beta");
		}

		[TearDown]
		public void TearDown()
		{
			Directory.Delete(_Dir, true);
		}

		[Test]
		public void FolderCompress_ToFolderDecompress_RecreatesTree()
		{
			string zip = Path.Combine(_Dir, "tree.zip");
			ZipUtils.FolderCompress(Path.Combine(_Dir, "src"), zip, ZipCompressionLevel.Normal);
			string target = Path.Combine(_Dir, "out");
			ZipUtils.ToFolderDecompress(zip, target);
			Assert.AreEqual("alpha", File.ReadAllText(Path.Combine(target, "a.txt")));
			Assert.AreEqual("beta", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
			Assert.IsTrue(Directory.Exists(Path.Combine(target, "sub", "empty")));
		}

		[Test]
		public void ToFolderDecompress_EntryOutsideTarget_IsRefused()
		{
			string zip = Path.Combine(_Dir, "up.zip");
			using (ZipOutputStream output = new ZipOutputStream(File.Create(zip)))
			{
				// Extracted into the out folder, "../x.txt" would land directly in _Dir, outside
				// the target.
				output.PutNextEntry(new ZipEntry("../x.txt"));
				output.Write(Encoding.UTF8.GetBytes("up"), 0, 2);
			}
			Assert.Throws<IOException>(() => ZipUtils.ToFolderDecompress(zip, Path.Combine(_Dir, "out")));
			// Besides the IOException, nothing may have been written outside the target.
			Assert.IsFalse(File.Exists(Path.Combine(_Dir, "x.txt")));
		}

		[Test]
		public void EntryNames_AreRelativeWithSlashes_FileAndStreamRoundTrips()
		{
			string zip = Path.Combine(_Dir, "files.zip");
			// Entry names are relative to the base folder passed in and use forward slashes, so
			// the base folder's own name never appears.
			ZipUtils.FilesCompress(Directory.GetFiles(Path.Combine(_Dir, "src"), "*", SearchOption.AllDirectories), Path.Combine(_Dir, "src"), zip, ZipCompressionLevel.Maximum, null);
			using (ZipFile file = new ZipFile(zip))
				CollectionAssert.AreEquivalent(new[] { "a.txt", "sub/b.txt" }, file.Cast<ZipEntry>().Select(e => e.Name).ToArray());

			// Replaces files.zip with a single-entry archive. The "new" folder does not exist yet,
			// so ToFileDecompress has to create it.
			ZipUtils.FileCompress(Path.Combine(_Dir, "src", "a.txt"), zip, ZipCompressionLevel.Fastest);
			ZipUtils.ToFileDecompress(zip, Path.Combine(_Dir, "new", "a-copy.txt"));
			Assert.AreEqual("alpha", File.ReadAllText(Path.Combine(_Dir, "new", "a-copy.txt")));

			using (MemoryStream source = new MemoryStream(Encoding.UTF8.GetBytes("streamed")))
			using (MemoryStream zipped = ZipUtils.StreamCompress(source, "data.bin"))
			using (ZipInputStream input = new ZipInputStream(zipped))
			{
				// The MemoryStream from StreamCompress is read from its start and holds one entry
				// with the given name.
				Assert.AreEqual("data.bin", input.GetNextEntry().Name);
				Assert.AreEqual("streamed", new StreamReader(input).ReadToEnd());
			}
		}
	}
}
