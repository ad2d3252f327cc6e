/*
 * Tests for the editor controls. They check resource texts, input, painted output and layout rules
 * of labels, check edits, text and memo edits, the rotated label, the vertical text edit, the
 * image list box, the colour button, the panel and the radio group view info. Painting tests
 * render a control to a bitmap with Ui.Paint and inspect pixels, with Ink finding where text of a
 * given colour was drawn. FormShow places the controls on a docked AdvancedPanel inside a shown
 * 400×300 form that the caller disposes.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.RepositoryItems;
using NUnit.Framework;

namespace FormsFramework.Tests
{
	[TestFixture, Apartment(ApartmentState.STA)]
	public class EditorsTests
	{
		/// <summary>
		/// Built on a plain RepositoryItem and exposes the protected MinItemHeight, so the height
		/// rule can be tested without a control.
		/// </summary>
		private sealed class RadioGroupViewInfo : AdvancedRadioGroupViewInfo
		{
			public RadioGroupViewInfo() : base(new RepositoryItem()) { }

			public int MinHeight { get { return MinItemHeight; } }
		}

		/// <summary>The smallest rectangle around the pixels of aColor (text drawn in it).</summary>
		private static Rectangle Ink(Bitmap aBitmap, Color aColor)
		{
			// Starts with an empty box (left and top at the far edge, right and bottom at -1) that
			// every matching pixel widens.
			int left = aBitmap.Width, top = aBitmap.Height, right = -1, bottom = -1;
			for (int y = 0; y < aBitmap.Height; y++)
				for (int x = 0; x < aBitmap.Width; x++)
					if (aBitmap.GetPixel(x, y).ToArgb() == aColor.ToArgb())
					{
						left = Math.Min(left, x);
						right = Math.Max(right, x);
						top = Math.Min(top, y);
						bottom = Math.Max(bottom, y);
					}
			// The +1 makes right and bottom exclusive: a single matching pixel at (5, 7) gives a
			// 1×1 rectangle at (5, 7). With no matching pixel the result is FromLTRB(Width,
			// Height, 0, 0), whose width and height are negative.
			return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
		}

		private static Form FormShow(params Control[] aControls)
		{
			Form rForm = new Form();
			rForm.ClientSize = new Size(400, 300);
			AdvancedPanel panel = new AdvancedPanel();
			panel.Dock = DockStyle.Fill;
			// All controls go onto the one docked panel, so positions given with SetBounds or Top
			// are relative to that panel.
			panel.Controls.AddRange(aControls);
			rForm.Controls.Add(panel);
			rForm.Show();
			return rForm;
		}

		[Test]
		public void LabelCheckEditAndTextEdits_ShowResourceTextsAndTakeInput()
		{
			AdvancedLabel label = new AdvancedLabel();
			AdvancedCheckEdit check = new AdvancedCheckEdit();
			AdvancedTextEdit text = new AdvancedTextEdit();
			AdvancedMemoExEdit memo = new AdvancedMemoExEdit();
			label.ResourceID = "Label_Name";
			check.ResourceID = "Menu_Save";
			text.Top = 30;
			memo.SetBounds(0, 60, 200, 60);
			using (Form form = FormShow(label, check, text, memo))
			{
				Assert.AreEqual("Name:", label.Text);
				// Setting the custom flag alone switches the label from "Name:" to "Customer:".
				label.IsResourceIDCustom = true;
				Assert.AreEqual("Customer:", label.Text);
				check.Text = "changed";
				check.LanguageUpdate();
				Assert.AreEqual("Save", check.Text);

				Ui.Click(check);
				Assert.IsTrue(check.Checked);
				text.Text = "Anna";
				memo.Text = "line 1\r\nline 2\r\nline 3";
				Assert.IsInstanceOf<RIMemoExEdit>(memo.Properties, "the editor takes the repository item registered for AdvancedMemoExEdit");
				// Three lines joined with CRLF give three lines in the mask box, and its height
				// equals the client height, so none is cut off.
				Assert.AreEqual(3, memo.MaskBox.Lines.Length);
				Assert.AreEqual(memo.ClientSize.Height, memo.MaskBox.Height, "all lines show");
				form.Close();
			}
		}

		[Test]
		public void RotatedLabelAndVerticalTextEdit_PaintTheirTextUpwards()
		{
			AdvancedLabel label = new AdvancedLabel();
			label.AutoSize = false;
			label.SetBounds(0, 0, 120, 120);
			// A row of wide W's drawn horizontally would be far wider than tall; the checks below
			// demand ink taller than 40 and narrower than half its height, which only text drawn
			// upwards gives.
			label.Text = "WWWWWWWW";
			label.IsRotated90CounterClockwise = true;
			AdvancedTextEditVertical vertical = new AdvancedTextEditVertical();
			vertical.SetBounds(130, 0, 120, 120);
			vertical.Text = "WWWWWWWW";
			using (Form form = FormShow(label, vertical))
			using (Bitmap labelImage = Ui.Paint(label))
			using (Bitmap verticalImage = Ui.Paint(vertical))
			{
				Rectangle labelInk = Ink(labelImage, label.ForeColor);
				Rectangle verticalInk = Ink(verticalImage, vertical.ForeColor);
				Assert.Greater(labelInk.Height, 40);
				Assert.Less(labelInk.Width, labelInk.Height / 2);
				Assert.Greater(verticalInk.Height, 40);
				Assert.Less(verticalInk.Width, verticalInk.Height / 2);
				// The vertical edit has no child text box, so the ink measured above can only come
				// from its own painting.
				Assert.AreEqual(0, vertical.Controls.Count, "no text box: the text is painted");
				form.Close();
			}
		}

		[Test]
		public void AdvancedImageListBox_HotTrackFollowsTheSelectionAndPaintsIt()
		{
			AdvancedImageListBox list = new AdvancedImageListBox();
			list.Items.AddRange(new object[] { "Inbox", "Sent", "Trash" });
			list.SetBounds(0, 0, 150, 100);
			list.HotTrackItems = true;
			int changes = 0;
			list.EventHotTrackIndexChanged += delegate { changes++; };
			using (Form form = FormShow(list))
			{
				list.SelectedIndex = 1;
				// Setting the same index twice raises the hot-track event only once, so moving to
				// 1, then 1, then 2 gives 2 changes.
				list.SelectedIndex = 1;
				list.SelectedIndex = 2;
				Assert.AreEqual(2, changes);

				using (Bitmap image = Ui.Paint(list))
				{
					Rectangle selected = list.GetItemRectangle(2);
					Rectangle other = list.GetItemRectangle(0);
					// The sampled pixel sits 3 pixels in from the right and 2 down from the top of
					// the item, away from the text at the left; it must be the highlight colour
					// for the selected item and the list's background for the others.
					Assert.AreEqual(SystemColors.Highlight.ToArgb(), image.GetPixel(selected.Right - 3, selected.Top + 2).ToArgb());
					Assert.AreEqual(list.Appearance.BackColor.ToArgb(), image.GetPixel(other.Right - 3, other.Top + 2).ToArgb());
				}
				form.Close();
			}
		}

		[Test]
		public void AdvancedColorButton_PaintsItsColorAndShowsNoText()
		{
			AdvancedColorButton button = new AdvancedColorButton(Color.Blue);
			button.SetBounds(0, 0, 60, 30);
			using (Form form = FormShow(button))
			{
				button.Text = "Pick";
				// The colour can change after construction; the centre pixel (30, 15) of the 60×30
				// button must show the new red.
				button.Color = Color.Red;
				using (Bitmap image = Ui.Paint(button))
					Assert.AreEqual(Color.Red.ToArgb(), image.GetPixel(30, 15).ToArgb());
				using (Bitmap part = new Bitmap(60, 30))
				using (Graphics graphics = Graphics.FromImage(part))
				{
					Rectangle clip = new Rectangle(30, 0, 30, 30);   // only the right half is repainted
					graphics.SetClip(clip);
					// OnPaint is protected, so it is invoked by reflection with a clip covering
					// only the right half; pixel (33, 15) must still be red, so the swatch is
					// placed by the control's bounds and not by the clip rectangle.
					typeof(Control).GetMethod("OnPaint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(button, new object[] { new PaintEventArgs(graphics, clip) });
					Assert.AreEqual(Color.Red.ToArgb(), part.GetPixel(33, 15).ToArgb(), "a partial repaint keeps the swatch in its place");
				}
				// The "Pick" set earlier does not stick: the button's Text stays empty.
				Assert.AreEqual(string.Empty, button.Text);
				form.Close();
			}
		}

		[Test]
		public void AdvancedPanel_ScrollsOnlyWithinItsContent()
		{
			AdvancedPanel panel = new AdvancedPanel();
			panel.SetBounds(0, 0, 100, 100);
			// A 300×300 child inside a 100×100 panel gives content larger than the view, so the
			// display rectangle can scroll.
			panel.Controls.Add(new Button { Bounds = new Rectangle(0, 0, 300, 300) });
			panel.AutoScroll = true;
			using (Form form = FormShow(panel))
			{
				Assert.AreEqual(AdvancedBorderStyle.NoBorder, panel.BorderStyle);
				// Offsets within the content, including (-100, -120), are kept exactly as asked.
				foreach (Point asked in new[] { new Point(0, 0), new Point(-50, -60), new Point(-100, -120) })
				{
					panel.SetDisplayRectLocation(asked.X, asked.Y, panel.DisplayRectangle);
					Assert.AreEqual(asked, panel.DisplayRectangle.Location);
				}
				panel.SetDisplayRectLocation(-500, 50, panel.DisplayRectangle);
				// X is clamped so that the right edge of the content meets the client's right edge
				// (ClientSize.Width - 300), and the positive Y of 50 is clamped to 0.
				Assert.AreEqual(new Point(panel.ClientSize.Width - 300, 0), panel.DisplayRectangle.Location);
				form.Close();
			}
		}

		[Test]
		public void AdvancedRadioGroupViewInfo_ItemHeightGrowsWithTheCaptionLines()
		{
			RadioGroupViewInfo info = new RadioGroupViewInfo();
			int oneLine = info.MinHeight;
			info.CaptionLinesCount = 3;
			// Three caption lines make the minimum item height exactly three times the height of
			// one line.
			Assert.AreEqual(3 * oneLine, info.MinHeight);
		}
	}
}
