using FrameworkBase.Collections;
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
	/// <summary>
	/// Addition to '<see cref="EventArgsBOBase"/>' used for commit databinding event. In this case 'CommandName' is name of command
	/// and 'ChangedData' contains collection of changed data in business object from moment when user inicialized action.
	/// </summary>
	public class EventArgsBOButtonClick : EventArgsBOBase
	{

		private string _CommandName;
		/// <summary>
		/// Unlike the other collections, DisplayData is not created here. It holds whatever the
		/// caller passed, null included.
		/// </summary>
		private NameValueCollectionEx _DisplayData;
		/// <summary>
		/// ChangedData and DependetData start empty and have no setters. Handlers fill these
		/// instances rather than replacing them.
		/// </summary>
		private NameValueCollectionEx _ChangedData = new NameValueCollectionEx();
		private NameValueCollectionEx _DependetData = new NameValueCollectionEx();
		/// <summary>
		/// Defaults to false. A handler sets it to true when validation errors should be displayed.
		/// </summary>
		private bool _ShowErrors = false;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aBusinessObject">buesiness object implemented iterface '<see cref="IBusinessObject"/>'</param>
		/// <param name="aCommandName">name of command</param>
		/// <param name="aDisplayData">data user sees on screen</param>
		public EventArgsBOButtonClick(IBusinessObject aBusinessObject, string aCommandName, NameValueCollectionEx aDisplayData)
			:base(aBusinessObject)
		{
			_CommandName = aCommandName;
			_DisplayData = aDisplayData;

		}

		/// <summary>
		/// Last changed data in business object
		/// </summary>
		public NameValueCollectionEx ChangedData
		{
			get{return _ChangedData;}
		}

		/// <summary>
		/// Name of command
		/// </summary>
		public string CommandName
		{
			get{return _CommandName;}
		}

		/// <summary>
		/// Dependet parameters
		/// </summary>
		public NameValueCollectionEx DependetData
		{
			get{return _DependetData;}
		}

		/// <summary>
		/// Data user sees on screen
		/// </summary>
		public NameValueCollectionEx DisplayData
		{
			get{return _DisplayData;}
		}

		/// <summary>
		/// We want to display errors from validation?
		/// </summary>
		public bool ShowErrors
		{
			get{return _ShowErrors;}
			set{_ShowErrors = value;}
		}
	}
}
