/*
 * Connects a DevExpress repository button editor to the action-item base class. A click on any of
 * its buttons runs ActionPerform, and Enabled reads and writes the editor's Enabled. Visible
 * always reads true and ignores writes. Disposing unhooks the click handler.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace FormsFramework.Common.Actions
{
public class ActionItemRIButtonEdit : ActionItemBase
{
  public ActionItemRIButtonEdit(object aControl) : base(aControl)
  {
    RIButtonEdit.ButtonClick += ItemClick;
  }

  override public Boolean Enabled
  {
    get { return RIButtonEdit.Enabled; }
    set { RIButtonEdit.Enabled = value; }
  }

  public RepositoryItemButtonEdit RIButtonEdit
  {
    get { return (RepositoryItemButtonEdit)Control; }
  }

  private void ItemClick(Object aSender, ButtonPressedEventArgs aEventArgs)
  {
    ActionPerform();
  }

  override public Boolean Visible
  {
    get { return true; }
    set { }
  }

  protected override void Dispose( bool aDisposing )
  {
    if(aDisposing) RIButtonEdit.ButtonClick -= ItemClick;
    base.Dispose(aDisposing);
  }  
}
}
