namespace FrameworkBase.Utils.Highlight
{
	/// <summary>
	/// Represents a scanner that matches a token, creates Occurrence instances
	/// and invokes and execute dependent parsers.
	/// 
	/// </summary>
	public interface IScanner
	{
		/// <summary>
		/// Takes the tokenizer and the OccurrenceCollection that the new scanner's Occurrence
		/// instances go into.
		/// </summary>
		IScanner Create(TokenizerBase tokenizer, OccurrenceCollection scannerResult);
		void LoadState(object o);
		void Reset();
		object SaveState(object container);
		void Scan(string token);
		IScanner Child
		{
			get; set;
		}
		ScannerCollection Dependencies
		{
			get;
		}
		bool Enabled
		{
			get; set;
		}
		string ID
		{
			get;
		}
	}
}
