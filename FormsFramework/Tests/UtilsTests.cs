/*
 * Tests the help menu command, the drag cursors and the font helpers. Any message box is driven
 * from a Ui timer, so a modal dialog cannot stall a test. The help tests run HelpFileMenuCommand
 * through InstalledHelp, whose ApplicationPath is a temporary folder. One test reads the error box
 * for an absent file; the other starts a shell script and waits for the file it touches. Feedback
 * resets Cursor.Current before each call, so each drag assertion sees only the cursor set by that
 * one call.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using FormsFramework.Common;
using FormsFramework.Common.Help;
using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	/// <summary>
	/// The forms and WinForms timers of these tests are created on this thread, so it runs as a
	/// single-threaded apartment.
	/// </summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class UtilsTests
	{
		/// <summary>A help command of an application installed in FOLDER.</summary>
		private sealed class InstalledHelp : HelpFileMenuCommand
		{
			/// <summary>
			/// Both help tests share this folder; the present-file test creates it and deletes it
			/// with all its content.
			/// </summary>
			public static readonly string FOLDER = Path.Combine(Path.GetTempPath(), "HelpFileMenuCommandTests");

			public InstalledHelp(string aLocalPath) : base(aLocalPath) { }

			protected override string ApplicationPath { get { return FOLDER; } }
		}

		[Test]
		public void HelpFileMenuCommand_AbsentFile_TheMenuItemTellsItWasNotFound()
		{
			using (BarManagerHolder holder = new BarManagerHolder(new BarManager(), typeof(UtilsTests).Assembly))
			{
				AdvancedBarButtonItem item = holder.AdvancedBarButtonItemCreate();
				item.ItemClick += new InstalledHelp("Help/missing.chm").Execute;
				string text = null, caption = null;
				// The Ui must exist before the click, because the message box opens modally inside
				// PerformClick. Only the timer, ticking in the box's message loop, can read it and
				// press OK. Dispose rethrows any failure of that step.
				using (Ui.On<AdvancedMessageBox>(box => { text = Ui.Find<AdvancedLabel>(box).Text; caption = box.Text; Ui.Click(box, "OK"); }))
					item.PerformClick();

				Assert.AreEqual("The help file 'missing.chm' was not found.", text);
				StringAssert.StartsWith("Error [", caption);
			}
		}

		[Test]
		public void HelpFileMenuCommand_PresentFile_IsStartedBySystem()
		{
			// On Linux an executable file is started directly: the script stands for the help viewer.
			Directory.CreateDirectory(InstalledHelp.FOLDER);
			string help = Path.Combine(InstalledHelp.FOLDER, "help.sh"), opened = Path.Combine(InstalledHelp.FOLDER, "opened");
			try
			{
				// The script touches 'opened', so that file's existence proves the system started
				// help.sh.
				File.WriteAllText(help, "#!/bin/sh\ntouch \"" + opened + "\"\n");
				// The executable bit lets the script be started directly.
				Process.Start("chmod", "+x \"" + help + "\"").WaitForExit();
				// This Ui closes any message box that appears; Done stays false only if none
				// appeared.
				using (Ui message = Ui.On<AdvancedMessageBox>(box => box.Close()))
				{
					new InstalledHelp("help.sh").Execute(null, null);
					// Polls for at most 50 × 100 ms = 5 s, since the started process runs on its
					// own.
					for (int i = 0; i < 50 && !File.Exists(opened); i++)
						Thread.Sleep(100);
					Assert.IsFalse(message.Done, "no message");
				}
				Assert.IsTrue(File.Exists(opened));
			}
			finally
			{
				// Runs even when an assertion fails, removing the script and 'opened'.
				Directory.Delete(InstalledHelp.FOLDER, true);
			}
		}

		/// <summary>
		/// Returns the cursor SetCursorFeedback set for aEffect, or null when it left
		/// UseDefaultCursors true (the value it is constructed with).
		/// </summary>
		private static Cursor Feedback(DragDropEffects aEffect)
		{
			GiveFeedbackEventArgs rArgs = new GiveFeedbackEventArgs(aEffect, true);
			Cursor.Current = Cursors.Default;
			DragCursorHelper.SetCursorFeedback(null, rArgs);
			return rArgs.UseDefaultCursors ? null : Cursor.Current;
		}

		[Test]
		public void DragCursorHelper_DragCursorsServeTheFeedbackUntilTheMouseIsReleased()
		{
			using (Bitmap icon = new Bitmap(16, 16))
			{
				DragCursorHelper.SetDragCursor("3 files", icon);
				Cursor copy = Feedback(DragDropEffects.Copy), move = Feedback(DragDropEffects.Move), none = Feedback(DragDropEffects.None);
				Assert.IsNotNull(copy);
				Assert.IsNotNull(move);
				Assert.IsNotNull(none);
				// Copy, Move and None must each get their own cursor.
				Assert.AreEqual(3, new[] { copy, move, none }.Distinct().Count());

				// Pumps messages for 300 ms with no mouse button held; the assertion below expects
				// the helper to have dropped its cursors by then.
				Ui.Wait(300);
				Assert.IsNull(Feedback(DragDropEffects.Copy), "no mouse button down: the drag is over, the cursors are gone");

				DragCursorHelper.SetDragCursor("3 files");
				Assert.IsNotNull(Feedback(DragDropEffects.Move));
				Ui.Wait(300);
				// Restores the default cursor so later tests do not start with a drag cursor.
				Cursor.Current = Cursors.Default;
			}
		}

		[Test]
		public void FontUtils_GivesTheAskedSizeAndStyle_AlsoForAnUnknownFamily()
		{
			using (Font bold = FontUtils.FontCreate(FontFamily.GenericSansSerif, 10f, FontStyle.Bold))
			using (Font unknown = FontUtils.FontCreate("No Such Family", 9f, FontStyle.Italic))
			{
				Assert.AreEqual(FontFamily.GenericSansSerif.Name, bold.Name);
				Assert.AreEqual(FontStyle.Bold, bold.Style);
				Assert.AreEqual(10f, bold.Size);
				Assert.AreEqual(FontStyle.Italic, unknown.Style);
				Assert.AreEqual(9f, unknown.Size);
			}
		}

		[Test]
		public void Fonts_ListsEachInstalledFamilyOnce()
		{
			// Each distinct installed family name must be a key mapped to itself, with no other
			// entries.
			IDictionary fonts = new Fonts();
			string[] names = FontFamily.Families.Select(f => f.Name).Distinct().ToArray();

			Assert.AreEqual(names.Length, fonts.Count);
			foreach (string name in names)
				Assert.AreEqual(name, fonts[name]);
		}
	}
}
