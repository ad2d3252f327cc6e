using FrameworkBase.Collections;

namespace FrameworkBase.Business.DataSource
{
	/// <summary>
	/// Data source item
	/// </summary>
	public class DataSourceItem
	{
		private DataSourceBase	_dataSource;
		/// <summary>
		/// Every operation re-derives Key from this object through the data source, so it must stay
		/// an object the data source can key.
		/// </summary>
		private object			_InnerItem;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aDataSource">Data source reference</param>
		/// <param name="aDataSourceInnerItem">Inner data source item</param>
		public DataSourceItem(DataSourceBase aDataSource, object aDataSourceInnerItem)
		{
			_dataSource = aDataSource;
			_InnerItem = aDataSourceInnerItem;
		}

		/// <summary>
		/// Delete object associated to this item
		/// </summary>
		public void Delete()
		{
			// Delete, Fetch, Load and the error queries all act through the data source by Key,
			// not on the inner object directly.
			_dataSource.Delete(Key);
		}

		/// <summary>
		/// Get the errors raised in previous save/delete process
		/// </summary>
		/// <returns>Error messages</returns>
		public NameValueCollectionEx ErrorMessagesGet()
		{
			return _dataSource.ErrorMessagesGet( Key );
		}

		/// <summary>
		/// Refresh the data with the actual object state
		/// </summary>
		public void Fetch()
		{
			_dataSource.Fetch(Key);
		}

		/// <summary>
		/// Load inner item with the data in a form
		/// </summary>
		/// <param name="aDisplayData">Display data from the form</param>
		/// <param name="aMessages">Message to inform the user if any error is founded</param>
		/// <returns>True if data in form was succesfully loaded in inner item</returns>
		public bool Load( NameValueCollectionEx aDisplayData, NameValueCollectionEx aMessages )
		{
			return _dataSource.Load( Key, aDisplayData, aMessages );
		}

    /// <summary>
    /// Save 
    /// </summary>
    public void Save()
    {
      // Save returns the object the data source now holds; storing it keeps Key and later calls
      // pointing at the saved state.
      _InnerItem = _dataSource.Save( Key );
    }

		/// <summary>
		/// Get a value from a field
		/// </summary>
		/// <param name="aName">Field name</param>
		/// <returns>Value in item retrieved by field name</returns>
		public object ValueGet(string aName)
		{
			// For a business collection the value comes from the object the data source currently
			// holds under this key, not from the stored reference.
			if (_dataSource is DataSourceBusinessCollection)
				//If the data source is a list, the inner should be the item in this position
				return _dataSource.ItemValueGet(InnerItem, aName);
			else
			  return _dataSource.ItemValueGet(_InnerItem, aName);
		}

		/// <summary>
		/// Get field description class
		/// </summary>
		public DataSourceFieldDescriptions FieldDescriptions { get { return _dataSource.FieldDescriptions; } }
		/// <summary>
		/// True if the process return some error
		/// </summary>
		public bool HasErrors { get { return _dataSource.ErrorsHasGet(Key); } }

		/// <summary>
		/// Get the inner item
		/// </summary>
		public object InnerItem { get { return _dataSource[_dataSource.ItemKeyGet(_InnerItem)]; } }

		/// <summary>
		/// Get the item Key
		/// </summary>
		public int Key { get { return _dataSource.ItemKeyGet(_InnerItem); } }
	}
}
