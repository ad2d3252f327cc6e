using System;

namespace FrameworkBase.Utils.Attributes
{
	/// <summary>
	/// Marks a type that an obfuscator must leave by its name.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class DoNotObfuscateAttribute : Attribute
	{
	}
}
