/*
 * Serializable exceptions for Win32, Active Directory, SQL executer and Windows service failures.
 * The Win32 and service exceptions fix the kind to ekSystem in their message constructors. The
 * other two have only parameterless constructors, so they keep ekDeveloper and the base message.
 * Each has a serialization constructor, so kind and id travel with it.
 */
using System;
using System.Runtime.Serialization;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// A Win32 API call failed.
	/// </summary>
	[Serializable]
	public class ExceptionWin32 : ExceptionFramework
	{
		public ExceptionWin32(string aMessage) : base(aMessage, ExceptionKind.ekSystem) { }
		public ExceptionWin32(string aMessage, Exception aInnerException) : base(aMessage, aInnerException, ExceptionKind.ekSystem) { }
		/// <summary>
		/// Deserialization restores the stored kind instead of forcing ekSystem.
		/// </summary>
		public ExceptionWin32(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext) { }
	}

	/// <summary>
	/// An Active Directory call failed.
	/// </summary>
	[Serializable]
	public class ExceptionActiveDirectory : ExceptionFramework
	{
		/// <summary>
		/// Without a message constructor, this exception keeps the default kind ekDeveloper.
		/// </summary>
		public ExceptionActiveDirectory() { }
		public ExceptionActiveDirectory(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext) { }
	}

	/// <summary>
	/// An SQL command failed in the SQL executer.
	/// </summary>
	[Serializable]
	public class ExceptionSQLExecuter : ExceptionFramework
	{
		public ExceptionSQLExecuter() { }
		public ExceptionSQLExecuter(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext) { }
	}

	/// <summary>
	/// A Windows service could not be controlled.
	/// </summary>
	[Serializable]
	public class ExceptionWindowsService : ExceptionFramework
	{
		public ExceptionWindowsService(string aMessage) : base(aMessage, ExceptionKind.ekSystem) { }
		public ExceptionWindowsService(string aMessage, Exception aInnerException) : base(aMessage, aInnerException, ExceptionKind.ekSystem) { }
		public ExceptionWindowsService(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext) { }
	}
}
