/*
 * Abstract event data holding one business object, set once through the protected constructor and
 * readable by handlers only through BusinessObject.
 */
using System;
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    public abstract class EventArgsBOBase : EventArgs
    {
        private IBusinessObject _BusinessObject;

        protected EventArgsBOBase(IBusinessObject aBusinessObject)
        {
            _BusinessObject = aBusinessObject;
        }

        public IBusinessObject BusinessObject
        {
            get { return _BusinessObject; }
        }
    }
}
