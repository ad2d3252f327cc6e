namespace FrameworkBase.Business.Attributes
{
	using System;

	/// <summary>
	/// Atribut popisující složené pole sestavené z formátu a jmen polí.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class CompositeFieldAttribute : Attribute
	{
		private string							_Composite;
		private string							_Format;
		private string[]						_FieldNames;

		/// <summary>
		/// Konstruktor pouze s formátem.
		/// </summary>
		/// <param name="aFormat">Formát složeného pole.</param>
		public CompositeFieldAttribute(string aFormat) : this(aFormat, new string[0])
		{
		}
		/// <summary>
		/// Konstruktor s formátem a jmény polí.
		/// </summary>
		/// <param name="aFormat">Formát složeného pole.</param>
		/// <param name="aFieldNames">Jména polí dosazovaná do formátu.</param>
		public CompositeFieldAttribute(string aFormat, params string[] aFieldNames)
		{
			_Format					= aFormat;
			_FieldNames				= aFieldNames;
		}

		/// <summary>
		/// Vrátí složené pole.
		/// </summary>
		public string CompositeGet()
		{
			// The formatted text is cached on the first call. Format and names are fixed at
			// construction, so every later call returns the same string.
			if (_Composite == null)
				_Composite = string.Format(_Format, _FieldNames);

			return _Composite;
		}
		/// <summary>
		/// Vrátí složené pole s jmény polí prefixovanými aliasem.
		/// </summary>
		/// <param name="aAlias">Alias přidaný před jména polí.</param>
		public string CompositeGet(string aAlias)
		{
			// This works on a fresh array and caches nothing, so the unprefixed cached result
			// stays intact. For example, alias "t" and name "Name" give "t.Name".
			string[] fieldNames = new string[_FieldNames.Length];

			for (int i = 0; i < _FieldNames.Length; i++)
				fieldNames[i] = aAlias + "." + _FieldNames[i];

			return string.Format(_Format, fieldNames);
		}
	}
}
