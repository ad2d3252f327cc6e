using System;
using System.Runtime.Serialization;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// An argument passed to a framework method is not valid.
	/// </summary>
	[Serializable]
	public class ExceptionFrameworkArgument : ExceptionFramework
	{
		/// <summary>
		/// There is no parameterless constructor, so a message is always required. The kind
		/// defaults to ekDeveloper.
		/// </summary>
		public ExceptionFrameworkArgument(string aMessage) : base(aMessage) { }
		public ExceptionFrameworkArgument(string aMessage, ExceptionKind aKind) : base(aMessage, aKind) { }
		/// <summary>
		/// Lets BinaryFormatter rebuild the exception with the fields ExceptionFramework saved.
		/// </summary>
		public ExceptionFrameworkArgument(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext) { }
	}

	/// <summary>
	/// An argument passed to a framework method is out of its range.
	/// </summary>
	[Serializable]
	public class ExceptionFrameworkArgumentOutOfRange : ExceptionFrameworkArgument
	{
		/// <summary>
		/// Derives from ExceptionFrameworkArgument, so handlers for that type catch it too.
		/// </summary>
		public ExceptionFrameworkArgumentOutOfRange(string aMessage) : base(aMessage) { }
		public ExceptionFrameworkArgumentOutOfRange(string aMessage, ExceptionKind aKind) : base(aMessage, aKind) { }
		public ExceptionFrameworkArgumentOutOfRange(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext) { }
	}
}
