/*
 * Event data for preparing a lookup: an IsNew flag and a lookup dictionary, both fixed at
 * construction. Handlers receive the dictionary reference itself, so they can read or change its
 * contents.
 */
using System;
using System.Collections;

namespace FormsFramework.Common.EventArguments
{
    public class EventArgsLookupPrepare : EventArgs
    {
        private IDictionary _LookupCollection;
        private bool _IsNew;

        public EventArgsLookupPrepare(bool aIsNew, IDictionary aLookupCollection)
        {
            _IsNew = aIsNew;
            _LookupCollection = aLookupCollection;
        }

        public bool IsNew
        {
            get { return _IsNew; }
        }

        public IDictionary LookupCollection
        {
            get { return _LookupCollection; }
        }
    }
}
