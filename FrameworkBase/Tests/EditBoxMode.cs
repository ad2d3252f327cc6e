namespace FrameworkBase.Utils.Test
{
	/// <summary>
	/// Enum that StringUtilsTest.EnumPrefixGet_Test names ("ebm" prefix).
	/// </summary>
	public enum EditBoxMode
	{
		/// <summary>
		/// StringUtilsTest expects the "ebm" prefix on every member.
		/// </summary>
		ebmNormal,
		ebmReadOnly
	}
}
