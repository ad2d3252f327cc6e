/*
 * Two-list picker in which users move entries from a list of all available items into an ordered
 * selection and rearrange that selection. Initialize fills both lists from parallel caption and ID
 * arrays and records IDs that may not be unselected. Those IDs are kept out of the left list, and
 * the select-all and unselect-all buttons put them back at the top of the selection. Each button
 * handler edits the selection list in place and sets IsDirty, and SelectionGet returns the
 * selected IDs in displayed order. Initialize must run before any button is used, because the
 * handlers read lists that it creates.
 */
using System;
using System.Collections.Generic;

using FrameworkBase.Exceptions;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// Summary description for OrderedSelectionFromListUC.
	/// </summary>
	public class OrderedSelectionFromListUC : AdvancedUserControl
	{
        #region NestedTypes
        //---------------------------------------------------------------------
        private class PropertyListBoxItem
        {
            #region Instance Variables
            private string _ID;
            private string _Caption;
            #endregion

            #region Constructors
            public PropertyListBoxItem(string aID, string aCaption)
            {
                _ID = aID;
                _Caption = aCaption;
            }
            #endregion

            #region Override
            /// <summary>
            /// The list boxes display ToString, so users see the caption, while SelectionGet reads
            /// the ID.
            /// </summary>
            public override string ToString()
            {
                return _Caption;
            }
            #endregion

            #region Properties
            public string ID {get {return _ID;}}
            public string Caption {get {return _Caption;}}
            #endregion
        }
        #endregion

        #region Instance Variables
        AdvancedLabel _lblAll;
		DevExpress.XtraEditors.ListBoxControl _lbAll;
		AdvancedButton _btnSelectAll;
		AdvancedButton _btnSelectOne;
		AdvancedButton _btnUnselectOne;
		AdvancedButton _btnUnselectAll;
		AdvancedLabel _lblSelected;
		DevExpress.XtraEditors.ListBoxControl _lbSelected;
		private AdvancedButton _btnUp;
		private AdvancedButton _btnDown;
        /// <summary>
        /// Set by every change the buttons make; nothing here clears it, Initialize included, so
        /// callers reset it themselves.
        /// </summary>
        private bool _IsDirty = false;
        /// <summary>
        /// Item objects for the nonremovable IDs, in the order they were given, which select-all
        /// and unselect-all place at the top of the selection.
        /// </summary>
        private List<PropertyListBoxItem> _nonremovableItemsList;
        /// <summary>
        /// Bare IDs, used to keep nonremovable entries out of the left list and to block their
        /// removal.
        /// </summary>
        private List<string> _nonremovableList;
        #endregion

        #region Constructor
        public OrderedSelectionFromListUC()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
        }
        #endregion

        #region Properties
        public bool IsDirty
        {
            get { return _IsDirty; }
            set { _IsDirty = value; }
        }
        #endregion

        #region Public abstract Methods

        /// <summary>
        /// Fills the box of all elements, without nonremovable elements.
        /// 
        /// For nonremovable elements, please see overloaded of the same method.
        /// </summary>
        /// <param name="aAllCaptions">All values to present to users</param>
        /// <param name="aAllElements">All values internally in id format</param>
        /// <param name="aSelectedElements">All the initial selected elements</param>
        public void Initialize(string[] aAllCaptions, string[] aAllElements, string[] aSelectedElements)
        {
            // Passing an empty nonremovable array sends every ID to the left list and lets any
            // selected item be removed.
            Initialize(aAllCaptions, aAllElements, aSelectedElements, new string[0]);
        }

        /// <summary>
        /// This would initialize the OrderedSelectionFromListUC with the you custom values.
        /// </summary>
        /// <param name="aAllCaptions">All values to present to users</param>
        /// <param name="aAllElements">All values internally in id format</param>
        /// <param name="aSelectedElements">All the initial selected elements</param>
        /// <param name="aNonremovableElements">Elements that can not be unselected</param>
        public void Initialize(string[] aAllCaptions, string[] aAllElements, string[] aSelectedElements, string[] aNonremovableElements)
        {
            // Both lists are cleared first, so a repeated call replaces earlier contents.
            _lbAll.Items.Clear();
            _lbSelected.Items.Clear();

            // Captions and IDs are paired by index; this check runs after the clearing, so a
            // mismatch leaves both lists empty.
            if (aAllElements.Length != aAllCaptions.Length)
                throw new ExceptionFramework("The number of captions should be equal to the number of IDs.", ExceptionKind.Detail);

            _nonremovableList = new List<string>(aNonremovableElements);

            // filling in all repository element list
            for (int i = 0; i < aAllElements.Length; i++)
                if(!_nonremovableList.Contains(aAllElements[i]))
                    _lbAll.Items.Add(new PropertyListBoxItem(aAllElements[i], aAllCaptions[i]));
            if (_lbAll.Items.Count > 0)
                _lbAll.SelectedIndex = 0;

            // filling in selected element list
            for (int i = 0; i < aSelectedElements.Length; i++)
                for (int j = 0; j < aAllElements.Length; j++)
                    if (aAllElements[j] == aSelectedElements[i])
                    {
                        // The selection follows the order of aSelectedElements, and each ID is
                        // matched to its first occurrence in aAllElements; unknown IDs are skipped
                        // and a repeated ID is added twice. Example: IDs a,b,c with captions
                        // A,B,C, selected c,a and nonremovable b give a left list of A,C and a
                        // selection of C,A.
                        _lbSelected.Items.Add(new PropertyListBoxItem(aAllElements[j], aAllCaptions[j]));
                        break;
                    }
            if (_lbSelected.Items.Count > 0)
                _lbSelected.SelectedIndex = 0;

            // In that example this list holds B; a nonremovable ID shows in the selection after
            // Initialize only if it was also passed in aSelectedElements, and IDs missing from
            // aAllElements are skipped.
            _nonremovableItemsList = new List<PropertyListBoxItem>(aNonremovableElements.Length);
            foreach (string id in aNonremovableElements)
            {
                for (int j = 0; j < aAllElements.Length; j++)
                    if (aAllElements[j] == id)
                    {
                        _nonremovableItemsList.Add(new PropertyListBoxItem(aAllElements[j], aAllCaptions[j]));
                        break;
                    }
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Return an array list of all selected element in order.
        /// </summary>
        /// <returns></returns>
        public string[] SelectionGet()
        {
            // Returns an empty array when nothing is selected; BtnSelectOne also uses this array
            // to detect duplicates.
            string[] selIDs = new string[_lbSelected.Items.Count];
            for (int i = 0; i < _lbSelected.Items.Count; i++)
                selIDs[i] = ((PropertyListBoxItem)_lbSelected.Items[i]).ID;

            return selIDs;
        }
        #endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed before the base call, and the base call releases the
			// bar-manager holder.
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._lblAll = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lbAll = new DevExpress.XtraEditors.ListBoxControl();
            this._btnSelectAll = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnSelectOne = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnUnselectOne = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnUnselectAll = new FormsFramework.Windows.Forms.AdvancedButton();
            this._lbSelected = new DevExpress.XtraEditors.ListBoxControl();
            this._lblSelected = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._btnUp = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnDown = new FormsFramework.Windows.Forms.AdvancedButton();
            this.SuspendLayout();
            // 
            // _lblAll
            // 
            this._lblAll.AutoSize = true;
            this._lblAll.IsResourceIDCustom = false;
            this._lblAll.Location = new System.Drawing.Point(3, 2);
            this._lblAll.Name = "_lblAll";
            this._lblAll.ResourceID = "OrderedSelectionFromListUC_lblAll_Text";
            this._lblAll.Size = new System.Drawing.Size(27, 17);
            this._lblAll.TabIndex = 0;
            // 
            // _lbAll
            // 
            this._lbAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lbAll.Location = new System.Drawing.Point(6, 20);
            this._lbAll.Name = "_lbAll";
            this._lbAll.Size = new System.Drawing.Size(125, 110);
            this._lbAll.TabIndex = 1;
            // 
            // _btnSelectAll
            // 
            this._btnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSelectAll.Location = new System.Drawing.Point(137, 20);
            this._btnSelectAll.Name = "_btnSelectAll";
            this._btnSelectAll.Size = new System.Drawing.Size(33, 23);
            this._btnSelectAll.TabIndex = 2;
            this._btnSelectAll.Text = ">>";
            this._btnSelectAll.Click += new System.EventHandler(this.BtnSelectAll_Click);
            // 
            // _btnSelectOne
            // 
            this._btnSelectOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSelectOne.Location = new System.Drawing.Point(137, 49);
            this._btnSelectOne.Name = "_btnSelectOne";
            this._btnSelectOne.Size = new System.Drawing.Size(33, 23);
            this._btnSelectOne.TabIndex = 3;
            this._btnSelectOne.Text = ">";
            this._btnSelectOne.Click += new System.EventHandler(this.BtnSelectOne_Click);
            // 
            // _btnUnselectOne
            // 
            this._btnUnselectOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnUnselectOne.Location = new System.Drawing.Point(137, 78);
            this._btnUnselectOne.Name = "_btnUnselectOne";
            this._btnUnselectOne.Size = new System.Drawing.Size(33, 23);
            this._btnUnselectOne.TabIndex = 4;
            this._btnUnselectOne.Text = "<";
            this._btnUnselectOne.Click += new System.EventHandler(this.BtnUnselectOne_Click);
            // 
            // _btnUnselectAll
            // 
            this._btnUnselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnUnselectAll.Location = new System.Drawing.Point(137, 107);
            this._btnUnselectAll.Name = "_btnUnselectAll";
            this._btnUnselectAll.Size = new System.Drawing.Size(33, 23);
            this._btnUnselectAll.TabIndex = 5;
            this._btnUnselectAll.Text = "<<";
            this._btnUnselectAll.Click += new System.EventHandler(this.BtnUnselectAll_Click);
            // 
            // _lbSelected
            // 
            this._lbSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lbSelected.Location = new System.Drawing.Point(176, 20);
            this._lbSelected.Name = "_lbSelected";
            this._lbSelected.Size = new System.Drawing.Size(125, 110);
            this._lbSelected.TabIndex = 6;
            // 
            // _lblSelected
            // 
            this._lblSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lblSelected.AutoSize = true;
            this._lblSelected.IsResourceIDCustom = false;
            this._lblSelected.Location = new System.Drawing.Point(173, 2);
            this._lblSelected.Name = "_lblSelected";
            this._lblSelected.ResourceID = "OrderedSelectionFromListUC_lblSelected_Text";
            this._lblSelected.Size = new System.Drawing.Size(67, 17);
            this._lblSelected.TabIndex = 7;
            // 
            // _btnUp
            // 
            this._btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnUp.IsResourceIDCustom = false;
            this._btnUp.Location = new System.Drawing.Point(307, 20);
            this._btnUp.Name = "_btnUp";
            this._btnUp.ResourceID = "OrderedSelectionFromListUC_btnUp_Text";
            this._btnUp.Size = new System.Drawing.Size(53, 23);
            this._btnUp.TabIndex = 8;
            this._btnUp.Click += new System.EventHandler(this.BtnUp_Click);
            // 
            // _btnDown
            // 
            this._btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnDown.IsResourceIDCustom = false;
            this._btnDown.Location = new System.Drawing.Point(307, 49);
            this._btnDown.Name = "_btnDown";
            this._btnDown.ResourceID = "OrderedSelectionFromListUC_btnDown_Text";
            this._btnDown.Size = new System.Drawing.Size(53, 23);
            this._btnDown.TabIndex = 9;
            this._btnDown.Click += new System.EventHandler(this.BtnDown_Click);
            // 
            // OrderedSelectionFromListUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._btnDown);
            this.Controls.Add(this._btnUp);
            this.Controls.Add(this._lblSelected);
            this.Controls.Add(this._lbSelected);
            this.Controls.Add(this._btnUnselectAll);
            this.Controls.Add(this._btnUnselectOne);
            this.Controls.Add(this._btnSelectOne);
            this.Controls.Add(this._btnSelectAll);
            this.Controls.Add(this._lbAll);
            this.Controls.Add(this._lblAll);
            this.Name = "OrderedSelectionFromListUC";
            this.Size = new System.Drawing.Size(364, 137);
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Appearance.Options.UseBackColor = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

        /// <summary>
        /// Moves the selected item one place down by removing and reinserting it, and keeps it
        /// selected; for example, index 1 of 4 becomes index 2, while the last item or no selection
        /// changes nothing.
        /// </summary>
        private void BtnDown_Click(object aSender, EventArgs aEventArgs)
        {
            int cSel = _lbSelected.SelectedIndex;
            if( cSel != -1 && cSel+1 < _lbSelected.Items.Count )
            {
                object element = _lbSelected.SelectedItem;
                _lbSelected.Items.RemoveAt(cSel);
                _lbSelected.Items.Insert(cSel+1, element);
                _lbSelected.SelectedIndex = cSel+1;

                _IsDirty = true;
            }
        }

        private void BtnSelectAll_Click(object aSender, EventArgs aEventArgs)
        {
            // The selection is rebuilt from scratch, with the nonremovable items first and then
            // every left-list item in order, so any custom ordering is lost; in the Initialize
            // example this gives B,A,C.
            _lbSelected.Items.Clear();
            foreach (PropertyListBoxItem item in _nonremovableItemsList)
                _lbSelected.Items.Add(item);

            foreach (object element in _lbAll.Items)
                _lbSelected.Items.Add(element);

            if (_lbSelected.Items.Count > 0) 
                _lbSelected.SelectedIndex = 0;

            _IsDirty = true;
        }

        private void BtnSelectOne_Click(object aSender, EventArgs aEventArgs)
        {
            // Adds the highlighted left item to the end unless its ID is already selected; the
            // item also stays in the left list.
            if( _lbAll.SelectedItem != null && Array.IndexOf(SelectionGet(), ((PropertyListBoxItem)_lbAll.SelectedItem).ID) == -1 )
            {
                _lbSelected.Items.Add(_lbAll.SelectedItem);
                _IsDirty = true;
            }
        }

        private void BtnUnselectAll_Click(object aSender, EventArgs aEventArgs)
        {
            // Leaves only the nonremovable items, in the order passed to Initialize.
            _lbSelected.Items.Clear();
            // add nonremovable items
            foreach (PropertyListBoxItem item in _nonremovableItemsList)
                _lbSelected.Items.Add(item);

            if(_lbSelected.Items.Count > 0)
                _lbSelected.SelectedIndex = 0;
            _IsDirty = true;
        }

        private void BtnUnselectOne_Click(object aSender, EventArgs aEventArgs)
        {
            if ( _lbSelected.SelectedIndex != -1 )
            {
                // A nonremovable item is kept; the click then does nothing and IsDirty is left
                // unchanged.
                if (!_nonremovableList.Contains(((PropertyListBoxItem)_lbSelected.SelectedItem).ID))
                {
                    _lbSelected.Items.RemoveAt(_lbSelected.SelectedIndex);
                    _IsDirty = true;
                }
            }
        }

        private void BtnUp_Click(object aSender, EventArgs aEventArgs)
        {
            int cSel = _lbSelected.SelectedIndex;
            // Both index 0 and no selection (-1) fail this test.
            if( cSel > 0 )
            {
                object element = _lbSelected.SelectedItem;
                _lbSelected.Items.RemoveAt(cSel);
                _lbSelected.Items.Insert(cSel-1, element);
                _lbSelected.SelectedIndex = cSel-1;

                _IsDirty = true;
            }
        }
        
        #endregion
	}
}
