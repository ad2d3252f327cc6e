/*
 * Edits an angle through two linked views, a spin editor in whole degrees and an orientation
 * label. Each view updates the other, and the control raises EventEditValueChanged when the spin
 * value or the label angle changes. OrientationType picks the layout and the spin range, which is
 * 0..180 for bottom and -90..90 for left and right. For the left type only, the spin value and the
 * label angle differ by 180.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace FormsFramework.Windows.Forms
{

	/// <summary>
	/// Control for editing an orientation angle.
	/// </summary>
	public class OrientationControl : AdvancedUserControl
	{

		/// <summary>
		/// Constructor
		/// </summary>
		public OrientationControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Child controls are built and laid out in InitializeComponent. OrientationType later
		/// moves and resizes them.
		/// </summary>
		private AdvancedGroupControl _gcOrientation;
		private OrientationLabel _olOrientation;
		private DevExpress.XtraEditors.SpinEdit _seDegrees;
		private AdvancedLabel _lblDegrees;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Dispose of resources.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{ 
			this._gcOrientation = new FormsFramework.Windows.Forms.AdvancedGroupControl();
			this._olOrientation = new FormsFramework.Windows.Forms.OrientationLabel();
			this._lblDegrees = new FormsFramework.Windows.Forms.AdvancedLabel();
			this._seDegrees = new DevExpress.XtraEditors.SpinEdit();
			((System.ComponentModel.ISupportInitialize)(this._seDegrees.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gcOrientation)).BeginInit();
			this._gcOrientation.SuspendLayout();
			this.SuspendLayout();
			// 
			// _gcOrientation
			// 
			this._gcOrientation.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gcOrientation.MinimumSize = new System.Drawing.Size(139, 124);
			this._gcOrientation.Controls.Add(this._olOrientation);
			this._gcOrientation.Controls.Add(this._seDegrees);
			this._gcOrientation.Controls.Add(this._lblDegrees);
			this._gcOrientation.Location = new System.Drawing.Point(0, 0);
			this._gcOrientation.Name = "_gcOrientation";
			this._gcOrientation.TabIndex = 0;
			this._gcOrientation.ResourceID = "OrientationControl_gcOrientation_Text";
			// 
			// _olOrientation
			// 
			this._olOrientation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this._olOrientation.Location = new System.Drawing.Point(6, 26);
			this._olOrientation.Name = "_olOrientation";
			this._olOrientation.Size = new System.Drawing.Size(127, 66);
			this._olOrientation.TabIndex = 0;
			this._olOrientation.OrientationType = FormsFramework.Windows.Forms.OrientationControlType.octBottom;
			this._olOrientation.EventAngleChanged += new System.EventHandler(_olOrientation_EventAngleChanged);
			this._olOrientation.EventEditValueChanged += new System.EventHandler(_olOrientation_EventEditValueChanged);
			// 
			// _lblDegrees
			// 
			this._lblDegrees.AutoSize = false;
			this._lblDegrees.Location = new System.Drawing.Point(69, 100);
			this._lblDegrees.Name = "_lblDegrees";
			this._lblDegrees.ResourceID = "OrientationControl_lblDegrees_Text";
			this._lblDegrees.Size = new System.Drawing.Size(60, 13);
			this._lblDegrees.TabIndex = 2;
			// 
			// _seDegrees
			// 
			this._seDegrees.AutoSize = false;
			this._seDegrees.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this._seDegrees.Location = new System.Drawing.Point(6, 98);
			this._seDegrees.Name = "_seDegrees";
			this._seDegrees.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this._seDegrees.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]{new DevExpress.XtraEditors.Controls.EditorButton()});
			this._seDegrees.Size = new System.Drawing.Size(60, 20);
			this._seDegrees.Properties.Mask.EditMask = "D";
			this._seDegrees.Properties.MaxValue = new decimal(new int[4]{180, 0, 0, 0});
			this._seDegrees.Properties.MinValue = new decimal(new int[4]{0, 0, 0, 0});
			this._seDegrees.TabIndex = 1;
			this._seDegrees.EditValueChanged += new System.EventHandler(EventEditValueChangedRaise);
			//
			// OrientationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._gcOrientation);
			this.MinimumSize = new System.Drawing.Size(139, 124);
			this.Name = "OrientationControl";
			((System.ComponentModel.ISupportInitialize)(this._seDegrees.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gcOrientation)).EndInit();
			this._gcOrientation.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Value of orientation control
		/// </summary>
		public int Degrees
		{
			// The spin value is decimal and is cut to int here. The setter's value is bounded by
			// the current MinValue and MaxValue.
			get { return (int)_seDegrees.Value; }
			set { _seDegrees.Value = value; }
		}

		private void EventEditValueChangedRaise(object aSender, System.EventArgs aEventArgs)
		{
			// Pushes the spin value into the label before telling subscribers. For example, with
			// the left type a spin value of 30 gives a label angle of 210. With the bottom or
			// right type it gives 30.
			_olOrientation.Angle = OrientationType == OrientationControlType.octLeft ? (int)_seDegrees.Value + 180 : (int)_seDegrees.Value;

			// The control itself is passed as sender, not the spin editor, so subscribers see the
			// composite control.
			if (Events[_EventEditValueChanged] != null)
				((System.EventHandler)Events[_EventEditValueChanged])(this, aEventArgs);
		}

		private void _olOrientation_EventAngleChanged(object aSender, System.EventArgs aEventArgs)
		{
			EventEditValueChangedRaise(aSender, aEventArgs);
		}

		private void _olOrientation_EventEditValueChanged(object aSender, System.EventArgs aEventArgs)
		{
			// The spin handler is unhooked while the value is written back, so the write does not
			// run EventEditValueChangedRaise and push the angle back into the label. It is
			// rehooked right after. For example, with the left type a label angle of 210 gives a
			// spin value of 30.
			_seDegrees.EditValueChanged -= new System.EventHandler(EventEditValueChangedRaise);
			_seDegrees.Value = OrientationType == OrientationControlType.octLeft ? _olOrientation.Angle - 180 : _olOrientation.Angle;
			_seDegrees.EditValueChanged += new System.EventHandler(EventEditValueChangedRaise);
		}

		/// <summary>
		/// Type od control
		/// </summary>
		public OrientationControlType OrientationType
		{
			get { return _olOrientation.OrientationType; }
			set 
			{
				// Left and right share one size and one -90..90 range. Only bottom uses the wider,
				// shorter layout with a 0..180 range.
				switch (value)
				{
					case OrientationControlType.octBottom:
						MinimumSize = new System.Drawing.Size(139, 124);
						Size = new System.Drawing.Size(139, 124);
						_gcOrientation.MinimumSize = new System.Drawing.Size(139, 124);
						_olOrientation.Size = new System.Drawing.Size(127, 66);
						_lblDegrees.Location = new System.Drawing.Point(69, 100);
						_seDegrees.Location = new System.Drawing.Point(6, 98);
						_seDegrees.Properties.MinValue = 0;
						_seDegrees.Properties.MaxValue = 180;
						break;
					case OrientationControlType.octLeft:
						MinimumSize = new System.Drawing.Size(135, 185);
						Size = new System.Drawing.Size(135, 185);
						_gcOrientation.MinimumSize = new System.Drawing.Size(135, 185);
						_olOrientation.Size = new System.Drawing.Size(66, 127);
						_lblDegrees.Location = new System.Drawing.Point(69, 161);
						_seDegrees.Location = new System.Drawing.Point(6, 159);
						_seDegrees.Properties.MinValue = -90;
						_seDegrees.Properties.MaxValue = 90;
						break;
					case OrientationControlType.octRight:
						MinimumSize = new System.Drawing.Size(135, 185);
						Size = new System.Drawing.Size(135, 185);
						_gcOrientation.MinimumSize = new System.Drawing.Size(135, 185);
						_olOrientation.Size = new System.Drawing.Size(66, 127);
						_lblDegrees.Location = new System.Drawing.Point(69, 161);
						_seDegrees.Location = new System.Drawing.Point(6, 159);
						_seDegrees.Properties.MinValue = -90;
						_seDegrees.Properties.MaxValue = 90;
						break;
				}

				_olOrientation.OrientationType = value;
				// Sets the label type first, because the offset check reads OrientationType back
				// through the label. The angle is then recomputed from the spin value under the
				// new type.
				_olOrientation.Angle = OrientationType == OrientationControlType.octLeft ? (int)_seDegrees.Value + 180 : (int)_seDegrees.Value;
			}
		}

		private static readonly object _EventEditValueChanged = new object();
		/// <summary>
		/// Edit value changed in orientation control
		/// </summary>
		public event System.EventHandler EventEditValueChanged
		{
			add { Events.AddHandler(_EventEditValueChanged, value); }
			remove { Events.RemoveHandler(_EventEditValueChanged, value); }
		}

	}
}
