using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Page not found
	/// </summary>
	[Serializable]
	public class ExceptionPageNotFound : ExceptionFramework
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aMessage">message</param>
		public ExceptionPageNotFound(string aMessage) : base(aMessage)
		{
		}
	}
}
