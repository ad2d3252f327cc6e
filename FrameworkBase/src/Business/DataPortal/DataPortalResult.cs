/*
 * Holds a query result as a table for transport: an array of column names and an array of rows,
 * where each row is an object array whose slots line up with the column names. Rows are loaded
 * through one of the two DataSet overloads and read back as name/value collections by RowGet or
 * RowsGet. DBParameters carries a parameter collection alongside the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FrameworkBase.Collections;
using FrameworkBase.Data;

namespace FrameworkBase.Business.DataPortal {

	[Serializable()]
	public class DataPortalResult : XmlSerializableBase {
		private Int32 _columnsCount;
		private string[] _ColumnNames;
		private Object[] _Rows;

		public DataPortalResult() : this(0, 0) 
		{
		}

		/// <summary>
		/// Column names start out null. Callers fill them through the array returned by
		/// ColumnNames, because that property hands back the field itself.
		/// </summary>
		public DataPortalResult(int aRowsCount, int aColumnsCount) {
			_columnsCount = aColumnsCount;
			_ColumnNames = new String[_columnsCount];
			_Rows = new Object[aRowsCount];
		}

		public void DataSet(ArrayList aData) {
			_Rows = new Object[aData.Count];
			for(int i=0; i<aData.Count;i++) _Rows[i] = aData[i];
		}

		/// <summary>
		/// For each source row this reads the value under every current column name, so ColumnNames
		/// must be filled before this call.
		/// </summary>
		public void DataSet(List<NameValueCollectionEx> aData) {
			_Rows = new Object[aData.Count];
			for (int j = 0; j < aData.Count; j++) {
				object[] rowData = new Object[_ColumnNames.Length];
				for (int i = 0; i < _ColumnNames.Length; i++) rowData[i] = aData[j][_ColumnNames[i]];
				_Rows[j] = rowData;
			}
		}

		/// <summary>
		/// Casts the stored row to an object array and pairs its first _columnsCount slots with the
		/// column names, in order.
		/// </summary>
		public NameValueCollectionEx RowGet(Int32 aIndex) {
			NameValueCollectionEx result = new NameValueCollectionEx(_columnsCount);
			for (int i = 0; i < _columnsCount; i++)
				result.Add(ColumnNames[i], ((Object[])Rows[aIndex])[i]);
			return result;
		}

		public List<NameValueCollectionEx> RowsGet() {
			List<NameValueCollectionEx> result = new List<NameValueCollectionEx>();
			for (int i = 0; i < _Rows.Length; i++) result.Add(RowGet(i));
			return result;
		}

		private DBParameterCollection _DBParameters = new DBParameterCollection();

		public String[] ColumnNames {
			get {
				return _ColumnNames; 
			}
		}

		public DBParameterCollection DBParameters {
			get {
				return _DBParameters;
			}
		}

		public Object[] Rows {
			get {
				return _Rows;
			}
		}
	}

}
