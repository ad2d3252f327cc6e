/*
 * Typed list of Border objects over CollectionBase; Add returns the instance it stored, and items
 * are found by index or instance.
 */
using System;
using System.Collections ;

namespace FrameworkBase.Utils.XMLSS
{
	public class Borders : CollectionBase
	{
		public Border Add (Border Value)
		{
			InnerList.Add ( Value);
			return Value;
		}
		public Border Item ( Border cBorder )
		{
			// If cBorder is not in the list, IndexOf gives -1 and the indexer throws
			// ArgumentOutOfRangeException.
			int Index = InnerList.IndexOf (cBorder);
			return (Border)InnerList[Index] ;
		}
		public Border Item ( int Index)
		{
			return (Border)InnerList[Index] ;
		}
		public void Remove ( Border cBorder ) 
		{
		   InnerList.Remove ( cBorder);
		}
		public void Remove ( int Index)
		{
			Border cBorder = (Border)InnerList[Index] ;
			if (cBorder != null) 
			{
				InnerList.Remove ( cBorder);
			}
		}
	}
}
