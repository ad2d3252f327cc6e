using System;
using FrameworkBase.Collections;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Database kind behind a data portal.
	/// </summary>
	public enum DataPortalDbType
	{
		Sql,
		OleDb
	}

	/// <summary>
	/// Boolean value that may also be unset.
	/// </summary>
	public enum ThreeState
	{
		/// <summary>
		/// As the first member, tsNone is the value of an unassigned field of this type.
		/// </summary>
		tsNone,
		tsFalse,
		tsTrue
	}

	/// <summary>
	/// String value that is stored zipped.
	/// </summary>
	[Serializable]
	public class ZipString
	{
		public string Value;
	}

	/// <summary>
	/// Collection of business objects keyed by their id.
	/// </summary>
	[Serializable]
	public class DataPortableBusinessCollection : KeyValueCollectionEx
	{
	}
}
