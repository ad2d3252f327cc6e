namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Kind of an exception: who is expected to deal with it.
	/// </summary>
	public enum ExceptionKind
	{
		/// <summary>
		/// Default kind that ExceptionFramework assigns when no kind is given.
		/// </summary>
		ekDeveloper,
		ekSystem,
		ekUser,
		InitError,
		Detail
	}
}
