/*
 * Binds an action to an AdvancedButton. The constructor subscribes to the button's Click so that
 * each click runs ActionPerform. Enabled and Visible read and write the button directly, and
 * Dispose removes the handler again.
 */
using System;
using FormsFramework.Windows.Forms;
using FrameworkBase.ORMapping;

namespace FormsFramework.Common.Actions
{
  public class ActionItemAdvancedButton : ActionItemBase
  {
    private void ItemClick(Object aSender, EventArgs aEventArgs)
    {
      ActionPerform();
    }

    protected override void Dispose(Boolean aDisposing)
    {
      // Unsubscribing drops the button's reference to this action, so a disposed action no longer
      // runs on later clicks.
      if (aDisposing)
        AdvancedButton.Click -= ItemClick;

      base.Dispose(aDisposing);
    }

    #region Public Methods

    public ActionItemAdvancedButton(AdvancedButton aAdvancedButton)
      : base(aAdvancedButton)
    {
      AdvancedButton.Click += ItemClick;
    }

    #endregion

    #region Public Properties

    public AdvancedButton AdvancedButton
    {
      get { return (AdvancedButton)Control; }
    }

    public override Boolean Enabled
    {
      get
      {
        return AdvancedButton.Enabled;
      }
      set
      {
        AdvancedButton.Enabled = value;
      }
    }

    public override Boolean Visible
    {
      get
      {
        return AdvancedButton.Visible;
      }
      set
      {
        AdvancedButton.Visible = value;
      }
    }

    #endregion
  }
}
