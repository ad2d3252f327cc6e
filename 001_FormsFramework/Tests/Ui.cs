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
		private readonly DateTime _Deadline = DateTime.Now.AddMilliseconds(TIMEOUT_MS);
		private Exception _Error;

		public Ui(Func<Form, bool> aMatch, Func<Form, bool> aStep)
		{
			_Match = aMatch;
			_Step = aStep;
			_Timer.Interval = 100;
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
			foreach (Form r1 in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!r1.Visible || !_Match(r1))
					continue;
				try
				{
					if (_Step(r1))
					{
						Done = true;
						_Timer.Stop();
					}
					else if (DateTime.Now > _Deadline)
						throw new TimeoutException("Gave up on " + r1.GetType().Name);
				}
				catch (Exception e)
				{
					_Error = e;
					_Timer.Stop();
					r1.Close();
				}
				return;
			}
			if (DateTime.Now > _Deadline)
				_Timer.Stop();
		}

		public void Dispose()
		{
			_Timer.Dispose();
			if (_Error != null)
				throw new Exception("Step failed: " + _Error.Message, _Error);
		}

		/// <summary>The first control of type T below aParent that aMatch accepts (all when aMatch is null).</summary>
		public static T Find<T>(Control aParent, Func<T, bool> aMatch = null) where T : Control
		{
			foreach (Control r1 in aParent.Controls)
			{
				T r2 = r1 as T;
				if (r2 != null && (aMatch == null || aMatch(r2)))
					return r2;
				r2 = Find(r1, aMatch);
				if (r2 != null)
					return r2;
			}
			return null;
		}

		/// <summary>Clicks the button with the given text below aParent; fails when there is none.</summary>
		public static void Click(Control aParent, string aText)
		{
			Button r1 = Find<Button>(aParent, b => b.Text == aText && b.Visible && b.Enabled);
			if (r1 == null)
				throw new InvalidOperationException("No button '" + aText + "' in " + aParent.GetType().Name);
			r1.PerformClick();
		}

		/// <summary>A mouse click on a control that has no PerformClick (check boxes): its OnClick, as a real click calls it.</summary>
		public static void Click(Control aControl)
		{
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
			Bitmap r1 = new Bitmap(aControl.Width, aControl.Height);
			aControl.DrawToBitmap(r1, new Rectangle(Point.Empty, aControl.Size));
			return r1;
		}

		/// <summary>Lets the message loop run for aMilliseconds.</summary>
		public static void Wait(int aMilliseconds)
		{
			DateTime r1 = DateTime.Now.AddMilliseconds(aMilliseconds);
			while (DateTime.Now < r1)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}
