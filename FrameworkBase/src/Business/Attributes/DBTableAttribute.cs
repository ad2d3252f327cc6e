using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Database table attribute. Maps a class to a table and its identity field.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class, AllowMultiple=false)]
	public class DBTableAttribute : Attribute
	{
		private string 	_TableName ;
		private string	_IDFieldName;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aTableName">Table name</param>
		/// <param name="aIDFieldName">Indentity field name</param>
		public DBTableAttribute(string aTableName, string aIDFieldName)
		{
			// Both names are stored as given; nothing here checks them for null or empty, and a
			// class can carry only one mapping.
			_TableName = aTableName;
			_IDFieldName = aIDFieldName;
		}

		/// <summary>
		/// Table name
		/// </summary>
		public string TableName { get { return _TableName;}}

		/// <summary>
		/// Identity field name
		/// </summary>
		public string IDFieldName { get { return _IDFieldName;}}
	}
}
