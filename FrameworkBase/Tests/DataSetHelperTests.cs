/*
 * Tests that DataSetHelper.DistinctSelect returns a table with one row per distinct value of the
 * named column. The table keeps the column's data type and sorts the values.
 */
using System;
using System.Data;
using System.Linq;
using FrameworkBase.Utils.ADO_NET;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class DataSetHelperTests
	{
		[Test]
		public void DistinctSelect_SortsAndKeepsEachValueOnce_NullsIncluded()
		{
			DataTable table = new DataTable();
			table.Columns.Add("City", typeof(string));
			table.Columns.Add("Zip", typeof(int));
			foreach (object city in new object[] { "Prague", "Brno", DBNull.Value, "Prague", "Ostrava", DBNull.Value, "Brno" })
				table.Rows.Add(city, 1);
			DataTable distinct = DataSetHelper.DistinctSelect(table, "City");
			Assert.AreEqual(typeof(string), distinct.Columns["City"].DataType);
			// Seven rows holding three cities and two DBNull values give four rows: DBNull first,
			// then Brno, Ostrava and Prague.
			Assert.AreEqual(new object[] { DBNull.Value, "Brno", "Ostrava", "Prague" }, distinct.Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
		}
	}
}
