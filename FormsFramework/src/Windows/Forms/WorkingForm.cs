using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Modal progress dialog shown while a background task holds its sync root (BackgroundWorkerEx.SyncRoot):
	/// it closes with OK when the task ends and with Cancel when the user cancels.
	/// </summary>
	public class WorkingForm : XtraForm
	{
		#region Constants

		private const string WorkingForm_Label_Text = "WorkingForm_Label_Text";
		/// <summary>
		/// The interval, in milliseconds, at which the task's sync root is polled.
		/// </summary>
		private const int TIMER_INTERVAL = 100;

		#endregion

		#region Fields

		private readonly AdvancedButton _btnCancel = new AdvancedButton();
		private readonly AdvancedLabel _label = new AdvancedLabel();
		private readonly ProgressBar _progressBar = new ProgressBar();
		private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
		private bool _ShowOKCancel = true;
		/// <summary>
		/// This is set by ShowDialog and must not be null there, because Monitor.TryEnter rejects
		/// null.
		/// </summary>
		private object _SyncRoot;

		#endregion

		#region Constructor

		public WorkingForm()
		{
			ClientSize = new Size(320, 95);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			_label.SetBounds(12, 12, 296, 18);
			_label.ResourceID = WorkingForm_Label_Text;
			_progressBar.SetBounds(12, 36, 296, 18);
			_btnCancel.SetBounds(233, 62, 75, 23);
			_btnCancel.Text = ResourceUtils.StringGet(DialogResult.Cancel, typeof(WorkingForm).Assembly);
			// The Cancel button and the Escape key both close the dialog with Cancel.
			_btnCancel.DialogResult = DialogResult.Cancel;
			CancelButton = _btnCancel;
			Controls.AddRange(new Control[] { _label, _progressBar, _btnCancel });

			AutoProgress = true;
			_timer.Interval = TIMER_INTERVAL;
			_timer.Tick += Timer_Tick;
		}

		#endregion

		#region Properties

		/// <summary>
		/// True: the progress bar runs by itself; false: it shows the values of ProgressReport.
		/// </summary>
		public bool AutoProgress
		{
			get { return _progressBar.Style == ProgressBarStyle.Marquee; }
			set { _progressBar.Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks; }
		}

		public bool CanCancel
		{
			get { return _btnCancel.Enabled; }
			set { _btnCancel.Enabled = value; }
		}

		public bool CanInvoke
		{
			// True only while the form has a handle and is not disposed or being disposed.
			get { return !IsDisposed && !Disposing && IsHandleCreated; }
		}

		public string LabelText
		{
			get { return _label.Text; }
			set { _label.Text = value; }
		}

		/// <summary>
		/// Shows the Cancel button.
		/// </summary>
		public bool ShowOKCancel
		{
			get { return _ShowOKCancel; }
			set
			{
				_ShowOKCancel = value;
				_btnCancel.Visible = value;
			}
		}

		#endregion

		#region Methods

		private void Timer_Tick(object aSender, EventArgs aEventArgs)
		{
			// The task still holds the lock, so the dialog keeps waiting. Monitor is reentrant, so
			// a lock held by the UI thread itself does not keep the dialog open.
			if (!Monitor.TryEnter(_SyncRoot))
				return;

			// The lock is taken only to test it and is released at once.
			Monitor.Exit(_SyncRoot);
			_timer.Stop();
			// Setting DialogResult ends the modal dialog with OK.
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing)
				_timer.Dispose();
			base.Dispose(aDisposing);
		}

		public void ProgressReport(int aPercentage)
		{
			// The value is clamped to the bar's range: with 0 to 100, 150 shows as 100 and -5 as
			// 0.
			_progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, aPercentage));
		}

		public DialogResult ShowDialog(IWin32Window aOwner, object aSyncRoot)
		{
			return ShowDialog(aOwner, aSyncRoot, true);
		}

		public DialogResult ShowDialog(IWin32Window aOwner, object aSyncRoot, string aText)
		{
			LabelText = aText;
			return ShowDialog(aOwner, aSyncRoot);
		}

		/// <summary>
		/// Shows the dialog until the task releases aSyncRoot (OK) or the user cancels (Cancel);
		/// aOwnerValidate replaces the owner by the window that can own a modal dialog.
		/// </summary>
		public DialogResult ShowDialog(IWin32Window aOwner, object aSyncRoot, bool aOwnerValidate)
		{
			// This is set before the timer starts, because Tick reads it.
			_SyncRoot = aSyncRoot;
			_timer.Start();
			try
			{
				return ShowDialog(aOwnerValidate ? AdvancedUserControl.ValidModalHandleGet(aOwner, false) : aOwner);
			}
			finally
			{
				// The timer is stopped however the dialog ends, including Cancel, so no tick reads
				// an old sync root.
				_timer.Stop();
			}
		}

		#endregion
	}
}
