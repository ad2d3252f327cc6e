/*
 * The constructors only forward to ExceptionFramework, so the kind stays ekDeveloper unless one is
 * passed. The serialization constructor lets instances cross remoting or binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Base exception of the business layer.
	/// </summary>
	[Serializable]
	public class ExceptionBusinessBase : ExceptionFramework
	{
		public ExceptionBusinessBase() { }
		public ExceptionBusinessBase(string aMessage) : base(aMessage) { }
		public ExceptionBusinessBase(string aMessage, ExceptionKind aKind) : base(aMessage, aKind) { }
		public ExceptionBusinessBase(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext) { }
	}
}
