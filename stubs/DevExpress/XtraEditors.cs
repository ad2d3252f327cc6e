// Plain stand-in for DevExpress (not DevExpress code): the XtraEditors controls on the nearest WinForms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public enum ImageLocation
	{
		Default,
		MiddleCenter
	}

	public class XtraForm : Form
	{
	}

	public class XtraUserControl : UserControl
	{
		private readonly AppearanceObject _Appearance = new AppearanceObject();
		private readonly UserLookAndFeel _LookAndFeel = new UserLookAndFeel();

		public AppearanceObject Appearance { get { return _Appearance; } }

		public UserLookAndFeel LookAndFeel { get { return _LookAndFeel; } }
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		private BorderStyles _BorderStyle;

		public PanelControl()
		{
			BorderStyle = BorderStyles.Default;
		}

		public new BorderStyles BorderStyle
		{
			get { return _BorderStyle; }
			set
			{
				_BorderStyle = value;
				base.BorderStyle = (value == BorderStyles.NoBorder) ? System.Windows.Forms.BorderStyle.None : (value == BorderStyles.Style3D) ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle;
			}
		}

		/// <summary>Scrolls the display rectangle by the given deltas (AutoScrollPosition takes the absolute offset; Mono's SetDisplayRectLocation does not).</summary>
		protected void SetDisplayRectLocationInternal(int aDeltaX, int aDeltaY)
		{
			AutoScrollPosition = new Point(-(DisplayRectangle.X + aDeltaX), -(DisplayRectangle.Y + aDeltaY));
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class SimpleButton : Button
	{
		public Size CalcBestSize()
		{
			return GetPreferredSize(Size.Empty);
		}
	}

	/// <summary>A push-like check box; buttons of one GroupIndex (>= 0) in a parent check like radio buttons.</summary>
	public class CheckButton : CheckBox
	{
		private static readonly System.Windows.Forms.ToolTip _ToolTip = new System.Windows.Forms.ToolTip { ShowAlways = true };
		private readonly AppearanceObject _Appearance = new AppearanceObject();
		private BorderStyles _BorderStyle;
		private int _GroupIndex = -1;
		private ImageLocation _ImageLocation;

		public CheckButton()
		{
			base.Appearance = System.Windows.Forms.Appearance.Button;
			AutoCheck = false;
			SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
		}

		public new AppearanceObject Appearance { get { return _Appearance; } }

		public BorderStyles BorderStyle
		{
			get { return _BorderStyle; }
			set
			{
				_BorderStyle = value;
				FlatStyle = (value == BorderStyles.Default) ? FlatStyle.Standard : FlatStyle.Flat;
			}
		}

		public int GroupIndex
		{
			get { return _GroupIndex; }
			set { _GroupIndex = value; }
		}

		public ImageLocation ImageLocation
		{
			get { return _ImageLocation; }
			set
			{
				_ImageLocation = value;
				ImageAlign = (value == ImageLocation.MiddleCenter) ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
			}
		}

		public string ToolTip
		{
			get { return _ToolTip.GetToolTip(this); }
			set { _ToolTip.SetToolTip(this, value); }
		}

		protected override void OnClick(EventArgs aEventArgs)
		{
			Checked = (_GroupIndex >= 0) || !Checked;
			base.OnClick(aEventArgs);
		}

		protected override void OnCheckedChanged(EventArgs aEventArgs)
		{
			if (Checked && _GroupIndex >= 0 && Parent != null)
				foreach (Control rControl in Parent.Controls)
				{
					CheckButton rButton = rControl as CheckButton;
					if (rButton != null && rButton != this && rButton._GroupIndex == _GroupIndex)
						rButton.Checked = false;
				}
			BackColor = Checked ? SystemColors.ControlDark : SystemColors.Control;
			base.OnCheckedChanged(aEventArgs);
		}
	}

	public class CheckEdit : CheckBox
	{
		private readonly RepositoryItemCheckEdit _Properties = new RepositoryItemCheckEdit();

		public RepositoryItemCheckEdit Properties { get { return _Properties; } }
	}

	/// <summary>A Control around a TextBox (the MaskBox).</summary>
	public class TextEdit : Control
	{
		private BorderStyles _BorderStyle;
		private TextBox _MaskBox;
		private RepositoryItemTextEdit _Properties;

		public TextEdit()
		{
			Size = new Size(100, 20);
			CreateMaskBox();
		}

		public override Color BackColor
		{
			get { return (_MaskBox != null) ? _MaskBox.BackColor : base.BackColor; }
			set
			{
				base.BackColor = value;
				if (_MaskBox != null)
					_MaskBox.BackColor = value;
			}
		}

		public BorderStyles BorderStyle
		{
			get { return _BorderStyle; }
			set
			{
				_BorderStyle = value;
				_MaskBox.BorderStyle = (value == BorderStyles.NoBorder) ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
			}
		}

		protected virtual EditorClassInfo EditorClassInfo { get { return null; } }

		public virtual string EditorTypeName { get { return GetType().Name; } }

		public TextBox MaskBox { get { return _MaskBox; } }

		/// <summary>The repository item of the registered editor class, or the editor's own kind.</summary>
		public RepositoryItemTextEdit Properties
		{
			get
			{
				if (_Properties == null)
				{
					EditorClassInfo rClassInfo = EditorClassInfo;
					// Only an overridden EditorClassInfo is used here. DevExpress editors instead
					// look up their class in EditorRegistrationInfo.Default.Editors under
					// EditorTypeName and create the repository item from that registration.
					_Properties = (RepositoryItemTextEdit)((rClassInfo != null) ? rClassInfo.CreateRepositoryItem() : CreateRepositoryItem());
					_Properties.OwnerEdit = this;
				}
				return _Properties;
			}
		}

		public override string Text
		{
			get { return _MaskBox.Text; }
			set { _MaskBox.Text = value; }
		}

		public Size CalcBestSize()
		{
			Size rSize = TextRenderer.MeasureText(Text, Font);
			return new Size(rSize.Width + 8, Math.Max(rSize.Height, Font.Height) + 8);
		}

		protected virtual void CreateMaskBox()
		{
			_MaskBox = new TextBox();
			_MaskBox.Dock = DockStyle.Fill;
			_MaskBox.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
			Controls.Add(_MaskBox);
		}

		protected virtual RepositoryItemTextEdit CreateRepositoryItem()
		{
			return new RepositoryItemTextEdit();
		}

		protected override void OnGotFocus(EventArgs aEventArgs)
		{
			base.OnGotFocus(aEventArgs);
			_MaskBox.Focus();
		}
	}

	/// <summary>A TextEdit with a "..." button that raises Properties.ButtonClick.</summary>
	public class ButtonEdit : TextEdit
	{
		public ButtonEdit()
		{
			Button rButton = new Button();
			rButton.Text = "...";
			rButton.Width = 24;
			rButton.Dock = DockStyle.Right;
			rButton.Click += delegate { Properties.ButtonClickRaise(this); };
			Controls.Add(rButton);
		}

		public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

		protected override RepositoryItemTextEdit CreateRepositoryItem()
		{
			return new RepositoryItemButtonEdit();
		}
	}

	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			MaskBox.Multiline = true;
			MaskBox.AcceptsReturn = true;
			MaskBox.ScrollBars = ScrollBars.Vertical;
		}

		/// <summary>Mono's text box takes back the last height that was set on it (not the docked one) when its handle is made.</summary>
		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.OnSizeChanged(aEventArgs);
			if (MaskBox != null)
				MaskBox.Height = ClientSize.Height;
		}
	}

	/// <summary>The drop-down memo is a plain multi-line box here.</summary>
	public class MemoExEdit : MemoEdit
	{
		protected override RepositoryItemTextEdit CreateRepositoryItem()
		{
			return new RepositoryItemMemoExEdit();
		}
	}

	public class ListBoxControl : ListBox
	{
	}

	/// <summary>An owner-drawn list box that raises DrawItem with an appearance to paint the item with.</summary>
	public class ImageListBoxControl : ListBoxControl
	{
		private readonly AppearanceObject _Appearance = new AppearanceObject();

		public ImageListBoxControl()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			_Appearance.BackColor = SystemColors.Window;
			_Appearance.ForeColor = SystemColors.WindowText;
		}

		public AppearanceObject Appearance { get { return _Appearance; } }

		/// <summary>
		/// Only stored here, so no item is highlighted under the mouse, unlike DevExpress, where
		/// hot tracking paints the hovered item.
		/// </summary>
		public virtual bool HotTrackItems { get; set; }

		public new event ListBoxDrawItemEventHandler DrawItem;

		protected override void OnDrawItem(DrawItemEventArgs aEventArgs)
		{
			if (aEventArgs.Index < 0)
				return;
			ListBoxDrawItemEventArgs rArgs = new ListBoxDrawItemEventArgs(aEventArgs, new GraphicsCache(aEventArgs.Graphics));
			bool rSelected = (aEventArgs.State & DrawItemState.Selected) == DrawItemState.Selected;
			rArgs.Appearance.Assign(_Appearance);
			if (rSelected)
			{
				rArgs.Appearance.BackColor = SystemColors.Highlight;
				rArgs.Appearance.ForeColor = SystemColors.HighlightText;
			}
			if (DrawItem != null)
				DrawItem(this, rArgs);
			// Default painting always follows the handler because these args have no Handled flag,
			// unlike DevExpress, where a handler that sets e.Handled suppresses the default
			// drawing.
			rArgs.Appearance.DrawBackground(rArgs.Cache, rArgs.Bounds);
			// Only the item text is drawn here, with no image, while DevExpress's image list box
			// also paints each item's image.
			TextRenderer.DrawText(aEventArgs.Graphics, GetItemText(Items[aEventArgs.Index]), rArgs.Appearance.Font, rArgs.Bounds, rArgs.Appearance.ForeColor, TextFormatFlags.VerticalCenter);
		}
	}

	public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

	public class ListBoxDrawItemEventArgs : EventArgs
	{
		private readonly AppearanceObject _Appearance = new AppearanceObject();
		private readonly GraphicsCache _Cache;
		private readonly DrawItemEventArgs _DrawItemEventArgs;

		public ListBoxDrawItemEventArgs(DrawItemEventArgs aDrawItemEventArgs, GraphicsCache aCache)
		{
			_DrawItemEventArgs = aDrawItemEventArgs;
			_Cache = aCache;
		}

		public AppearanceObject Appearance { get { return _Appearance; } }

		public Rectangle Bounds { get { return _DrawItemEventArgs.Bounds; } }

		public GraphicsCache Cache { get { return _Cache; } }

		public int Index { get { return _DrawItemEventArgs.Index; } }

		public DrawItemState State { get { return _DrawItemEventArgs.State; } }
	}

	public abstract class ScrollBarBase : ScrollBar
	{
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles
	{
		NoBorder,
		Simple,
		Flat,
		HotFlat,
		UltraFlat,
		Style3D,
		Office2003,
		Default
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	/// <summary>
	/// No pressed button is carried here, while DevExpress's args name the EditorButton that was
	/// pressed.
	/// </summary>
	public class ButtonPressedEventArgs : EventArgs
	{
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>Editor settings: they are stored; a text editor applies ReadOnly and PasswordChar to its MaskBox.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		private readonly AppearanceObject _Appearance = new AppearanceObject();
		private bool _ReadOnly;

		public AppearanceObject Appearance { get { return _Appearance; } }

		protected virtual EditorClassInfo EditorClassInfo { get { return null; } }

		public virtual string EditorTypeName { get { return GetType().Name; } }

		public bool ReadOnly
		{
			get { return _ReadOnly; }
			set
			{
				_ReadOnly = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Only ReadOnly and the appearance are copied, and no subclass extends this, so
		/// PasswordChar is not carried over. DevExpress repository items copy all their settings.
		/// </summary>
		public void Assign(RepositoryItem aItem)
		{
			ReadOnly = aItem.ReadOnly;
			_Appearance.Assign(aItem.Appearance);
		}

		protected virtual void OnChanged()
		{
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		private char _PasswordChar;

		internal TextEdit OwnerEdit;

		public char PasswordChar
		{
			get { return _PasswordChar; }
			set
			{
				_PasswordChar = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Only ReadOnly and PasswordChar reach the MaskBox, and appearance changes on the item do
		/// not restyle the editor here as they do in DevExpress.
		/// </summary>
		protected override void OnChanged()
		{
			if (OwnerEdit == null)
				return;
			OwnerEdit.MaskBox.ReadOnly = ReadOnly;
			OwnerEdit.MaskBox.PasswordChar = _PasswordChar;
		}
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public event ButtonPressedEventHandler ButtonClick;

		internal void ButtonClickRaise(object aSender)
		{
			if (ButtonClick != null)
				ButtonClick(aSender, new ButtonPressedEventArgs());
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public bool AllowFocused { get; set; } = true;

		public bool AutoHeight { get; set; } = true;

		public bool AutoWidth { get; set; }
	}

	public class RepositoryItemMemoExEdit : RepositoryItemTextEdit
	{
		protected virtual object DefaultImages { get { return null; } }
	}
}

namespace DevExpress.XtraEditors.Registrator
{
	/// <summary>Names an editor class and the repository item type it uses.</summary>
	public class EditorClassInfo
	{
		private readonly string _Name;
		private readonly Type _RepositoryItemType;

		public EditorClassInfo(string aName, Type aRepositoryItemType)
		{
			_Name = aName;
			_RepositoryItemType = aRepositoryItemType;
		}

		public string Name { get { return _Name; } }

		public RepositoryItem CreateRepositoryItem()
		{
			return (RepositoryItem)Activator.CreateInstance(_RepositoryItemType);
		}
	}

	public class EditorClassInfoCollection
	{
		private readonly System.Collections.Generic.Dictionary<string, EditorClassInfo> _Items = new System.Collections.Generic.Dictionary<string, EditorClassInfo>();

		public EditorClassInfo this[string aName]
		{
			get
			{
				EditorClassInfo rInfo;
				_Items.TryGetValue(aName, out rInfo);
				return rInfo;
			}
		}

		public void Add(EditorClassInfo aInfo)
		{
			_Items[aInfo.Name] = aInfo;
		}
	}

	/// <summary>The editor classes registered by name.</summary>
	public class EditorRegistrationInfo
	{
		private static readonly EditorRegistrationInfo _Default = new EditorRegistrationInfo();
		private readonly EditorClassInfoCollection _Editors = new EditorClassInfoCollection();

		public static EditorRegistrationInfo Default { get { return _Default; } }

		public EditorClassInfoCollection Editors { get { return _Editors; } }
	}
}

namespace DevExpress.XtraEditors.ViewInfo
{
	public class RadioGroupViewInfo
	{
		/// <summary>
		/// The item is ignored here, while DevExpress view infos keep the repository item they lay
		/// out.
		/// </summary>
		public RadioGroupViewInfo(RepositoryItem aItem)
		{
		}

		protected virtual int MinItemHeight { get { return Control.DefaultFont.Height + 4; } }
	}
}
