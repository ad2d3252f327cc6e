namespace FrameworkBase.Business.JobManager
{
    using System;

    using FrameworkBase.Business.Attributes;
    using FrameworkBase.Collections;
    using FrameworkBase.Exceptions;
    using FrameworkBase.Utils;

	/// <summary>
	/// Třída starající se o vytvoření servisní factory a job manageru.
	/// </summary>
	public class JobManagerFactory
	{
		/// <summary>
		/// Shared by all callers and keyed by manager ID. Every add in this class happens under a
		/// lock on this collection, so each ID gets a single manager instance.
		/// </summary>
		private static	NameValueCollectionEx			_JobManagers	= new NameValueCollectionEx();

		/// <summary>
		/// Vytvoží jednu instanci Job manageru, který identifikuje task assembly.
		/// </summary>
		/// <param name="aJobManagerDescription">Descriptor popisující job manager.</param>
		/// <returns>Vrací instanci JobManageru.</returns>
		private static JobManagerBase JobManagerCreate(JobManagerDescription aJobManagerDescription)
		{
			// The description is handed over unchanged. IsLocal alone decides between a local and
			// a remote manager.
			if (aJobManagerDescription.IsLocal)
				return new JobManagerLocal(aJobManagerDescription);
			else
				return new JobManagerRemote(aJobManagerDescription);
		}
		/// <summary>
		/// Vrací job manager ID vytázené z Attributu.
		/// </summary>
		/// <param name="aClassType">Typ třídy obsahující JobManager attribute.</param>
		/// <returns> Vrátí job manager ID.</returns>
		private static string JobManagerIDGet(Type aClassType)
		{
			// Inherited attributes count, so a subclass without its own attribute uses its base
			// class's manager ID. Only the first attribute found is read.
			object[] attributes = aClassType.GetCustomAttributes(FrameworkBaseDefs.TYPE_JOB_MANAGER_ATTRIBUTE, true);

			if (attributes.Length == 0)
				throw new ExceptionJobManager("Class '" + aClassType.Name + "' does not have '" + FrameworkBaseDefs.TYPE_JOB_MANAGER_ATTRIBUTE.FullName + "' attribute.", ExceptionKind.ekDeveloper);

			return ((JobManagerAttribute)attributes[0]).ID;
		}

		/// <summary>
		/// Kolekce knihovnu na job managery.
		/// </summary>
		public static NameValueCollectionEx JobManagers
		{
			get
			{
				return _JobManagers;
			}
		}
		

		/// <summary>
		/// Vytvoří všechny job matagery. Registruje je tak, aby byly rozpoznatelné klíčem ID
		/// </summary>
		public static void AllJobManagersInitialize()
		{
			lock (_JobManagers)
			{
				// IDs already registered are skipped, so repeated calls and earlier
				// JobManagerCreate(Type) calls do not replace existing managers.
				foreach (JobManagerDescription jobManagerDescription in JobManagerMap.JobManagers)
					if (!JobManagers.Contains(jobManagerDescription.ID))
						JobManagers.Add(jobManagerDescription.ID, JobManagerCreate(jobManagerDescription));
			}
		}
		/// <summary>
		/// Vytvoří nového Job manageru pro zadanou třídu do stávající kolekce.
		/// </summary>
		/// <param name="aClassType">Typ třídy obsahující JobManager attribute.</param>
		/// <remarks>
		/// Pokud kolekce již obsahuje požadovaný job manager, je vrácen a neprobíhá nová instance.
		/// </remarks>
		/// <returns>Vrací nebo vytvoří novou instanci Job manageru.</returns>
		public static JobManagerBase JobManagerCreate(Type aClassType)
		{
			// Resolved before taking the lock. A class without the attribute throws here, before
			// any lookup.
			string								jobManagerID		= JobManagerIDGet(aClassType);
			object								result;
			object								jobManagerDescription;
			JobManagerBase						jobManager;

			lock (_JobManagers)
			{
				// Lookup and creation share one lock, so two callers asking for the same ID
				// receive the same instance.
				if (_JobManagers.Find(jobManagerID, out result))
					return (JobManagerBase)result;

				if (JobManagerMap.JobManagers.Find(jobManagerID, out jobManagerDescription))
				{
					jobManager = JobManagerCreate((JobManagerDescription)jobManagerDescription);

					_JobManagers.Add(jobManagerID, jobManager);

					return jobManager;
				}

				// An ID that is neither cached nor present in JobManagerMap is treated as a
				// developer error.
				throw new ExceptionDataPortal("JobManager with ID '" + jobManagerID + "' is not supported", ExceptionKind.ekDeveloper);
			}
		}
	}
}
