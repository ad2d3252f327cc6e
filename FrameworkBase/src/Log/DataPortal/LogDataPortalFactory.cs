/*
 * Creates log data portals and caches them in a static collection keyed by ID. The
 * LogDataPortalAttribute on a class supplies the ID. That ID is looked up in the cache first and
 * then in LogDataPortalMap, whose description decides between a local and a remote portal. Both
 * creation paths lock on the cache object, so concurrent callers end up sharing one portal per ID.
 */
using System;

using FrameworkBase.Utils;
using FrameworkBase.Log.Attributes;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Log.DataPortal
{
	public class LogDataPortalFactory
	{
		static NameValueCollectionEx _DataPortals = new NameValueCollectionEx();

		public static NameValueCollectionEx DataPortals
		{
			get {return _DataPortals;}
		}

		private static LogDataPortalBase LogDataPortalCreate(LogDataPortalDescription aDataPortalDescription)
		{
			// IsLocal on the description is the only thing that picks the portal kind.
			if (aDataPortalDescription.IsLocal)
				return new LogDataPortalLocal(aDataPortalDescription);
			else
				return new LogDataPortalRemote(aDataPortalDescription);
		}

		/// <summary>
		/// Vytvori vsechny dataportaly uvedene v LogDataPortalMap
		/// </summary>
		public static void AllDataPortalsInitialize()
		{
			// Eagerly creates a portal for each map entry not yet cached, so portals already
			// created lazily are kept as they are.
			lock(_DataPortals)
				foreach (LogDataPortalDescription desc in LogDataPortalMap.DataPortals)
					if (!DataPortals.Contains(desc.ID))
						DataPortals.Add(desc.ID, LogDataPortalCreate(desc));
		}

		public static LogDataPortalBase LogDataPortalCreate(Type aClassType)
		{
			string key = LogDataPortalIDGet(aClassType);

			lock(_DataPortals)
			{
				object logDataPortal;

				// Nachazi se v cachi
				if (_DataPortals.Find(key, out logDataPortal))
					return (LogDataPortalBase) logDataPortal;

				// Nenachazi se v cachi - stahne z map a vytvori
				object dataPortalEntry;
				// On a cache miss the portal is built from the map entry and cached before
				// returning; an ID missing from the map throws.
				if (LogDataPortalMap.DataPortals.Find(key, out dataPortalEntry))
				{
					LogDataPortalBase dataPortal = LogDataPortalCreate((LogDataPortalDescription) dataPortalEntry);
					_DataPortals.Add(key, dataPortal);
					return dataPortal;
				}
				else
					throw new ExceptionDataPortal("DataPortal with ID '" + key + "' is not supported", ExceptionKind.ekDeveloper);
			}
		}

		private static string LogDataPortalIDGet(Type aClassType)
		{
			// Inherited attributes count, so a LoggerBase subclass without its own attribute
			// resolves to the ID "Default" from LoggerBase.
			object [] attribs = aClassType.GetCustomAttributes(FrameworkBaseDefs.TYPE_LogDataPortalAttribute, true);

			if (attribs.Length == 0)
				throw new ExceptionLogDataPortal("Class '" + aClassType.Name + "' does not have '" + FrameworkBaseDefs.TYPE_LogDataPortalAttribute.FullName + "' attribute.",
					ExceptionKind.ekDeveloper);
			// If several attributes are returned, only the first one decides the ID.
			return ((LogDataPortalAttribute) attribs[0]).ID;
		}
	}
}
