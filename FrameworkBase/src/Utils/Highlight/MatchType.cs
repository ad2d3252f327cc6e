namespace FrameworkBase.Utils.Highlight
{

	/// <summary>
	/// Represents the type of a match.
	/// </summary>
	public enum MatchType
	{
		/// <summary>
		/// Each value is a distinct power of two so they can be OR-ed; no member is zero.
		/// </summary>
		StartTag = 1,
		EndTag = 2,
		StandaloneTag = 4,
		Comments = 8,
		StartIdentifier = 16,
		EndIdentifier = 32,
	}
}
