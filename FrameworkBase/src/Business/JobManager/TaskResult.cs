/*
 * Holds the outcome of one task: a failure flag, an optional framework exception and a name/value
 * collection of results. It starts as not failed, with no exception and an empty results
 * collection. It is marked [Serializable] and derives from XmlSerializableBase.
 */
#region Using Directives

using System;

using FrameworkBase.Collections;
using FrameworkBase.Data;
using FrameworkBase.Exceptions;

#endregion

namespace FrameworkBase.Business.JobManager
{
	#region Class TaskResult

	/// <summary>
	/// Summary description for TaskResult.
	/// </summary>
	[Serializable]
	public class TaskResult : XmlSerializableBase
	{
		#region Instance fields

		/// <summary>
		/// Stays null unless someone sets it. The code does not tie it to IsFailed.
		/// </summary>
		private ExceptionFramework _InnerException = null;
		private bool _IsFailed = false;
		/// <summary>
		/// Starts as an empty collection, so readers can add to Results without a null check unless
		/// it is replaced with null.
		/// </summary>
		private NameValueCollectionEx _Results = new NameValueCollectionEx();

		#endregion Instance fields

		#region Constructors

		/// <summary>
		/// Summary description for TaskResult constructor.
		/// </summary>
		public TaskResult() { }

		#endregion Constructors

		#region Properties

		public ExceptionFramework InnerException
		{
			get{return _InnerException;}
			set{_InnerException = value;}
		}

		public bool IsFailed
		{
			get{return _IsFailed;}
			set{_IsFailed = value;}
		}

		public NameValueCollectionEx Results
		{
			get{return _Results;}
			set{_Results = value;}
		}

		#endregion
	}

	#endregion Class TaskResult
}
