// Plain stand-in for DevExpress (not DevExpress code): appearances, tool tips and image collections on plain WinForms.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
	public enum DefaultBoolean
	{
		True,
		False,
		Default
	}

	public enum ToolTipLocation
	{
		TopLeft,
		RightTop
	}

	public class AppearanceObject
	{
		private readonly AppearanceOptions _Options = new AppearanceOptions();
		private readonly TextOptions _TextOptions = new TextOptions();
		private Font _Font;

		public Color BackColor { get; set; }

		public Color BorderColor { get; set; }

		public Color ForeColor { get; set; }

		public Font Font
		{
			get { return _Font ?? Control.DefaultFont; }
			set { _Font = value; }
		}

		public AppearanceOptions Options { get { return _Options; } }

		public TextOptions TextOptions { get { return _TextOptions; } }

		/// <summary>
		/// Only the colours and font are copied here, while DevExpress's Assign also copies the
		/// options, such as Options.UseBackColor, and the text options.
		/// </summary>
		public void Assign(AppearanceObject aSource)
		{
			BackColor = aSource.BackColor;
			BorderColor = aSource.BorderColor;
			ForeColor = aSource.ForeColor;
			_Font = aSource._Font;
		}

		public void DrawBackground(GraphicsCache aCache, Rectangle aBounds)
		{
			using (SolidBrush rBrush = new SolidBrush(BackColor))
				aCache.Graphics.FillRectangle(rBrush, aBounds);
		}
	}

	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
	}

	public class TextOptions
	{
		public StringFormat GetStringFormat()
		{
			return new StringFormat();
		}
	}

	/// <summary>Shows hints through a WinForms ToolTip.</summary>
	public class ToolTipController : Component
	{
		private static ToolTipController _DefaultController;
		private readonly ToolTip _ToolTip = new ToolTip();

		public static ToolTipController DefaultController
		{
			get { return _DefaultController ?? (_DefaultController = new ToolTipController()); }
			set { _DefaultController = value; }
		}

		public void ShowHint(string aToolTip, Control aControl, ToolTipLocation aLocation)
		{
			Point rLocation = (aLocation == ToolTipLocation.RightTop) ? new Point(aControl.Width, 0) : new Point(0, -aControl.Height);
			_ToolTip.Show(aToolTip, aControl, rLocation, 5000);
		}

		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing)
				_ToolTip.Dispose();
			base.Dispose(aDisposing);
		}
	}

	public class ImageCollection : Component
	{
		private readonly Images _Images = new Images();

		public Images Images { get { return _Images; } }
	}

	public class Images : Collection<Image>
	{
	}
}

namespace DevExpress.Utils.Drawing
{
	public class GraphicsCache
	{
		private readonly Graphics _Graphics;

		public GraphicsCache(Graphics aGraphics)
		{
			_Graphics = aGraphics;
		}

		public Graphics Graphics { get { return _Graphics; } }
	}
}

namespace DevExpress.LookAndFeel
{
	public enum LookAndFeelStyle
	{
		Flat
	}

	/// <summary>Only stores the look-and-feel settings.</summary>
	public class UserLookAndFeel
	{
		private static readonly UserLookAndFeel _Default = new UserLookAndFeel();

		public static UserLookAndFeel Default { get { return _Default; } }

		/// <summary>
		/// A skin or style set here is only stored, and no control repaints, while in DevExpress a
		/// change is applied and raises StyleChanged.
		/// </summary>
		public string SkinName { get; set; } = "Caramel";

		public LookAndFeelStyle Style { get; set; }

		public bool UseDefaultLookAndFeel { get; set; } = true;
	}
}
