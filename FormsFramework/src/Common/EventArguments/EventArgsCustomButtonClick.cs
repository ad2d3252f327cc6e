using System;

namespace FormsFramework.Common.EventArguments
{
	/// <summary>
	/// Parameter of custom button clik event
	/// </summary>
	public class EventArgsCustomButtonClick : EventArgs
	{
		private object _CommandKey;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aCommandKey">command identifier</param>
		public EventArgsCustomButtonClick(object aCommandKey)
		{
			_CommandKey = aCommandKey;

		}

		/// <summary>
		/// Command key
		/// </summary>
		public object CommandKey
		{
			get{return _CommandKey;}
		}

		/// <summary>
		/// Command name
		/// </summary>
		public string CommandName
		{
			// A null key gives an empty name, so callers can compare CommandName without a null
			// check.
			get{return CommandKey!=null ? CommandKey.ToString() : string.Empty ;}
		}

	}
}
