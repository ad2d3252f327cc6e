using System.Collections;

namespace FrameworkBase.Business.DataSource
{
	/// <summary>
	/// DataSource field description
	/// </summary>
	public class DataSourceFieldDescriptions
	{
		private DataSourceBase					_dataSource;
		private Hashtable			_cachedFieldDescriptions = new Hashtable();

		/// <summary>
		/// Get the field description
		/// </summary>
		/// <param name="aFieldName">Field Name</param>
		/// <returns>Field description</returns>
		public DataSourceFieldDescription FieldDescriptionGet(string aFieldName)
		{
			// Descriptions are built on first request and cached per name, so later lookups of the
			// same field return the same instance. A null name throws, as Hashtable keys cannot be
			// null.
			if (!_cachedFieldDescriptions.ContainsKey(aFieldName))
				_cachedFieldDescriptions.Add(aFieldName, new DataSourceFieldDescription(_dataSource, aFieldName));

			return ((DataSourceFieldDescription)_cachedFieldDescriptions[aFieldName]);
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="adataSource">Data source</param>
		internal DataSourceFieldDescriptions(DataSourceBase adataSource)
		{
			this._dataSource = adataSource;
		}


		/// <summary>
		/// Get the field description
		/// </summary>
		/// <param name="aFieldName">Field name</param>
		/// <returns>Field Description</returns>
		public DataSourceFieldDescription this[string aFieldName]
		{
			get
			{
				return FieldDescriptionGet(aFieldName);
			}
		}
	}
}
