using System;
using System.Data;

namespace FrameworkBase.Business.Attributes {

    /// <summary>
    /// Marks a property with the database column type it maps to; only one is allowed per property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DBFieldTypeAttribute : Attribute {

        DbType _FieldType;

        /// <summary>
        /// Create a new instance
        /// </summary>
        public DBFieldTypeAttribute(DbType aFieldType) {
            _FieldType = aFieldType;
        }

        /// <summary>
        /// The field type name of the property.
        /// </summary>
        public DbType FieldType {
            get { return _FieldType; }
        }
    }
}
