/*
 * Enumerations for the XMLSS utilities: cell data types, border line styles, positions and
 * weights, named-range kinds and page orientation.
 */
namespace FrameworkBase.Utils.XMLSS
{
	public enum DataType
	{
		nlString,
		nlDateTime,
		nlBoolean,
		nlNumber,
		nlError
	}

	/// <summary>
	/// Overlaps DataType but with different members and order, so equal names do not share values.
	/// </summary>
	public enum nlDataType
	{
		nlBoolean,
		nlString,
		nlDate,
		nlInteger,
		nlCurrency
	}

	public enum nlBorderLineStyle
	{
		nlBordNone,
		nlBordContinuous,
		nlBordDot,
		nlBordDash,
		nlBordDashDot,
		nlBordDashDotDot,
		nlBordSlantDashDot,
		nlBordDouble
	}

	public enum nlBorderPosition
	{
		nlBordLeft,
		nlBordTop,
		nlBordRight,
		nlBordBottom,
		nlBordDiagonalLeft,
		nlBordDiagonalRight
	}

	public enum nlBorderWeight
	{
		nlHairline,
		nlThin,
		nlMedium,
		nlThick
	}

	public enum nlNamedRangeType
	{
		nlPrint_Titles
	}

	public enum nlPageOrientation
	{
		nlPotrait,
		nlLandscape
	}
}
