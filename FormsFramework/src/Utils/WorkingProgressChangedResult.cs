namespace FormsFramework.Utils
{
	/// <summary>
	/// What the WorkingForm shows for a progress change of a background task.
	/// </summary>
	public class WorkingProgressChangedResult
	{
		#region Fields

		private readonly bool _ForceRefresh;
		private readonly string _Label;
		private readonly int _ProgressPercentage;

		#endregion

		#region Constructor

		/// <summary>
		/// Immutable. The progress handler given to AdvancedForm.ThreadExecute returns one per
		/// progress change, and its values are applied inside WorkingForm.Invoke.
		/// </summary>
		public WorkingProgressChangedResult(int aProgressPercentage, string aLabel, bool aForceRefresh)
		{
			_ProgressPercentage = aProgressPercentage;
			_Label = aLabel;
			_ForceRefresh = aForceRefresh;
		}

		#endregion

		#region Properties

		/// <summary>
		/// True when pending window messages are processed before the progress is shown.
		/// </summary>
		public bool ForceRefresh
		{
			get { return _ForceRefresh; }
		}

		public string Label
		{
			get { return _Label; }
		}

		public int ProgressPercentage
		{
			get { return _ProgressPercentage; }
		}

		#endregion
	}
}
