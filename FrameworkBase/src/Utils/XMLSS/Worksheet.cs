using System;
using System.Collections;

namespace FrameworkBase.Utils.XMLSS
{
	/// <summary>
	/// Represents a Worksheet in Microsoft Excel
	/// </summary>
	public class Worksheet
	{
		/// <summary>
		/// Defaults: nlPotrait orientation, top and bottom margins 1, left and right margins 0.75,
		/// header and footer margins 0.5, zoom 65, and resolution 600 both ways. Name is left null,
		/// so callers set it before writing.
		/// </summary>
		public Worksheet() 
		{
			mTables = new Tables();
			mPageOrientation = nlPageOrientation.nlPotrait;
			this.bCenterHorizontal  = false;
			this.bCenterVertical  = false;
			this.dPageMargin_Top  = (double)1;
			this.dPageMargin_Bottom = (double) 1;
			this.dPageMargin_Left = 0.75;
			this.dPageMargin_Right = 0.75;
			// Header and footer text start empty, not null.
			this.sHeader_Text = "";
			this.sFooter_Text = "";
			this.dHeader_Margin = 0.5;
			this.dFooter_Margin = 0.5;
	
			this.dPage_Zoom = (double)65;
			this.dPage_Horizontal_Resolution = (double)600;
			this.dPage_Vertical_Resolution = (double)600;
			this.mNamedRanges = new NamedRanges();
			// Both counts start at zero, with nothing frozen.
			freezeHorizontal = 0;
			freezeVertical = 0;
		}

		/// <summary>
		/// Returns the Footer Margin for the WorkSheet
		/// </summary>
		public double Footer_Margin
		{
			get{return this.dFooter_Margin;}
			set{this.dFooter_Margin = value;}
		}
		/// <summary>
		/// Returns the Footer Text for the WorkSheet
		/// </summary>
		public string Footer_Text
		{
			get{return this.sFooter_Text;}
			set{this.sFooter_Text = value;}
		}
		/// <summary>
		/// Returns the Header Margin for the WorkSheet
		/// </summary>
		public double Header_Margin
		{
			get{return this.dHeader_Margin;}
			set{this.dHeader_Margin = value;}
		}
		/// <summary>
		/// Returns the Header Text for the WorkSet
		/// </summary>
		public string Header_Text
		{
			get{return this.sHeader_Text;}
			set{this.sHeader_Text = value;}
		}
		/// <summary>
		/// Returns or sets the name of the WorkSheet
		/// </summary>
		public string Name
		{
			get{return this.sName;}
			set{this.sName = value;}
		}


		/// <summary>
		/// Returns the NamedRange Object of the Worksheet
		/// </summary>
		public NamedRanges NamedRanges
		{
			// There is no setter. Add to the collection created in the constructor.
			get{return this.mNamedRanges;}
		}
		/// <summary>
		/// Returns or sets the Page_CenterHorizontal value for the Worksheet
		/// </summary>
		public bool Page_CenterHorizontal
		{
			get{return this.bCenterHorizontal;}
			set{this.bCenterHorizontal = value;}
		}
		/// <summary>
		/// Returns or sets the  Page_CenterVertical value for the Worksheet
		/// </summary>
		public bool Page_CenterVertical
		{
			get{return this.bCenterVertical;}
			set{this.bCenterVertical = value;}
		}
		/// <summary>
		/// Returns or sets the Page_Horizontal_Resolution value for the Worksheet
		/// </summary>
		public double Page_Horizontal_Resolution
		{
			get{return this.dPage_Horizontal_Resolution;}
			set{this.dPage_Horizontal_Resolution = value;}
		}
		/// <summary>
		/// Returns or sets the Page Orientation value for the Worksheet
		/// </summary>
		public nlPageOrientation Page_Orientation
		{
			get{return this.mPageOrientation;}
			set{this.mPageOrientation = value;}
		}
		/// <summary>
		/// Returns or sets the Page_Vertical_Resolution value for the Worksheet
		/// </summary>
		public double Page_Vertical_Resolution
		{
			get{return this.dPage_Vertical_Resolution;}
			set{this.dPage_Vertical_Resolution = value;}
		}
		/// <summary>
		/// Returns or sets the Page_Zoom value for the Worksheet
		/// </summary>
		public double Page_Zoom
		{
			get{return this.dPage_Zoom;}
			set{this.dPage_Zoom = value;}
		}
		/// <summary>
		/// Returns or sets the PageMargin_Bottom value for the Worksheet
		/// </summary>
		public double PageMargin_Bottom
		{
			get{return this.dPageMargin_Bottom;}
			set{this.dPageMargin_Bottom = value;}
		}
		/// <summary>
		/// Returns or sets the PageMargin_Left value for the Worksheet
		/// </summary>
		public double PageMargin_Left
		{
			get{return this.dPageMargin_Left;}
			set{this.dPageMargin_Left = value;}
		}
		/// <summary>
		/// Returns or sets the PageMargin_Right value for the Worksheet
		/// </summary>
		public double PageMargin_Right
		{
			get{return this.dPageMargin_Right;}
			set{this.dPageMargin_Right = value;}
		}
		/// <summary>
		/// Returns or sets the PageMargin_Top value for the Worksheet
		/// </summary>
		public double PageMargin_Top
		{
			get{return this.dPageMargin_Top;}
			set{this.dPageMargin_Top = value;}
		}
		/// <summary>
		/// Returns or sets the RightToLeft boolean value for the Worksheet
		/// </summary>
		public bool RightToLeft
		{
			get{return this.bRightToLeft;}
			set{this.bRightToLeft = value;}
		}
		/// <summary>
		/// Returns the Tables object for the Worksheet
		/// </summary>
		public Tables Tables
		{
			// There is no setter. Tables are added to the collection the constructor creates.
			get{return this.mTables;}
		}
		/// <summary>
		/// Returns or sets the Protected value for the Worksheet
		/// </summary>
		public bool Worksheet_Protected
		{
			get{return this.bProtected;}
			set{this.bProtected = value;}
		}
		/// <summary>
		/// Gets or sets the FreezeHorizontal number
		/// </summary>
		public int FreezeHorizontal
		{
			get{return this.freezeHorizontal;}
			set{this.freezeHorizontal = value;}
		}
		
		/// <summary>
		/// Gets or sets the FreezeVertical number
		/// </summary>
		public int FreezeVertical
		{
			get{return this.freezeVertical;}
			set{this.freezeVertical = value;}
		}

		#region private variables
		bool bCenterHorizontal;
		bool bCenterVertical;
		bool bProtected;
		bool bRightToLeft;
		double dFooter_Margin;
		double dHeader_Margin;
		double dPage_Horizontal_Resolution;
		double dPage_Vertical_Resolution;
		double dPage_Zoom;
		double dPageMargin_Bottom ;
		double dPageMargin_Left ;
		double dPageMargin_Right ;
		double dPageMargin_Top;
		NamedRanges mNamedRanges;
		nlPageOrientation mPageOrientation;
		Tables mTables;
		string sFooter_Text;
		string sHeader_Text;
		string sName;
		int freezeHorizontal;
		int freezeVertical;
		#endregion		
	}
	/// <summary>
	/// Collection of NamedRange objects
	/// </summary>
	public class NamedRanges: System.Collections.CollectionBase 
	{
		/// <summary>
		///  Method to add a new NamedRange to the collection
		/// </summary>
		public NamedRange Add(NamedRange Value)
		{
			InnerList.Add(Value);
			return Value;
		}
		/// <summary>
		/// Method to return an object from the collection
		/// </summary>
		public NamedRange Item(NamedRange cNamedRange)
		{
			// A NamedRange not in the list gives -1 here, so the indexer throws
			// ArgumentOutOfRangeException.
			int index = InnerList.IndexOf(cNamedRange);
			return (NamedRange)InnerList[index];
		}
		/// <summary>
		/// Method to return an object from the collection
		/// </summary>
		public NamedRange Item(int Index)
		{
			return(NamedRange)InnerList[Index];
		}
		/// <summary>
		/// Method to remove an object from the collection
		/// </summary>
		public void Remove(NamedRange cNamedRange)
		{ 
			InnerList.Remove(cNamedRange);
		}
		/// <summary>
		/// Method to remove an object from the collection
		/// </summary>
		public void Remove(int Index)
		{
			// An out-of-range Index throws before any change. The item is then removed by
			// equality, not by position.
			NamedRange obg = (NamedRange)InnerList[Index];
			if(obg != null)
			{
				InnerList.Remove(obg);
			}
		}
	}
	/// <summary>
	/// NamedRange object
	/// </summary>
	public class NamedRange
	{
		public NamedRange()
		{
			// Row and column strings start empty, not null.
			this.sRowstring = "";
			this.sColString = "";
		}
		/// <summary>
		/// Returns or sets the ColsToSelect value for the NamedRange.
		/// </summary>
		public string ColsToSelect
		{
			get{return this.sColString;}
			set{this.sColString = value;}
		}
		/// <summary>
		/// Returns or sets the RowToSelect value for the NamedRange.
		/// </summary>
		public string RowsToSelect
		{
			get{return this.sRowstring;}
			set{this.sRowstring = value;}
		}
		/// <summary>
		/// Returns or sets the Type for the NamedRange.
		/// </summary>
		public nlNamedRangeType Type
		{
			get{return this.mNamedRangeType;}
			set{this.mNamedRangeType = value;}
		}
		#region private variables
		nlNamedRangeType mNamedRangeType;
		string sColString;
		string sRowstring;
		#endregion		
	}
}
