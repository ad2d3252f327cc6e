using System;

namespace FrameworkBase.Log.Attributes
{
	/// <summary>
	/// Names the log data portal (by its id) that a class writes to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class LogDataPortalAttribute : Attribute
	{
		private string _ID;

		/// <summary>
		/// One per class. LoggerBase itself carries the id "Default".
		/// </summary>
		public LogDataPortalAttribute(string aID)
		{
			_ID = aID;
		}

		public string ID { get { return _ID; } }
	}
}
