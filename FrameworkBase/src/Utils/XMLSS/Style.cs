/*
 * Describes one cell style for the XML spreadsheet. It covers identity (ID, Name, Parent),
 * borders, fill colour and pattern, alignment, font, protection and number format. Each setting is
 * a plain field behind a get/set property with no checks. Cells refer to a style through its ID,
 * as the "Header" style in SpreadSheet shows. Unset fields keep their defaults: null strings,
 * false, 0, and for each enum the member whose value is 0.
 */
using FrameworkBase.Utils.XMLSS;
namespace FrameworkBase.Utils.XMLSS
{
	public class Style
	{
		// Private variables
		private string sID;
		private string sName;
		private string sParent;
		/// <summary>
		/// Created in the constructor and exposed without a setter, so it is never null; callers
		/// change borders through the returned object.
		/// </summary>
		private Borders mBorders;
		private string mPColor;
		/// <summary>
		/// Defaults to nlHorAutomatic, the member with value 0.
		/// </summary>
		private nlHorizAlignment mAlignmentHorizontal;
		private int mAlignmentIndent;
		/// <summary>
		/// Defaults to 0, which in nlReadingOrder is nlRightToLeft, not nlLeftToRight.
		/// </summary>
		private nlReadingOrder mAlignMentReadOrder;
		private double mAlignMentRotate;
		private bool mAlignMentShrinkToFit;
		private bool mAlignMentWrapText;
		/// <summary>
		/// Defaults to nlVerautomatic, the member with value 0.
		/// </summary>
		private nlVertical mAlignMentVertical;
		private bool mFontBold;
		private int mFontCharSetx;
		private string mFontColor;
		/// <summary>
		/// Defaults to nlFFautomatic, the member with value 0.
		/// </summary>
		private nlFontFamily mFontFamilyx;
		private bool mFontItalic;
		private string mFontName;
		private bool mFontOutline;
		private bool mFontShadow;
		private double mFontSize;
		private bool mFontStrikethrough;
		/// <summary>
		/// Defaults to nlULNone, the member with value 0.
		/// </summary>
		private nlUnderline mFontUnderLine;
		/// <summary>
		/// Defaults to nlVANone, the member with value 0.
		/// </summary>
		private nlVerticalAlign mFontVerticalAlign;
		private bool mProtected;
		private bool mHideFormulax;
		private nlNumberFormat mNumberFormat;
		private string mNumberCustFormat;
		private nlInteriorPattern mPattern;
		private string mPatternColor;

		// Methods
		public Style()
		{
			mBorders = new Borders();
		}

		// Properties
		public string ID 
		{
			// This is the value a cell puts in its StyleID to use this style.
			get
			{
				return sID;
			}
			set
			{
				sID = value;
			}
		}

		public string Name 
		{
			get
			{
				return sName;
			}
			set
			{
				sName = value;
			}
		}

		public string Parent 
		{
			get
			{
				return sParent;
			}
			set
			{
				sParent = value;
			}
		}

		public Borders Borders 
		{
			get
			{
				return mBorders;
			}
		}

		/// <summary>
		/// Backed by mPColor and kept separate from Pattern_Color, which has its own field.
		/// </summary>
		public string Color 
		{
			get
			{
				return mPColor;
			}
			set
			{
				mPColor = value;
			}
		}

		public nlHorizAlignment Alignment_Horizontal 
		{
			get
			{
				return mAlignmentHorizontal;
			}
			set
			{
				mAlignmentHorizontal = value;
			}
		}

		public int Alignment_Indent 
		{
			get
			{
				return mAlignmentIndent;
			}
			set
			{
				mAlignmentIndent = value;
			}
		}

		public nlReadingOrder Alignment_ReadOrder 
		{
			get
			{
				return mAlignMentReadOrder;
			}
			set
			{
				mAlignMentReadOrder = value;
			}
		}

		public double Alignment_Rotate 
		{
			get
			{
				return mAlignMentRotate;
			}
			set
			{
				mAlignMentRotate = value;
			}
		}

		public bool Alignment_ShrinkToFit 
		{
			get
			{
				return mAlignMentShrinkToFit;
			}
			set
			{
				mAlignMentShrinkToFit = value;
			}
		}

		public bool Alignment_WrapText 
		{
			get
			{
				return mAlignMentWrapText;
			}
			set
			{
				mAlignMentWrapText = value;
			}
		}

		public nlVertical Alignment_Vertical 
		{
			get
			{
				return mAlignMentVertical;
			}
			set
			{
				mAlignMentVertical = value;
			}
		}

		public bool Font_Bold 
		{
			get
			{
				return mFontBold;
			}
			set
			{
				mFontBold = value;
			}
		}

		/// <summary>
		/// A plain int with no range check; it is 0 until set.
		/// </summary>
		public int Font_CharSetx 
		{
			get
			{
				return mFontCharSetx;
			}
			set
			{
				mFontCharSetx = value;
			}
		}

		public string Font_Color 
		{
			get
			{
				return mFontColor;
			}
			set
			{
				mFontColor = value;
			}
		}

		public nlFontFamily Font_Familyx 
		{
			get
			{
				return mFontFamilyx;
			}
			set
			{
				mFontFamilyx = value;
			}
		}

		public bool Font_Italic 
		{
			get
			{
				return mFontItalic;
			}
			set
			{
				mFontItalic = value;
			}
		}

		public string Font_Name 
		{
			get
			{
				return mFontName;
			}
			set
			{
				mFontName = value;
			}
		}

		public bool Font_Outline 
		{
			get
			{
				return mFontOutline;
			}
			set
			{
				mFontOutline = value;
			}
		}

		public bool Font_Shadow 
		{
			get
			{
				return mFontShadow;
			}
			set
			{
				mFontShadow = value;
			}
		}

		/// <summary>
		/// A double with no range check; it is 0.0 until set, and nothing here substitutes a
		/// default size.
		/// </summary>
		public double Font_Size 
		{
			get
			{
				return mFontSize;
			}
			set
			{
				mFontSize = value;
			}
		}

		public bool Font_Strikethrough 
		{
			get
			{
				return mFontStrikethrough;
			}
			set
			{
				mFontStrikethrough = value;
			}
		}

		public nlUnderline Font_UnderLine 
		{
			get
			{
				return mFontUnderLine;
			}
			set
			{
				mFontUnderLine = value;
			}
		}

		public nlVerticalAlign Font_VerticalAlign 
		{
			get
			{
				return mFontVerticalAlign;
			}
			set
			{
				mFontVerticalAlign = value;
			}
		}

		public bool Protection_Protected 
		{
			get
			{
				return mProtected;
			}
			set
			{
				mProtected = value;
			}
		}

		public bool Protection_HideFormula 
		{
			get
			{
				return mHideFormulax;
			}
			set
			{
				mHideFormulax = value;
			}
		}

		public nlNumberFormat Number_Format 
		{
			get
			{
				return mNumberFormat;
			}
			set
			{
				mNumberFormat = value;
			}
		}

		/// <summary>
		/// A free string stored separately from Number_Format; nothing in this class links the two
		/// or checks them against each other.
		/// </summary>
		public string Number_Cust_Format 
		{
			get
			{
				return mNumberCustFormat;
			}
			set
			{
				mNumberCustFormat = value;
			}
		}

		public nlInteriorPattern Pattern 
		{
			get
			{
				return mPattern;
			}
			set
			{
				mPattern = value;
			}
		}

		public string Pattern_Color 
		{
			get
			{
				return mPatternColor;
			}
			set
			{
				mPatternColor = value;
			}
		}

		// Enums
		public enum nlFontFamily
		{
			nlFFautomatic = 0,
			nlFFDecorative = 1,
			nlFFModern = 2,
			nlFFRoman = 3,
			nlFFScript = 4,
			nlFFSwiss = 5
		}
		/// <summary>
		/// Values are set explicitly and do not follow declaration order. Members can be reordered
		/// without changing their numbers, but a new member needs an unused number.
		/// </summary>
		public enum nlHorizAlignment
		{
			nlHorAutomatic = 0,
			nlHorCenter = 3,
			nlHorCenterAcrossSelection = 6,
			nlHorDistributed = 7,
			nlHorFill = 4,
			nlHorJustify = 5,
			nlHorJustifyDistributed = 8,
			nlHorLeft = 1,
			nlHorRight = 2
		}
		public enum nlInteriorPattern
		{
			nlIPDiagCross = 11,
			nlIPDiagStripe = 10,
			nlIPGray0625 = 6,
			nlIPGray125 = 5,
			nlIPGray25 = 4,
			nlIPGray50 = 3,
			nlIPGray75 = 2,
			nlIPHorzStripe = 7,
			/// <summary>
			/// nlIPNone is 0, so a new Style has no interior pattern until Pattern is set.
			/// </summary>
			nlIPNone = 0,
			nlIPReverseDiagStripe = 9,
			nlIPSolid = 1,
			nlIPThickDiagCross = 12,
			nlIPThinDiagCross = 18,
			nlIPThinDiagStripe = 16,
			nlIPThinHorzCross = 17,
			nlIPThinHorzStripe = 13,
			nlIPThinReverseDiagStripe = 15,
			nlIPThinVertStripe = 14,
			nlIPVertStripe = 8
		}
		public enum nlNumberFormat
		{
			nlNFCurrency = 9,
			nlNFEuroCurrency = 10,
			nlNFFixed = 11,
			/// <summary>
			/// nlNFGeneral is 0 and is therefore the default Number_Format of a new Style.
			/// </summary>
			nlNFGeneral = 0,
			nlNFGeneralDate = 2,
			nlNFGeneralNumber = 1,
			nlNFLongDate = 3,
			nlNFLongTime = 6,
			nlNFMediumDate = 4,
			nlNFMediumTime = 7,
			nlNFOnOff = 17,
			nlNFPercent = 13,
			nlNFScientific = 14,
			nlNFShortDate = 5,
			nlNFShortTime = 8,
			nlNFStandard = 12,
			nlNFTrueFalse = 16,
			nlNFYesNo = 15
		}
		public enum nlVerticalAlign
		{
			nlVANone = 0,
			nlVASubscript = 1,
			nlVASuperscript = 2
		}
		public enum nlUnderline
		{
			nlULDouble = 2,
			nlULDoubleAccounting = 4,
			nlULNone = 0,
			nlULSingle = 1,
			nlULSingleAccounting = 3
		}
		public enum nlReadingOrder
		{
			nlContext = 2,
			nlLeftToRight = 1,
			/// <summary>
			/// This is the zero value, so it is what Alignment_ReadOrder holds on a new Style.
			/// </summary>
			nlRightToLeft = 0
		}
		public enum nlVertical
		{
			nlVerautomatic = 0,
			nlVerBottom = 2,
			nlVerCenter = 3,
			nlVerDistributed = 5,
			nlVerJustify = 4,
			nlVerJustifyDistributed = 6,
			nlVerTop = 1,
			/// <summary>
			/// This member has the same name as its enum, so outside the enum it is written
			/// Style.nlVertical.nlVertical.
			/// </summary>
			nlVertical = 7
		}
	}
}
