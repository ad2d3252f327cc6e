using System;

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
	}

	/// <summary>
	/// An Active Directory call failed.
	/// </summary>
	[Serializable]
	public class ExceptionActiveDirectory : ExceptionFramework
	{
	}

	/// <summary>
	/// An SQL command failed in the SQL executer.
	/// </summary>
	[Serializable]
	public class ExceptionSQLExecuter : ExceptionFramework
	{
	}

	/// <summary>
	/// A Windows service could not be controlled.
	/// </summary>
	[Serializable]
	public class ExceptionWindowsService : ExceptionFramework
	{
		public ExceptionWindowsService(string aMessage) : base(aMessage, ExceptionKind.ekSystem) { }
		public ExceptionWindowsService(string aMessage, Exception aInnerException) : base(aMessage, aInnerException, ExceptionKind.ekSystem) { }
	}
}
