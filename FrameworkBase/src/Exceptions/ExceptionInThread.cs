using System;


namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Generic exception which is thrown when exception is occured in background thread.
	/// </summary>
	public class ExceptionInThread : ExceptionFramework
	{
		#region Constructors
		/// <summary>
		/// The background thread's exception goes to the base with a fixed message.
		/// </summary>
		public ExceptionInThread(Exception aThreadException)
			: base("Exception occured in background thread", aThreadException)
		{
		}
		#endregion // Constructors
	}
}
