/*
 * Wraps a caller-supplied object in a DataSourceBase chosen by its runtime type. Business
 * collections get a DataSourceBusinessCollection, and a DataTable or DataView gets a
 * DataSourceDataTable.
 */
using System.Data;

using FrameworkBase.Exceptions;
using FrameworkBase.Data;

namespace FrameworkBase.Business.DataSource
{
	public sealed class DataSourceFactory
	{
		private DataSourceFactory () {}

		/// <summary>
		/// Checks run in order: null is rejected, then the collection test, then DataTable or
		/// DataView; anything else throws a developer-kind exception. IsSubclassOf matches only
		/// derived types, never the base type itself.
		/// </summary>
		public static DataSourceBase DataSourceCreate(object aDataSource)
		{
			if (aDataSource == null)
				throw new ExceptionFrameworkArgument("Argument aDataSource can not be null value", ExceptionKind.ekDeveloper);

			// DataPortableBusinessCollection
			if (aDataSource.GetType().IsSubclassOf(FrameworkBaseDefs.TYPE_BUSINESS_COLLECTION))
				return new DataSourceBusinessCollection((DataPortableBusinessCollection) aDataSource);
			
			// DataTable DataView
			else if (aDataSource is DataTable || aDataSource is DataView)
				return new DataSourceDataTable(aDataSource);

			else // Other types
				throw new ExceptionFrameworkArgument("Not supported DataSource type.", ExceptionKind.ekDeveloper);
		}
	}
}
