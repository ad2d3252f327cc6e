/*
 * Extends DataColumn with metadata for validating and formatting values: numeric bounds, a custom
 * regular expression, a date part and a validation type. All of it is held as plain get/set
 * properties that check nothing themselves.
 */
using System;
using System.Data;

using FrameworkBase;

namespace FrameworkBase.Data
{
	public class DataColumnEx : DataColumn
	{
		/// <summary>
		/// Both bounds start at double.MinValue, so a reader cannot tell an unset MaxValue from one
		/// explicitly set to that value.
		/// </summary>
		private double _MaxValue = double.MinValue;
		private double _MinValue = double.MinValue;
		private string _CustomRegExp = string.Empty;
		/// <summary>
		/// Each column gets its own DataTableDatePartDate instance unless one is assigned.
		/// </summary>
		private DatePartBase _DatePart = new DataTableDatePartDate();
        private ValadationType _ValidationType = ValadationType.vtNone;

        /// <summary>
        /// The constructors only forward to the matching DataColumn constructor; the extra fields
        /// keep their defaults.
        /// </summary>
        public DataColumnEx()
            : base() { }

        public DataColumnEx(string columnName)
			: base(columnName) {}

		public DataColumnEx(string columnName, Type dataType)
			: base(columnName, dataType) {}
        
        public DataColumnEx(string columnName, Type dataType, string expr)
			: base(columnName, dataType, expr) {}
        
        public DataColumnEx(string columnName, Type dataType, string expr, MappingType type)
			: base(columnName, dataType, expr, type) {}
		
		public string CustomRegExp
		{
			get {return _CustomRegExp;}
			set {_CustomRegExp = value;}
		}

		public DatePartBase DatePart
		{
			get {return _DatePart;}
			set {_DatePart = value;}
		}

		public double MaxValue
		{
			get {return _MaxValue;}
			set {_MaxValue = value;}
		}
		
		public double MinValue
		{
			get {return _MinValue;}
			set {_MinValue = value;}
		}
		
		public ValadationType ValidationType
		{
			get {return _ValidationType;}
			set { _ValidationType = value;}
		}
	}
}
