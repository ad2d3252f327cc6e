using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Exception thrown when any business object is removed from collection.
	/// </summary>
	[Serializable]		
	public class ExceptionBusinessObjectNotExists: ExceptionBusinessBase
	{
		#region Constructors
		/// <summary>
		/// Only message constructors exist, so no inner exception can be attached.
		/// </summary>
		public ExceptionBusinessObjectNotExists(): base() {}
		public ExceptionBusinessObjectNotExists(string aMessage): base(aMessage) {}
		#endregion // Constructors
	}
}
