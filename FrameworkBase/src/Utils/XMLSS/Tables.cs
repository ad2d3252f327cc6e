#region Using Directives

using System;
using System.Collections;

#endregion

namespace FrameworkBase.Utils.XMLSS
{
	public class Tables : CollectionBase
	{
		#region Public Methods

		public Table Add(Table Value)
		{
			//-- Immediately add the value to the list.
			this.InnerList.Add(Value);

			//-- Always return the value.
			return Value;
		}

		/// <summary>
		/// If cTable is absent, IndexOf gives -1 and the indexer throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public Table Item(Table cTable)
		{
			//-- Find our item within the list and set the return value to it.
			int lIndex = this.InnerList.IndexOf(cTable);
			return (Table)this.InnerList[lIndex];
		}

		public Table Item(int Index)
		{
			//-- Set our return table to the item at the collection's index specified.
			return (Table)this.InnerList[Index];
		}

		public void Remove(Table cTable)
		{
			//-- Immediately remove the requested table from the list of tables.
			InnerList.Remove(cTable);
		}

		/// <summary>
		/// An out-of-range Index throws before the null check; a null entry is left in place.
		/// </summary>
		public void Remove(int Index)
		{
			//-- Take hold of the encapsulated table. If there is one,
			//-- remove it.
			Table cTable = (Table)this.InnerList[Index];

			if (cTable != null)
			{
				this.InnerList.Remove(cTable);
			}
		}

		#endregion Public Methods
	}
}
