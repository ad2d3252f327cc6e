/*
 * Holds one RTF token as a plain mutable record: its kind, its keyword text, and an integer
 * parameter paired with a flag telling whether a parameter was given.
 */
using System;

namespace FrameworkBase.Utils.RTF
{
    public class RtfToken
    {
        private bool _HasParam;
        private string _Key;
        private int _Param;
        private RtfTokenType _Type;

        public bool HasParameter
        {
            get { return _HasParam; }
            set { _HasParam = value; }
        }
        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        public int Parameter
        {
            get { return _Param; }
            set { _Param = value; }
        }

        /// <summary>
        /// A new token starts as type None with an empty key rather than null, and with
        /// HasParameter false and Parameter zero.
        /// </summary>
        public RtfToken()
        {
            _Type = RtfTokenType.None;
            _Key = "";
        }
        public RtfTokenType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
    }
}
