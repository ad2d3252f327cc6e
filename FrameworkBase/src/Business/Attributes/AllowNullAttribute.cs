using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Allow null content
	/// </summary>
	[AttributeUsageAttribute( AttributeTargets.Property, AllowMultiple=false)]
	public sealed class AllowNullAttribute: Attribute
	{
		/// <summary>
		/// Fixed at construction with no setter, so each property carries exactly one allow-null
		/// setting.
		/// </summary>
		private	bool _IsAllowed;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aAllowNull">Allow Null setting</param>
		public AllowNullAttribute( bool aAllowNull)
		{
			_IsAllowed = aAllowNull;
		}

    /// <summary>
    /// True is the field allow null content
    /// </summary>
    public bool IsAllowed { get { return _IsAllowed; } }
	}
}
