/*
 * A RichTextBox that re-colours its XML text through an XMLHighlighter built on an RtfParser
 * whenever the text changes, unless the text is 25000 characters or longer. Highlight wraps the
 * RTF rewrite in BeginUpdate and EndUpdate, which use Win32 messages to stop redraw and change
 * notifications, and it restores the selection and scroll position afterwards. A change made while
 * the control is hidden only sets a flag, and the highlight runs when the control becomes visible.
 * The _parsing flag stops the Rtf assignment inside Highlight from starting another pass.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for XmlEditor.
	/// </summary>
	public class XmlEditor: RichTextBox
	{
		[DllImport("User32", CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam
			, ref Point lParam);

		[DllImport("User32", CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam
			, int lParam);

		private enum WindowsMessages
		{
			EM_GETSCROLLPOS = 1245,
			EM_SETSCROLLPOS = 1246,
			WM_SETREDRAW    = 0x0B,
			EM_SETEVENTMASK = 1093
		}

		private const int MAX_HIGHLIGHTED_LENGTH=25000;
		private readonly FrameworkBase.Utils.Highlight.XMLHighlighter _highlighter;
		private int _oldEventMask;

		private readonly FrameworkBase.Utils.Highlight.RtfParser _parser;
		private bool _parsing = false;

		private bool _shouldParse = true; 
		private int _updating = 0; 

		public XmlEditor()
		{
			InitializeComponents();

			this._parser = new FrameworkBase.Utils.Highlight.RtfParser(this);
			this._highlighter = new FrameworkBase.Utils.Highlight.XMLHighlighter(this._parser);
		}

		private void InitializeComponents()
		{
			this.AcceptsTab=true;
			this.WordWrap=false;
		}

		protected override void OnTextChanged(EventArgs aEventArgs)
		{
			// When a highlight pass starts here, base.OnTextChanged is skipped; subscribers are
			// notified instead by the Rtf assignment inside Highlight, which comes back here with
			// _parsing true.
			if (!this._parsing && this.CanParse)
			{
				if (Visible)
				{
					Highlight();
					_shouldParse = false;
				}
				else
				{
					_shouldParse = true;
				}
			}
			else base.OnTextChanged(aEventArgs);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (_shouldParse && CanParse)
				Highlight();
		}

		public void BeginUpdate()
		{
			// The counter lets calls nest: only the outermost BeginUpdate sends messages, and only
			// the matching last EndUpdate restores them, so two Begins and one End leave redraw
			// off.
			_updating++;
			if (_updating > 1)
				return;

			// The message returns the previous event mask, which is stored so EndUpdate can put it
			// back.
			this._oldEventMask = SendMessage(Handle, (int)WindowsMessages.EM_SETEVENTMASK // stop redraw
				, 0, 0);

			SendMessage(Handle, (int)WindowsMessages.WM_SETREDRAW, 0, 0); 
		} 

		public void EndUpdate()
		{ 
			_updating--; 
			if (_updating > 0) 
				return; // restore normal redraw and event flags 

			SendMessage(Handle, (int)WindowsMessages.WM_SETREDRAW, 1, 0); 

			SendMessage(Handle, (int)WindowsMessages.EM_SETEVENTMASK // continue redraw
				, 0, _oldEventMask);
		} 

		private bool CanParse
		{
			// Text of length 24999 is highlighted and text of length 25000 is not.
			get {return (this.Text.Length < MAX_HIGHLIGHTED_LENGTH);}
		}
		private Point ScrollPos
		{
			get
			{
				Point lParam = new Point(); 
				SendMessage(Handle, (int)WindowsMessages.EM_GETSCROLLPOS, 0, ref lParam);
				return lParam;
			}
			set
			{
				Point lParamReq = value;
				if (lParamReq.Y < 0) 
					lParamReq.Y = 0; 
				if (lParamReq.X < 0) 
					lParamReq.X = 0; 

				Point lParam = value;
				// The requested Y is first scaled by the factor learnt on the previous call. The
				// loop then moves the sent position by half the remaining error plus one until the
				// read-back position matches, for at most 100 tries.
				lParam.Y = (int)(lParamReq.Y * this._factorY);

				Point lParamRes = value;

				SendMessage(Handle, (int)WindowsMessages.EM_SETSCROLLPOS, 0, ref lParam); 
				SendMessage(Handle, (int)WindowsMessages.EM_GETSCROLLPOS, 0, ref lParamRes); 

				int _iCount=0;
				int _iMax=100;

				while (lParamRes.Y != lParamReq.Y) 
				{
					if (lParamRes.Y > lParamReq.Y)
						lParam.Y -= (lParamRes.Y - lParamReq.Y)/2 + 1;
					else if (lParamRes.Y < lParamReq.Y)
						lParam.Y += (lParamReq.Y - lParamRes.Y)/2 + 1;

					SendMessage(Handle, (int)WindowsMessages.EM_SETSCROLLPOS, 0, ref lParam); 
					SendMessage(Handle, (int)WindowsMessages.EM_GETSCROLLPOS, 0, ref lParamRes); 
					_iCount ++;

					if (_iCount >= _iMax || lParamRes.Y == lParamReq.Y)
					{
						// The ratio of sent position to requested position is kept as the starting
						// scale for the next call.
						this._factorY = (double) lParam.Y / (double) lParamReq.Y;
						break;
					}
				}
			}
		}

		private double _factorY = 1.0;

		public void Highlight()
		{
			BeginUpdate();

			int selectionStart = this.SelectionStart;
			int selectionLength = this.SelectionLength;

			// Selection and scroll position are captured before Rtf is replaced; the finally block
			// restores them and ends the update even if parsing throws.
			Point iScrollPos = this.ScrollPos; 

			try 
			{
				this._parsing = true;
				this.Rtf = this._highlighter.Parse(Text);
			}
			finally 
			{
				this.SelectionStart = selectionStart;
				this.SelectionLength = selectionLength;
				this.ScrollPos = iScrollPos;

				this._parsing = false;

				EndUpdate();
			}
		}

		public override string Text
		{
			set
			{
				// NOTE http://support.microsoft.com/default.aspx?scid=kb%3Bcs%3B307549
				if (base.Text == value)
					return;

				// Each of the two assignments raises OnTextChanged, so a visible editor highlights
				// the empty text and then the new value. Equal text returns above without raising
				// any event.
				base.Text=string.Empty;

				base.Text=value;
			}
			get{return base.Text;}
		}
} // XmlEditor
} // end namespace
