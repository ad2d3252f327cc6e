using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Marks an exception property whose value ExceptionUtils writes into the exception dump.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class ExceptionPropertyLogWriteAttribute : Attribute
	{
	}
}
