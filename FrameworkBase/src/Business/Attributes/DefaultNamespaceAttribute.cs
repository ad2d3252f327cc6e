/*
 * Stores the namespace given to a class-level attribute and works out, once at construction, a
 * dotted form of it that can be put in front of type names.
 */
using System;

namespace FrameworkBase.Business.Attributes
{

	/// <summary>Attribute used to set default namespace</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public class DefaultNamespaceAttribute : Attribute
	{
		private string _DefaultNamespace;
		private string _DefaultNamespaceSufix;

		/// <summary>Constructor</summary>
		public DefaultNamespaceAttribute(string aDefaultNamespace)
		{
			_DefaultNamespace = aDefaultNamespace;
			// Example: "Sales" gives the suffix "Sales.", while null or "" gives an empty suffix,
			// so callers can always prepend the suffix without checking it first.
			_DefaultNamespaceSufix = (_DefaultNamespace != null && _DefaultNamespace.Length > 0) ? _DefaultNamespace + "." : string.Empty;
		}

		/// <summary>Returns namespace</summary>
		public string DefaultNamespaceSufix
		{
			get { return _DefaultNamespaceSufix; }
		}

		/// <summary>Returns namespace</summary>
		public string DefaultNamespace
		{
			get { return _DefaultNamespace; }
		}
	}
}
