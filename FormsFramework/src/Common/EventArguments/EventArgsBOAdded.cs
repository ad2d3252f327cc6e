/*
 * Event arguments for an added business object, which is passed unchanged to the base argument
 * type.
 */
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
  public class EventArgsBOAdded : EventArgsBOBase
  {
    #region Constructor

    public EventArgsBOAdded(IBusinessObject aBusinessObject)
      : base(aBusinessObject)
    {
    }

    #endregion
  }
}
