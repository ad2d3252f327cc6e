using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Validation string info attribute
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple=false)]
	public class ValidationInfoAttribute : Attribute
	{
		private ValadationType	_ValidationType;
		/// <summary>
		/// Starts empty so the single-argument constructor leaves CustomRegExp non-null; the
		/// two-argument constructor overwrites it with whatever is passed, null included.
		/// </summary>
		private string			_CustomRegExp = String.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aValidationType">Validation type</param>
		public ValidationInfoAttribute(ValadationType aValidationType)
		{
			_ValidationType = aValidationType;
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aValidationType">Validation type</param>
        /// <param name="aRegExp">Reg Exp.</param>
        public ValidationInfoAttribute(ValadationType aValidationType, string aRegExp)
        {
            _CustomRegExp = aRegExp;
            _ValidationType = aValidationType;
        }

		/// <summary>
		/// Custom regular expression
		/// </summary>
		public string CustomRegExp { get { return _CustomRegExp; } set { _CustomRegExp = value; } }

		/// <summary>
		/// ValidationType
		/// </summary>
		public ValadationType ValidationType { get { return _ValidationType; } set { _ValidationType = value; } }
	}
}
