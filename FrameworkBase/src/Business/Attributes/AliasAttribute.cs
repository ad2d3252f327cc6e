namespace FrameworkBase.Business.Attributes
{
	using System;

	/// <summary>
	/// Atribut určující alias třídy nebo vlastnosti.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class AliasAttribute : Attribute
	{
		/// <summary>
		/// AllowMultiple is false, so a class or property carries at most one alias. The value is
		/// stored as given, null included.
		/// </summary>
		private string							_Alias;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="aAlias">Alias.</param>
		public AliasAttribute(string aAlias)
		{
			_Alias					= aAlias;
		}

		/// <summary>
		/// Vrací alias.
		/// </summary>
		public string Alias
		{
			get
			{
				return _Alias;
			}
		}
	}
}
