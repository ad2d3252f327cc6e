using System;
using FrameworkBase.Utils;

namespace FrameworkBase.Business
{
  /// <summary>
  /// Base class for NonEditable BOs, i.e. it can only be inserted or updated only, but not edited or cancelled.
  /// Useful for replicas or tables that are meant for immediate update only.
  /// </summary>
  [Serializable]
  public class NonEditableBOBase : DataPortableBusinessObject, IDeferredDeletableObject, System.ComponentModel.IEditableObject
  {

    public NonEditableBOBase(int aID) : base(aID)
    {
      // A new object starts in edit mode.
      _isEdited = (ID == FrameworkBaseDefs.BO_NEW_ITEM_ID);
    }
    #region "IEditableObject"

    void System.ComponentModel.IEditableObject.BeginEdit()
    {
      // Only an existing object not already in edit takes a snapshot, so nested BeginEdit calls
      // keep the first one.
      if((IsNew == false) && (_isEdited == false))
        Cache();
      _isEdited = true;
    }

    void System.ComponentModel.IEditableObject.CancelEdit()
    {
      if(_isEdited == false)
        return;
      // A new object has no snapshot to restore.
      if(IsNew == false)
        Restore();
      _isEdited = false;
    }

    void System.ComponentModel.IEditableObject.EndEdit()
    {
      _isEdited = false;
    }

    #endregion

    #region "IDeferredDeletable"

    void IDeferredDeletableObject.DeferredDelete()
    {
      // An object with no owner collection is left alone.
      if(OwnerCollection != null)
        OwnerCollection.DeferredDelete(this);
    }

    #endregion

    #region "Privates"

    private bool _isEdited;

    #endregion
  }
}
