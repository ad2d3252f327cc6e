namespace FrameworkBase.Business.JobManager
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

	using FrameworkBase.Data;
    
	/// <summary>
	/// Datová class popisující Token pro Job.
	/// </summary>
	[Serializable]
	public class JobStatusToken : XmlSerializableBase
	{
		/// <summary>
		/// A new token starts under construction, with zero counts, an empty executing task ID and
		/// an empty parameter dictionary.
		/// </summary>
		private int								_CompletedTasks				= 0;
		private string							_ExecutingTaskID			= string.Empty;
		private int								_FailedTasks				= 0;
		private Guid							_JobID;
		/// <summary>
		/// Nothing here bounds this value or ties it to CompletedTasks and TotalTasks. Callers keep
		/// those consistent.
		/// </summary>
		private decimal							_PercentCompleted			= Convert.ToDecimal(0);
		private JobLifeStatus					_Status						= JobLifeStatus.jlfUnderConstruction;
		private Dictionary<string, TaskStatusParameterCollection>	_TasksStatusParameters = new Dictionary<string, TaskStatusParameterCollection>();
		private int								_TotalTasks					= 0;

		/// <summary>
		/// Default konstruktor.
		/// </summary>
		public JobStatusToken()
        {            
        }
		/// <summary>
		/// Konstruktor požadující vyplnění všech property.
		/// </summary>
		/// <param name="aJobID">ID Jobu atakovaného token.</param>
		/// <param name="aJobStatus">Stav Jobu.</param>
		/// <param name="aTotalTasks">Počet tasků v Jobu.</param>
		/// <param name="aExecutingTaskID">ID běžiciho tasku.</param>
		/// <param name="aCompletedTasks">Počet dokončených tak.</param>
		/// <param name="aPercentCompleted">Procento dokončeni.</param>
		/// <param name="aFailedTasks">Počet nezdarů tasků.</param>
        /// <param name="aTasksStatusParameters">Parametry stavu běhu tasku plněné tím taskem.</param>
		public JobStatusToken(Guid aJobID, JobLifeStatus aJobStatus, int aTotalTasks, string aExecutingTaskID, int aCompletedTasks, decimal aPercentCompleted, 
	        int aFailedTasks, Dictionary<string, TaskStatusParameterCollection> aTasksStatusParameters)
		{
			_CompletedTasks				= aCompletedTasks;
            _ExecutingTaskID			= aExecutingTaskID;
			_FailedTasks				= aFailedTasks;
			_JobID						= aJobID;
			_PercentCompleted			= aPercentCompleted;
			_Status						= aJobStatus;
			// The dictionary is kept by reference rather than copied, so later changes made by the
			// caller show through this token. If null is passed, the indexer fails.
			_TasksStatusParameters		= aTasksStatusParameters;
			_TotalTasks					= aTotalTasks;
		}

		/// <summary>
		/// Vrací, nastavuje počet dokončených tasků.
		/// </summary>
		public int CompletedTasks
		{
			get
			{
				return _CompletedTasks;
			}
			set
			{
				_CompletedTasks				= value;
			}
		}
		/// <summary>
		/// Nastavuje, vrací ID běžíciho tasku.
		/// </summary>
		public string ExecutingTaskID
		{
			get
			{
				return _ExecutingTaskID;
			}
			set
			{
				_ExecutingTaskID				= value;
			}
		}
		/// <summary>
		/// Nastavuje, vrací počet Tasků, které jsou ve stavu nedokončen.
		/// </summary>
        public int FailedTasks
		{
			get
			{
				return _FailedTasks;
			}
			set
			{
				_FailedTasks				= value;
			}
		}
		/// <summary>
		/// Nastavuje, vrací ID aktalního Jobu.
		/// </summary>
		public Guid JobID
		{
			get
			{
				return _JobID;
			}
			set
			{
				_JobID						= value;
			}
		}
		/// <summary>
		/// Nastavuje, vrací procento v jakém stavu je Job.
		/// </summary>
		public decimal PercentCompleted
		{
			get
			{
				return _PercentCompleted;
			}
			set
			{
				_PercentCompleted			= value;
			}
		}
		/// <summary>
		/// Nastavuje, vrací stav v jakém se nachází Job.
		/// </summary>
		public JobLifeStatus Status
		{
			get
			{
				return _Status;
			}
			set
			{
				_Status						= value;
			}
		}
		/// <summary>
		/// Vrací, nastavuje Parametry stavu Tasku plněné Task jako Task běží.
		/// </summary>
		public Dictionary<string, TaskStatusParameterCollection> TasksStatusParameters
		{
			get
			{
				return _TasksStatusParameters;
			}
			set
			{
				// Accepts null, which replaces the empty dictionary the token starts with. The
				// indexer then fails on any lookup.
				_TasksStatusParameters				= value; 
			}
		}
		
		/// <summary>
		/// Vrací indexer odkazující na Parametry stavu Tasku.
		/// </summary>
		/// <param name="aTaskID">ID tasku</param>
		/// <returns>Statu parametry tasku s daným ID.</returns>
		public TaskStatusParameterCollection this[string aTaskID]
		{
			get
			{
				// An unknown task ID throws KeyNotFoundException instead of returning null. There
				// is no setter, so entries are added through TasksStatusParameters.
				return _TasksStatusParameters[aTaskID];
			}
		}

		/// <summary>
		/// Vrací, nastavuje celkové množství Tasků v aktuálním Jobu.
		/// </summary>
		public int TotalTasks
		{
			get
			{
				return _TotalTasks;
			}
			set
			{
				_TotalTasks					= value;
			}
		}
	}
}
