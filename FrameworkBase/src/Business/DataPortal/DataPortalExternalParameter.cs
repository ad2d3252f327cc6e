using System;
using System.Xml.Serialization;
using FrameworkBase.Data;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// External parameter for a data portal
	/// </summary>
	[Serializable]
	public class DataPortalExternalParameter : XmlSerializableBase
	{
		/// <summary>
		/// Both members are untyped objects; the parameterless and single-argument constructors
		/// leave Action null, so readers must handle a missing Action.
		/// </summary>
		private object _Action;
		private object _Parameter;

		/// <summary>
		/// Default constructor
		/// </summary>
		public DataPortalExternalParameter()
		{
		}


		/// <summary>
		/// Constructor with parameter
		/// </summary>
		public DataPortalExternalParameter(object aParameter)
		{
			_Parameter = aParameter;
		}

		/// <summary>
		/// Constructor with action and parameter
		/// </summary>
		public DataPortalExternalParameter(object aAction, object aParameter)
		{
			_Action = aAction;
			_Parameter = aParameter;
		}

		/// <summary>
		/// Action
		/// </summary>
		public object Action
		{
			get { return _Action; }
			set { _Action = value; }
		}

		/// <summary>
		/// Parameter
		/// </summary>
		public object Parameter
		{
			get { return _Parameter; }
			set { _Parameter = value; }
		}
	}
}
