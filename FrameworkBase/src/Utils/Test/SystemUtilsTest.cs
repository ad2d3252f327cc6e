/*
 * Exercises SystemUtils.FileAppend in a scratch folder under the temp path. It checks that the
 * method creates missing files, adds text at the end, and throws for read-only files, missing
 * folders and paths ending in a separator, but not for empty text. The steps share test.txt and
 * must run in order, because each check depends on the file state left by the one before.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Security.Permissions;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FrameworkBase.Utils.Test
{
    [TestFixture]
    public class SystemUtilsTest
    {
        [Test]
        public void FileAppend_Test()
        {
            string tempDir = Path.Combine(Path.GetTempPath(), "tempo");

            if (!Directory.Exists(tempDir))
                Directory.CreateDirectory(tempDir);

            bool failed = false;

            try
            {
                SystemUtils.FileAppend(Path.Combine(tempDir, "test.txt"), "test");
            }
            catch
            {
                failed = true;
            }

            Assert.IsFalse(failed);

            if (File.Exists(Path.Combine(tempDir, "test.txt")))
                File.Delete(Path.Combine(tempDir, "test.txt"));

            // From here the flag marks success: it becomes true only when the file exists after
            // the append, so the assert expects true.
            failed = false;

            try
            {
                SystemUtils.FileAppend(Path.Combine(tempDir, "test.txt"), "test");
                if (File.Exists(Path.Combine(tempDir, "test.txt")))
                    failed = true;
            }
            catch
            {
            }

            Assert.IsTrue(failed);

            string textTest = "111";
            failed = false;

            try
            {
                SystemUtils.FileAppend(Path.Combine(tempDir, "test.txt"), textTest);

                TextReader tr = new StreamReader(Path.Combine(tempDir, "test.txt"));
                // The new text must come after the text written by the earlier append.
                if (tr.ReadToEnd().EndsWith(textTest))
                    failed = true;
                tr.Close();
            }
            catch
            {
            }

            Assert.IsTrue(failed);

            if (!File.Exists(Path.Combine(tempDir, "test.txt")))
                File.Create(Path.Combine(tempDir, "test.txt"));

            File.SetAttributes(Path.Combine(tempDir, "test.txt"), FileAttributes.ReadOnly);
            failed = false;

            try
            {
                SystemUtils.FileAppend(Path.Combine(tempDir, "test.txt"), "333");
            }
            catch
            {
                failed = true;
            }

            // The read-only flag is cleared before asserting, so a failing assert does not leave a
            // file that later runs cannot delete.
            File.SetAttributes(Path.Combine(tempDir, "test.txt"), FileAttributes.Normal);
            Assert.IsTrue(failed);

            // testa diretorio invalido
            failed = false;

            try
            {
                // FileAppend is expected not to create missing folders, so this call must throw.
                SystemUtils.FileAppend(Path.Combine(tempDir, "unexistantfolder", "test2.txt"), "444");
            }
            catch
            {
                failed = true;
            }

            Assert.IsTrue(failed);

            // string vazia
            failed = false;
            try
            {
                SystemUtils.FileAppend(Path.Combine(tempDir, "test3.txt"), "");
            }
            catch
            {
                failed = true;
            }
            Assert.IsFalse(failed);

            failed = false;
            try
            {
                // A path ending in a separator names a directory rather than a file, so the append
                // must throw.
                SystemUtils.FileAppend(Path.Combine(tempDir, "wrongfilepath") + Path.DirectorySeparatorChar, "555");
            }
            catch
            {
                failed = true;
            }
            Assert.IsTrue(failed);
        }
    }
}
