using System;

namespace FrameworkBase.Business.Attributes
{
    /// <summary>
    /// Specifies how the property name of the object will be mapped 
    /// to the corresponding database foreign key field name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DBForeignKeyFieldAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is false, so a property maps to at most one foreign key field.
        /// </summary>
        private string _FieldName;

        /// <summary>
        /// Initializes a new instance of the DBForeignKeyFieldAttribute class
        /// </summary>
        /// <param name="aFieldName">The name of the foreign key field this
        /// property will be mapped to.</param>
        public DBForeignKeyFieldAttribute(string aFieldName)
        {
            // Kept exactly as passed, null or empty included; with no setter on FieldName, it
            // stays fixed afterwards.
            _FieldName = aFieldName;
        }

        /// <summary>
        /// The name of the database foreign key field this property will
        /// be mapped to.
        /// </summary>
        public string FieldName
        {
            get { return _FieldName; }
        }
    }
}
