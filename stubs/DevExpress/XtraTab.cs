// Plain stand-in for DevExpress (not DevExpress code): the tab control is a WinForms TabControl, the tabbed MDI manager a plain MDI parent.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
	public class XtraTabControl : TabControl
	{
		private DefaultBoolean _ShowTabHeader = DefaultBoolean.Default;
		private Size _ItemSize;

		/// <summary>False hides the tab headers (flat buttons of height 1).</summary>
		public DefaultBoolean ShowTabHeader
		{
			get { return _ShowTabHeader; }
			set
			{
				if (value == _ShowTabHeader)
					return;
				if (value == DefaultBoolean.False)
				{
					_ItemSize = ItemSize;
					Appearance = TabAppearance.FlatButtons;
					SizeMode = TabSizeMode.Fixed;
					ItemSize = new Size(0, 1);
				}
				else if (_ShowTabHeader == DefaultBoolean.False)
				{
					Appearance = TabAppearance.Normal;
					SizeMode = TabSizeMode.Normal;
					ItemSize = _ItemSize;
				}
				_ShowTabHeader = value;
			}
		}
	}
}

namespace DevExpress.XtraTab.ViewInfo
{
	public class BaseTabControlViewInfo
	{
		/// <summary>
		/// Always Rectangle.Empty in this stub; the DevExpress view info works it out from the tab
		/// layout.
		/// </summary>
		public Rectangle PageClientBounds { get; }
	}
}

namespace DevExpress.XtraTabbedMdi
{
	public class XtraTabbedMdiManager : Component
	{
		public XtraTabbedMdiManager()
		{
		}

		public XtraTabbedMdiManager(IContainer aContainer)
		{
			aContainer.Add(this);
		}

		public Form MdiParent { get; set; }

		/// <summary>A plain MDI parent shows no tab pages: there is no view info.</summary>
		public BaseTabControlViewInfo ViewInfo { get { return null; } }

		/// <summary>The client area of the MDI parent's MdiClient.</summary>
		public Rectangle Bounds
		{
			get
			{
				if (MdiParent != null)
					foreach (Control rControl in MdiParent.Controls)
						if (rControl is MdiClient)
							return rControl.ClientRectangle;
				return Rectangle.Empty;
			}
		}
	}
}
