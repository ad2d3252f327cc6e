/*
 * Framework exception carrying a kind, a unique id, system info taken at creation, extra inner
 * exceptions and zipped attachments. Field initializers run for every constructor, so each
 * instance starts with a new Guid and a new SystemInfo. The serialization constructor then
 * overwrites them with the stored values, so id and origin survive a trip between processes.
 * GetObjectData and that constructor must use the same five names and types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FrameworkBase.Utils;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Base exception of the framework: carries its kind, an id, the system info of the process
	/// that raised it, further inner exceptions and zipped attachments.
	/// </summary>
	[Serializable]
	public class ExceptionFramework : Exception
	{
		#region Fields

		private ExceptionKind _Kind = ExceptionKind.ekDeveloper;
		private Guid _Id = Guid.NewGuid();
		private SystemInfo _SystemInfo = new SystemInfo();
		/// <summary>
		/// Both stay null until their property is first read, and can come back null after
		/// deserialization when the sender never touched them.
		/// </summary>
		private List<Exception> _InnerExceptionList;
		private ZipAttachments _ZipAttachments;

		#endregion

		#region Constructors

		public ExceptionFramework() { }
		public ExceptionFramework(string aMessage) : base(aMessage) { }
		public ExceptionFramework(string aMessage, ExceptionKind aKind) : base(aMessage) { _Kind = aKind; }
		public ExceptionFramework(string aMessage, Exception aInnerException) : base(aMessage, aInnerException) { }
		public ExceptionFramework(string aMessage, Exception aInnerException, ExceptionKind aKind) : base(aMessage, aInnerException) { _Kind = aKind; }

		protected ExceptionFramework(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
			_Kind = (ExceptionKind)aSerializationInfo.GetValue("Kind", typeof(ExceptionKind));
			_Id = (Guid)aSerializationInfo.GetValue("Id", typeof(Guid));
			_SystemInfo = (SystemInfo)aSerializationInfo.GetValue("SystemInfo", typeof(SystemInfo));
			_InnerExceptionList = (List<Exception>)aSerializationInfo.GetValue("InnerExceptionList", typeof(List<Exception>));
			_ZipAttachments = (ZipAttachments)aSerializationInfo.GetValue("ZipAttachments", typeof(ZipAttachments));
		}

		#endregion

		#region Properties

		/// <summary>
		/// The attribute marks Kind and Id as values to write into the exception dump.
		/// </summary>
		[ExceptionPropertyLogWrite]
		public ExceptionKind Kind { get { return _Kind; } set { _Kind = value; } }

		[ExceptionPropertyLogWrite]
		public Guid Id { get { return _Id; } }

		public SystemInfo SystemInfo { get { return _SystemInfo; } }

		/// <summary>
		/// Never returns null: the first read creates and keeps an empty list, so callers can add
		/// without checking.
		/// </summary>
		public List<Exception> InnerExceptionList { get { return _InnerExceptionList ?? (_InnerExceptionList = new List<Exception>()); } }

		public ZipAttachments ZipAttachments { get { return _ZipAttachments ?? (_ZipAttachments = new ZipAttachments()); } }

		#endregion

		#region Methods

		public override void GetObjectData(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
		{
			base.GetObjectData(aSerializationInfo, aStreamingContext);
			aSerializationInfo.AddValue("Kind", _Kind, typeof(ExceptionKind));
			aSerializationInfo.AddValue("Id", _Id);
			aSerializationInfo.AddValue("SystemInfo", _SystemInfo, typeof(SystemInfo));
			// The lazy fields are stored as they are, possibly null. The constructor restores that
			// null, and the properties recreate the objects on demand.
			aSerializationInfo.AddValue("InnerExceptionList", _InnerExceptionList, typeof(List<Exception>));
			aSerializationInfo.AddValue("ZipAttachments", _ZipAttachments, typeof(ZipAttachments));
		}

		#endregion
	}
}
