#region Using Directives

using System;

#endregion

namespace FrameworkBase.Business.Attributes
{
	#region Class UseEncryptionAttribute

	/// <summary>
	/// Summary description for UseEncryptionAttribute.
	/// </summary>
	[AttributeUsage (AttributeTargets.Property, AllowMultiple  =  false)]
	public class UseEncryptionAttribute : Attribute
	{
		#region Constructors

		/// <summary>
		/// Summary description for UseEncryptionAttribute constructor.
		/// </summary>
		public UseEncryptionAttribute() { }

		#endregion Constructors
	}

	#endregion Class UseEncryptionAttribute
}
