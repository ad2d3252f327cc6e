/*
 * Builds a row of DevExpress check buttons from the Items list and turns them into a single-choice
 * selector. DataBind creates one button per item and stores the item's Value in the button's Tag.
 * It puts every button in group 0 and wires two handlers to each. When a button becomes checked,
 * its Tag becomes the selected value, and EventSelectedItemChenged is raised only if that value
 * differs from the previous one. A double-click on any button raises EventDoubleClick. Items must
 * be filled before DataBind runs, because buttons are created only there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Drawing;

namespace FormsFramework.Windows.Forms.CheckButtonFlowPanel
{
  public class CheckButtonPanel : FlowLayoutPanel
  {
    #region Static
    static readonly Color BACKCOLOR = Color.FromArgb(224, 224, 224);

    /// <summary>
    /// Keys into the control's Events list, so handlers are stored there rather than in delegate
    /// fields.
    /// </summary>
    static readonly object _EventSelectedItemChenged = new object();
    static readonly object _EventDoubleClick = new object();
    #endregion

    #region Fields
    private readonly List<CheckButtonPanelItem> _Items = new List<CheckButtonPanelItem>();
    private object _SelectedValue;

    /// <summary>
    /// Gap in pixels on each side of a button, so it is subtracted twice when a button's size is
    /// computed.
    /// </summary>
    private const int MARGIN = 5;
    #endregion
    #region Methods

    public CheckButtonPanel()
      : base()
    { }

    public void DataBind()
    {
      // Each button takes its text, tooltip, enabled state and value from one item, in list order.
      foreach (var tItem in Items)
      {
        var tControl = new CheckButton();

        tControl.ToolTip = tItem.Text;
        tControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
        tControl.Appearance.BorderColor = Color.Transparent;
        tControl.Appearance.BackColor = BACKCOLOR;
        tControl.Margin = new Padding(MARGIN);

        if (tItem.Image != null)
        {
          tControl.Image = tItem.Image;
          tControl.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
          // Only buttons with an image get an explicit size, splitting the panel width evenly. For
          // example, a 300×50 panel with 3 items gives 300/3 − 10 = 90 by 50 − 10 = 40, so each
          // button plus its margins fills 100 pixels.
          tControl.Size = new Size(this.Width / Items.Count - (2 * MARGIN), this.Height - (2 * MARGIN));
        }

        tControl.Enabled = tItem.Enabled;
        tControl.Text = tItem.Text;
        tControl.Tag = tItem.Value;
        // All buttons share group index 0, which makes them one check group in which a single
        // button is checked at a time.
        tControl.GroupIndex = 0;
        tControl.CheckedChanged += new EventHandler(this.CheckButton_CheckedChanged);
        tControl.DoubleClick += new EventHandler(this.CheckButton_DoubleClick);
        this.Controls.Add(tControl);
      }
    }

    #region Events Processing

    private void CheckButton_CheckedChanged(object aSender, EventArgs aEventArgs)
    {
      // Only the button that becomes checked reports a selection; the button being unchecked in
      // the same group is ignored.
      if (((CheckButton)aSender).Checked)
      {
        var tSelectedValue = ((CheckButton)aSender).Tag;
        // object.Equals also compares null and boxed values correctly, so re-checking the current
        // value raises no event.
        if (!object.Equals(tSelectedValue, _SelectedValue))
        {
          _SelectedValue = tSelectedValue;
          this.EventSelectedItemChengedRaise();
        }
      }
    }

    private void CheckButton_DoubleClick(object sender, EventArgs e)
    {
      this.EventDoubleClickRaise();
    }

    #endregion
    #endregion

    #region Properties

    public List<CheckButtonPanelItem> Items
    {
      get { return _Items; }
    }

    public object SelectedValue
    {
      get { return _SelectedValue; }
      set
      {
        // Checking a matching button runs CheckButton_CheckedChanged, which stores the value and
        // may raise EventSelectedItemChenged before this setter assigns the field. If no Tag
        // matches, the field is still set but no button is checked and no event is raised.
        foreach (CheckButton tControl in this.Controls)
        {
          if (object.Equals(tControl.Tag, value))
            tControl.Checked = true;
        }
        _SelectedValue = value;
      }
    }

    #endregion

    #region Events

    public event EventHandler EventDoubleClick
    {
      add
      {
        this.Events.AddHandler(CheckButtonPanel._EventDoubleClick, value);
      }
      remove
      {
        this.Events.RemoveHandler(CheckButtonPanel._EventDoubleClick, value);
      }
    }

    public event EventHandler EventSelectedItemChenged
    {
      add
      {
        this.Events.AddHandler(CheckButtonPanel._EventSelectedItemChenged, value);
      }
      remove
      {
        this.Events.RemoveHandler(CheckButtonPanel._EventSelectedItemChenged, value);
      }
    }

    private void EventSelectedItemChengedRaise()
    {
      if (Events[_EventSelectedItemChenged] != null)
        ((EventHandler)Events[_EventSelectedItemChenged])(this, new EventArgs());
    }

    private void EventDoubleClickRaise()
    {
      if (Events[_EventDoubleClick] != null)
        ((EventHandler)Events[_EventDoubleClick])(this, new EventArgs());

    }

    #endregion
  }
}
