namespace FrameworkBase.Utils.Highlight
{
	
	/// <summary>
	/// IParser processes the scan result and produces a formatted output.
	/// </summary>
	public interface IParser
	{
		/// <summary>
		/// Takes the original source with the scanner's occurrences and returns the formatted text.
		/// </summary>
		string Parse(string source, OccurrenceCollection scannerResult);
	}
}
