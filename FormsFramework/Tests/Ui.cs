using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

/// <summary>The test assembly plays the application: ResourceUtils reads FormsFramework.Tests.Strings(Custom).</summary>
[FrameworkBase.Business.Attributes.DefaultNamespace("FormsFramework.Tests")]
internal sealed class AssemblyInfo
{
}

namespace FormsFramework.Tests
{
	/// <summary>
	/// Answers a window from a WinForms timer (so that a modal dialog can be driven from code): every 100 ms it runs
	/// the step on the open form that the match accepts until the step returns true. After the timeout it closes
	/// that form, so that a failing test cannot hang; an exception of the step closes the form and is rethrown by Dispose.
	/// </summary>
	internal sealed class Ui : IDisposable
	{
		private const int TIMEOUT_MS = 10000;

		private readonly Func<Form, bool> _Match;
		private readonly Func<Form, bool> _Step;
		private readonly Timer _Timer = new Timer();
		/// <summary>
		/// The deadline is fixed when the Ui is created, so the 10 s timeout also counts the time
		/// before the form opens.
		/// </summary>
		private readonly DateTime _Deadline = DateTime.Now.AddMilliseconds(TIMEOUT_MS);
		private Exception _Error;

		public Ui(Func<Form, bool> aMatch, Func<Form, bool> aStep)
		{
			_Match = aMatch;
			_Step = aStep;
			_Timer.Interval = 100;
			// A WinForms timer ticks on the message loop of this thread, so steps run only while a
			// modal dialog or DoEvents pumps messages.
			_Timer.Tick += delegate { Tick(); };
			_Timer.Start();
		}

		public bool Done { get; private set; }

		public static Ui On<T>(Func<T, bool> aStep) where T : Form
		{
			return new Ui(f => f is T, f => aStep((T)f));
		}

		public static Ui On<T>(Action<T> aStep) where T : Form
		{
			return new Ui(f => f is T, f => { aStep((T)f); return true; });
		}

		private void Tick()
		{
			// Works on a copy, because a step may close forms and so change OpenForms during the
			// loop.
			foreach (Form rForm in Application.OpenForms.Cast<Form>().ToList())
			{
				// Forms that are hidden, or that the match rejects, are never handed to the step.
				if (!rForm.Visible || !_Match(rForm))
					continue;
				try
				{
					if (_Step(rForm))
					{
						Done = true;
						_Timer.Stop();
					}
					else if (DateTime.Now > _Deadline)
						throw new TimeoutException("Gave up on " + rForm.GetType().Name);
				}
				catch (Exception e)
				{
					_Error = e;
					_Timer.Stop();
					rForm.Close();
				}
				// Only the first visible matching form is handled per tick.
				return;
			}
			// When no form matched before the deadline the timer just stops: Done stays false and
			// no error is recorded.
			if (DateTime.Now > _Deadline)
				_Timer.Stop();
		}

		public void Dispose()
		{
			_Timer.Dispose();
			// A step failure surfaces here, so the test fails when its using block ends.
			if (_Error != null)
				throw new Exception("Step failed: " + _Error.Message, _Error);
		}

		/// <summary>The first control of type T below aParent that aMatch accepts (all when aMatch is null).</summary>
		public static T Find<T>(Control aParent, Func<T, bool> aMatch = null) where T : Control
		{
			foreach (Control rChild in aParent.Controls)
			{
				T rFound = rChild as T;
				if (rFound != null && (aMatch == null || aMatch(rFound)))
					return rFound;
				// Depth first: a match inside an earlier child wins over a later sibling.
				rFound = Find(rChild, aMatch);
				if (rFound != null)
					return rFound;
			}
			return null;
		}

		/// <summary>Clicks the button with the given text below aParent; fails when there is none.</summary>
		public static void Click(Control aParent, string aText)
		{
			// Hidden or disabled buttons never match, so clicking them fails instead of doing
			// nothing.
			Button rButton = Find<Button>(aParent, b => b.Text == aText && b.Visible && b.Enabled);
			if (rButton == null)
				throw new InvalidOperationException("No button '" + aText + "' in " + aParent.GetType().Name);
			rButton.PerformClick();
		}

		/// <summary>A mouse click on a control that has no PerformClick (check boxes): its OnClick, as a real click calls it.</summary>
		public static void Click(Control aControl)
		{
			// OnClick is protected, hence the call through reflection.
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(aControl, new object[] { EventArgs.Empty });
		}

		/// <summary>A dialog key (Enter, Escape, Tab) pressed on aControl, as WinForms hands it over (SendKeys blocks on Mono).</summary>
		public static void Key(Control aControl, Keys aKey)
		{
			typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(aControl, new object[] { aKey });
		}

		/// <summary>What aControl draws, as a bitmap.</summary>
		public static Bitmap Paint(Control aControl)
		{
			Bitmap rBitmap = new Bitmap(aControl.Width, aControl.Height);
			aControl.DrawToBitmap(rBitmap, new Rectangle(Point.Empty, aControl.Size));
			return rBitmap;
		}

		/// <summary>Lets the message loop run for aMilliseconds.</summary>
		public static void Wait(int aMilliseconds)
		{
			DateTime rEnd = DateTime.Now.AddMilliseconds(aMilliseconds);
			while (DateTime.Now < rEnd)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}
