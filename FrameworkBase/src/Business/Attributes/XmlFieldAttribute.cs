#region Using Directives

using System;

#endregion

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Summary description for XmlFieldAttribute.
	/// </summary>
	public class XmlFieldAttribute : Attribute
	{
		#region Constructors

		/// <summary>
		/// Summary description for XmlFieldAttribute constructor.
		/// </summary>
		public XmlFieldAttribute(string aName)
		{
			_Name = aName;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Name is set only by the constructor and has no setter, so it cannot change afterwards.
		/// </summary>
		private string _Name;
		public string Name { 
			get {return _Name; }
		}

		#endregion 
	}
}
