/*
 * Marks a property with a maximum length that data sources read back through the Length property.
 */
using System;

namespace FrameworkBase.Business.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class MaxLengthAttribute : Attribute
    {
        public MaxLengthAttribute(int aLength) { _Length = aLength; }

        public int Length { get { return _Length; } }

        private int _Length;
    }
}
