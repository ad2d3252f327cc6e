namespace FrameworkBase.Utils.RTF
{
	/// <summary>
	/// None is last here, so default(RtfNodeType) is Root, not None.
	/// </summary>
	public enum RtfNodeType
	{
		Root,
		Keyword,
		Control,
		Text,
		Group,
		None
	}


	///<summary>
	/// Represents the type of an RTF token
	///</summary>
	public enum RtfTokenType
	{		
		None,
		Keyword, 
		Control, 
		Text, 
		Eof,
		GroupStart,
		GroupEnd
	}
}
