/*
 * Runs a console walk-through of FrameworkBase: each section prints a title, calls one group of
 * helpers on data it builds in place and prints what comes back. ExampleSettings declares two
 * properties backed by PropertyValueGet and PropertyValueSet under the names in their attributes.
 * Main uses it to show the defaults, the dirty flag after a change, and a Save/Load round trip
 * through the string Save returns. The zip section works in a temporary folder that is deleted
 * first if present and removed again at the end, so each run starts from nothing.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using FrameworkBase.Business.Settings;
using FrameworkBase.Collections;
using FrameworkBase.Data;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using FrameworkBase.Utils.Archivers;

namespace FrameworkBaseExample
{
	/// <summary>
	/// A settings object as a program would declare it: each property has a name and a default.
	/// </summary>
	public class ExampleSettings : SettingsObjectBase
	{
		/// <summary>
		/// The attribute name and the key the accessors pass are the same string, "Server"; keep
		/// them equal when renaming.
		/// </summary>
		[PropertyName("Server"), DefaultValue("localhost")]
		public string Server { get { return PropertyValueGet<string>("Server"); } set { PropertyValueSet("Server", value); } }

		/// <summary>
		/// The default is an int literal, matching the int type the accessors read and write.
		/// </summary>
		[PropertyName("Port"), DefaultValue(25)]
		public int Port { get { return PropertyValueGet<int>("Port"); } set { PropertyValueSet("Port", value); } }
	}

	/// <summary>
	/// Calls the main jobs of FrameworkBase on input it makes and prints what they return.
	/// </summary>
	public static class Program
	{
		private static void Title(string aTitle)
		{
			Console.WriteLine();
			Console.WriteLine("== " + aTitle);
		}

		public static int Main()
		{
			Title("StringUtils");
			Console.WriteLine("StringCapitalize(\"hello world\") = " + StringUtils.StringCapitalize("hello world"));
			Console.WriteLine("WordWithSpacesSplit(\"SmtpServerName\") = " + StringUtils.WordWithSpacesSplit("SmtpServerName"));
			Console.WriteLine("EmailValidate(\"ann@example.com\") = " + StringUtils.EmailValidate("ann@example.com"));
			Console.WriteLine("EmailValidate(\"ann@\") = " + StringUtils.EmailValidate("ann@"));
			Console.WriteLine("IntArrayToCommaSeparatedString({1,2,3}) = " + StringUtils.IntArrayToCommaSeparatedString(new[] { 1, 2, 3 }));

			Title("XmlUtils");
			XmlDocument document = new XmlDocument();
			document.LoadXml("<mail><server name=\"smtp.example.com\" port=\"587\" ssl=\"true\"/></mail>");
			XmlNode server = XmlUtils.ChildNodeFind(document.DocumentElement, "server");
			Console.WriteLine("server name = " + XmlUtils.AttributeStringGet(server, "name", "?"));
			// The element's port attribute holds "587", so the fallback 25 is passed but not
			// needed here.
			Console.WriteLine("server port = " + XmlUtils.AttributeIntGet(server, "port", 25));
			Console.WriteLine("server ssl = " + XmlUtils.AttributeBoolGet(server, "ssl", false));
			// The element has no timeout attribute, so this line shows what AttributeIntGet gives
			// for a missing one with 30 as fallback.
			Console.WriteLine("missing timeout, default = " + XmlUtils.AttributeIntGet(server, "timeout", 30));

			Title("ZipUtils");
			string folder = Path.Combine(Path.GetTempPath(), "FrameworkBaseExample");
			// Removes leftovers of an earlier run recursively, so the archive and the out folder
			// start absent.
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(Path.Combine(folder, "in", "sub"));
			File.WriteAllText(Path.Combine(folder, "in", "readme.txt"), "FrameworkBase example");
			// Gives a known length, 1000, to compare with the character count printed after
			// decompression.
			File.WriteAllText(Path.Combine(folder, "in", "sub", "data.txt"), new string('x', 1000));
			string archive = Path.Combine(folder, "in.zip");
			ZipUtils.FolderCompress(Path.Combine(folder, "in"), archive, ZipCompressionLevel.Maximum);
			Console.WriteLine("archive " + archive + ": " + new FileInfo(archive).Length + " bytes");
			// The callback gets the archive, the entry name and the target path for each extracted
			// entry, and prints only the last two.
			ZipUtils.ToFolderDecompress(archive, Path.Combine(folder, "out"), (zip, entry, file) => Console.WriteLine("  " + entry + " -> " + file));
			Console.WriteLine("out/sub/data.txt has " + File.ReadAllText(Path.Combine(folder, "out", "sub", "data.txt")).Length + " characters");

			Title("Settings object");
			ExampleSettings settings = new ExampleSettings();
			// No setter has run yet, so this shows the declared defaults and the initial IsDirty.
			Console.WriteLine("defaults: Server=" + settings.Server + " Port=" + settings.Port + " IsDirty=" + settings.IsDirty);
			settings.Port = 587;
			Console.WriteLine("after Port=587: IsDirty=" + settings.IsDirty);
			string xml = settings.Save();
			Console.WriteLine("saved: " + xml);
			ExampleSettings loaded = new ExampleSettings();
			// A fresh object is loaded so the output shows only what came through the saved
			// string.
			loaded.Load(xml);
			Console.WriteLine("loaded: Server=" + loaded.Server + " Port=" + loaded.Port + " IsDirty=" + loaded.IsDirty);

			Title("Collections and XmlSerializableBase");
			NameValueCollectionEx values = new NameValueCollectionEx();
			values.Add("to", "ann@example.com");
			values.Add("from", "notify@example.com");
			values.Add("subject", "Hello");
			Console.WriteLine("sorted keys: " + string.Join(", ", StringUtils.ToArray(values.Keys)));
			// Both calls go through IByteArrayPortableObject; the copy starts empty and gets its
			// values only from these bytes.
			byte[] bytes = ((IByteArrayPortableObject)values).ByteArraySave();
			NameValueCollectionEx copy = new NameValueCollectionEx();
			((IByteArrayPortableObject)copy).ByteArrayLoad(bytes);
			Console.WriteLine("binary round trip (" + bytes.Length + " bytes): subject = " + copy["subject"]);

			Title("Exception formatting");
			try
			{
				try
				{
					int.Parse("not a number");
				}
				catch (FormatException e)
				{
					// The FormatException becomes the inner exception, so the formatting helpers
					// below see two levels.
					throw new ExceptionFramework("Reading the port failed", e, ExceptionKind.ekUser);
				}
			}
			catch (ExceptionFramework e)
			{
				Console.Write("ToStringShort: " + ExceptionUtils.ToStringShort(e));
				Console.WriteLine("ToStringInternalMessages: " + ExceptionUtils.ToStringInternalMessages(e));
				string full = ExceptionUtils.ToString(e);
				// Prints the first 6 of the lines split on '\n'; string.Join with a count of 6
				// throws ArgumentOutOfRangeException if the text has fewer lines.
				Console.WriteLine("ToString: " + full.Split('\n').Length + " lines, starting:" + string.Join("\n", full.Split('\n'), 0, 6));
			}

			Title("PasswordUtils");
			string encoded = PasswordUtils.Encode("p@ssw0rd");
			// Only the length is printed, not the encoded text; Decode then gets that encoded
			// string back.
			Console.WriteLine("Encode(\"p@ssw0rd\") = " + encoded.Length + " characters");
			Console.WriteLine("Decode(...) = " + PasswordUtils.Decode(encoded));

			Title("BackgroundWorkerEx (its Work needs a display: WindowsFormsSynchronizationContext)");
			BackgroundWorkerEx worker = new BackgroundWorkerEx((w, e) =>
			{
				int sum = 0;
				for (int i = 1; i <= 4; i++)
				{
					sum += i * 10;
					// Reports 25, 50, 75 and 100 percent with running sums 10, 30, 60 and 100, so
					// the final Result is 100.
					w.ProgressReport(i * 25, sum, true);
					Thread.Sleep(50);
				}
				e.Result = sum;
			}, false);
			worker.CompleteOnBackgroundThread = true;
			worker.EventProgressChanged += (w, e) => Console.WriteLine("  progress " + e.ProgressPercentage + "%, sum so far " + e.UserState);
			worker.Work();
			// Waits for the worker to end, so Result is read only after the delegate has set it.
			worker.Join();
			Console.WriteLine("result = " + worker.Result);

			Title("EnvironmentEx");
			Console.WriteLine("IsWin32 = " + EnvironmentEx.IsWin32 + ", OSVersion = " + EnvironmentEx.OSVersion + ", IsServerOS = " + EnvironmentEx.IsServerOS);

			// Deletes the temporary folder; an exception earlier in Main ends the run before this
			// line, so the folder stays.
			Directory.Delete(folder, true);
			return 0;
		}
	}
}
