using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Data.SqlClient;
using System.Threading;
using System.Web;

using FrameworkBase.Exceptions;
using FrameworkBase.Log;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Exception formatting class.
	/// </summary>
	public class ExceptionUtils
	{
		private static readonly string NEW_LINE = Environment.NewLine;
		private static readonly string[] SERVER_VARIABLES = { "http_user_agent", "remote_addr", "remote_host", "request_method" };

		/// <summary>
		/// Pouze dumpuje jednu vyjimku.
		/// </summary>
		/// <param name="aBuilder">Builder, do ktereho se appenduji informace.</param>
		/// <param name="aPrefix">Prefix pro zaznam.</param>
		/// <param name="aException">Vyjimka k dumpnuti.</param>
		private static void ExceptionDump(StringBuilder aBuilder, string aPrefix, Exception aException)
		{
			aBuilder.AppendFormat("{0}[{1}] Message: {2}", NEW_LINE, aPrefix, aException.Message);
			aBuilder.AppendFormat("{0}Type: {1}", NEW_LINE, aException.GetType().FullName);

			Win32Exception _win32Exception = aException as Win32Exception;
			if (_win32Exception != null)
				aBuilder.AppendFormat("{0}Native Error Code: {1}", NEW_LINE, _win32Exception.NativeErrorCode);

			ExceptionFramework _exceptionFramework = aException as ExceptionFramework;
			if (_exceptionFramework != null)
			{
				// Pruchazim vsechny prvky a hledam, jestli je prvek oznacen jako ktery chceme dumpovat.
				bool _first = true;
				// Only public properties marked with the attribute are written; the header appears
				// once, before the first of them.
				foreach (PropertyInfo _propertyInfo in _exceptionFramework.GetType().GetProperties())
				{
					if (_propertyInfo.IsDefined(typeof(ExceptionPropertyLogWriteAttribute), false))
					{
						if (_first)
						{
							aBuilder.AppendFormat("{0}Properties:", NEW_LINE);
							_first = false;
						}
						aBuilder.AppendFormat("{0}{1}={2}", NEW_LINE, _propertyInfo.Name, _propertyInfo.GetValue(_exceptionFramework, null));
					}
				}

				SystemInfo _info = _exceptionFramework.SystemInfo;
				if (_info != null)
				{
					aBuilder.AppendLine();
					aBuilder.Append(_info.ToString());
				}
			}

			aBuilder.AppendFormat("{0}Stack Trace:{0}", NEW_LINE);
			aBuilder.Append(aException.StackTrace);
			aBuilder.AppendLine();
		}

		/// <summary>
		/// Dumpne vyjimku i s vnitrnima excepceptions.
		/// </summary>
		/// <param name="aBuilder">Builder, do ktereho se appenduji informace.</param>
		/// <param name="aPrefix">Prefix pro zaznam.</param>
		/// <param name="aException">Vyjimka k dumpnuti.</param>
		private static void ExceptionDumpRecursive(StringBuilder aBuilder, string aPrefix, Exception aException)
		{
			// Prefixes show the path through the tree. The outer exception is "e", its
			// InnerException "e.0", and that one's inner "e.0.0". The list entries of an
			// ExceptionFramework are "e.1", "e.2", and so on.
			ExceptionDump(aBuilder, aPrefix, aException);

			if (aException.InnerException != null)
				ExceptionDumpRecursive(aBuilder, aPrefix + ".0", aException.InnerException);

			if (!(aException is ExceptionFramework))
				return;

			int _index = 1;
			List<Exception> _list = ((ExceptionFramework)aException).InnerExceptionList;
			if (_list != null)
			{
				foreach (Exception _item in _list)
					ExceptionDumpRecursive(aBuilder, aPrefix + "." + (_index++), _item);
			}
		}

		private static string GetProcId()
		{
			try
			{
				return Process.GetCurrentProcess().Id.ToString();
			}
			catch (Exception _e)
			{
				// On failure the message stands in for the id, so attachment collection still
				// proceeds.
				return _e.Message;
			}
		}

		#region Provides richer info from exceptions

		/// <summary>
		/// Goes through exceptions and gathers all zip attachments in it.
		/// </summary>
		/// <param name="aException">Exception.</param>
		/// <returns>Zip attachments (empty when there are none). NULL when aException is null.</returns>
		public static ZipAttachments AttachmentsGet(Exception aException)
		{
			// A null input gives null, not an empty collection.
			ZipAttachments _att = null;
			if (aException != null)
			{
				_att = new ZipAttachments();
				Exception _e = aException;
				// Seeded with this process's id, so SystemInfo from the current process is never
				// attached. Info from each other process is attached once, with ids compared as
				// strings.
				List<string> _procIdList = new List<string>() { GetProcId() };
				// Only the InnerException chain is walked; entries of InnerExceptionList are not
				// visited.
				do
				{
					ExceptionFramework _ef = _e as ExceptionFramework;
					if (_ef != null && _ef.ZipAttachments != null)
					{
						foreach (ZipAttachment _zip in _ef.ZipAttachments)
							_att.Add(_zip);

						SystemInfo _sif = _ef.SystemInfo;
						if (_sif != null && !_procIdList.Contains(_sif.ProcessId))
						{
							_procIdList.Add(_sif.ProcessId);
							_att.AddFromByteArray(string.Format("SI-{0}.xml", _ef.Id), UTF8Encoding.UTF8.GetBytes(_sif.ToStringXml()));
						}
					}
					_e = _e.InnerException;
				} while (_e != null);
			}
			return _att;
		}

		#endregion

		#region Develop Info

		/// <summary>
		/// Formats configuration exception info. Use InnerConfigExceptionFind to find this
		/// exception.
		/// </summary>
		/// <param name="aException">Exception to be formatted.</param>
		/// <returns>String to be displayed.</returns>
		public static string ConfigExceptionFormat(
			ConfigurationErrorsException aException)
		{
			StringBuilder _sb = new StringBuilder();
			_sb.AppendLine("Configuration exception:");
			_sb.AppendFormat("config file: {0}{1}", aException.Filename, Environment.NewLine);
			// Line is 0 when the position in the file is unknown, so the line entry is omitted.
			if (aException.Line > 0)
				_sb.AppendFormat("line: {0}{1}", aException.Line, Environment.NewLine);
			_sb.AppendFormat("message: {0}", aException.BareMessage);
			return _sb.ToString();
		}

		/// <summary>
		/// Proveri, zda stack trace vyjimky (nebo nektere vnitrni vyjimky) obsahuje
		/// metodu z assembly, ktera projde kontrolou SystemUtils.StrongNameCheck.
		/// </summary>
		/// <param name="aException">Vyjimka, kterou chceme prozkoumat.</param>
		/// <returns>Vraci true v pripade, ze kontrola uspeje pro nekterou assembly ze stack trace.</returns>
		public static bool ExceptionStackTraceCheck(Exception aException)
		{
			StackTrace _st = new StackTrace(aException);
			StackFrame[] _sframe = _st.GetFrames();
			if (_sframe != null)
			{
				// ReflectedType is taken as non-null here; frames are checked outer exception
				// first.
				foreach (StackFrame _s in _sframe)
					if (SystemUtils.StrongNameCheck(_s.GetMethod().ReflectedType.Assembly))
						return true;
			}

			// Only InnerException is followed, not InnerExceptionList.
			if (aException.InnerException != null)
				return ExceptionStackTraceCheck(aException.InnerException);

			return false;
		}

		/// <summary>
		/// Hledajici INNER vyjimku, pro vsechny mozne typy vyjimky najednou.
		/// Vrati prvni vyjimku, nejvice vpravo (inner).
		/// </summary>
		/// <param name="aException">Vstupni vyjimka.</param>
		/// <param name="aTypes">Hledane typy, v poradi priority.</param>
		/// <returns>Exception on the right position when exists, otherwise NULL.</returns>
		public static Exception InnerAnyOfFind(Exception aException, params Type[] aTypes)
		{
			// An empty array returns null. Types are tried in the given order, and the first type
			// with any match wins, even when a later type sits deeper.
			if (aTypes == null)
				throw new ExceptionFramework("You have to pass types in here!", ExceptionKind.ekDeveloper);

			// Pruchazim tady jednotlive typy, ktere mne zajimaji.
			foreach (Type _item in aTypes)
			{
				// podivam se, jestli nemam nekde v pravo konkretni typ, ktery me zajima.
				Exception _result = InnerFindLast(aException, _item);
				if (_result != null)
					return _result;
			}
			return null;
		}

		/// <summary>
		/// Hledani INNER excepption pro Configuration Exception.
		/// </summary>
		/// <param name="aException">Exception.</param>
		/// <returns>Config exception or null.</returns>
		public static ConfigurationErrorsException InnerConfigExceptionFind(Exception aException)
		{
			return InnerFindFirst(aException, FrameworkBaseDefs.TYPE_ConfigurationErrorsException) as ConfigurationErrorsException;
		}

		/// <summary>
		/// Hleda jestli nenajde v exception neco z Win32 API.
		/// Pokud je tato excepcion nalezena a je mezi ni vetsi pocet vyjimek,
		/// jedna se o vyjimku jenz je nejvice vnorena.
		/// </summary>
		/// <param name="aException">Exception</param>
		/// <returns>win32 exception</returns>
		public static ExceptionWin32 InnerExceptionWin32Find(Exception aException)
		{
			return InnerFindLast(aException, FrameworkBaseDefs.TYPE_ExceptionWin32) as ExceptionWin32;
		}

		/// <summary>
		/// Najde prvni vyjimku daneho typu, smerem od vnejsi k vnitrni.
		/// </summary>
		/// <param name="aException">Vyjimka.</param>
		/// <param name="aExceptionType">Type vyjimky.</param>
		/// <returns>V pripade, ze vyjimka existuje ten ji vraci. V opacnem pripade vraci NULL.</returns>
		public static Exception InnerFindFirst(Exception aException, Type aExceptionType)
		{
			// The match is on the exact type; derived exception types are not found. The same
			// holds for InnerFindLast and every Inner...Find wrapper.
			while (aException != null && !aException.GetType().Equals(aExceptionType))
				aException = aException.InnerException;
			return aException;
		}

		/// <summary>
		/// Najde prvni vyjimku daneho typu, smerem od vnejsi k vnitrni.
		/// </summary>
		/// <param name="aException">Vyjimka.</param>
		/// <param name="aExceptionType">Type vyjimky.</param>
		/// <param name="aMessage">Message nalezene vyjimky, jinak NULL.</param>
		/// <returns>True v pripade, ze vyjimka existuje, jinak false.</returns>
		public static bool InnerFindFirst(Exception aException, Type aExceptionType,
			out string aMessage)
		{
			aMessage = null;

			Exception _e = InnerFindFirst(aException, aExceptionType);
			if (_e != null)
			{
				aMessage = _e.Message;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rekurzivni metoda, ktera se snazi najit nejvice vnorenou vyjimku daneho typu.
		/// </summary>
		/// <param name="aException">Zaznam o vyjimce.</param>
		/// <param name="aExceptionType">Typ hledane vyjimky.</param>
		/// <returns>Nalezena vyjimka. NULL, pokud neexistuje. </returns>
		public static Exception InnerFindLast(Exception aException, Type aExceptionType)
		{
			if (aException == null)
				return null;

			// Inner exceptions are searched first, so the deepest match wins; recursion depth
			// equals the chain length.
			Exception _exception = InnerFindLast(aException.InnerException, aExceptionType);
			if (_exception != null)
				return _exception;

			if (aException.GetType().Equals(aExceptionType))
				return aException;
			return null;
		}

		/// <summary>
		/// Prejde na prvni misto, kde je objekt typu COMException a vrati jej.
		/// </summary>
		/// <param name="aException">Vstupni excpetion.</param>
		/// <returns>Nalezena COMException, jinak null.</returns>
		public static COMException InnerCOMExceptionFind(Exception aException)
		{
			return InnerFindFirst(aException, FrameworkBaseDefs.TYPE_COMException) as COMException;
		}

		/// <summary>
		/// Najde nejvice vnorenou vyjimku.
		/// </summary>
		/// <param name="aException">Vstupni vyjimka.</param>
		/// <returns>Vraci nejvice vnorenou vyjimku.</returns>
		public static Exception InnermostFind(Exception aException)
		{
			if (aException == null)
				return null;

			// Returns the input itself when it has no inner exception.
			while (aException.InnerException != null)
				aException = aException.InnerException;

			return aException;
		}

		/// <summary>
		/// Prejde na prvni mistu kde objekt typu SocketException a vrati je.
		/// </summary>
		/// <param name="aException">Zdrojova vyjimka.</param>
		/// <returns>Vraci prvni instanci typu. NULL pokud neexisuje takova vyjimka.</returns>
		public static SocketException InnerSocketExceptionFind(Exception aException)
		{
			return InnerFindFirst(aException, FrameworkBaseDefs.TYPE_SocketException) as SocketException;
		}

		/// <summary>
		/// Prejde na prvni mistu kde objekt typu SqlException a vrati je.
		/// </summary>
		/// <param name="aException">Zdrojova vyjimka.</param>
		/// <returns>Vraci prvni instanci typu. NULL pokud neexisuje takova vyjimka.</returns>
		public static SqlException InnerSqlExceptionFind(Exception aException)
		{
			return InnerFindFirst(aException, FrameworkBaseDefs.TYPE_SqlException) as SqlException;
		}

		/// <summary>
		/// Prejde na prvni mistu kde objekt typu ThreadAbortException a vrati je.
		/// </summary>
		/// <param name="aException">Zdrojova vyjimka.</param>
		/// <returns>Vraci prvni instanci typu. NULL pokud neexisuje takova vyjimka.</returns>
		public static ThreadAbortException InnerThreadAbortExceptionFind(Exception aException)
		{
			return InnerFindFirst(aException, FrameworkBaseDefs.TYPE_ThreadAbortException) as ThreadAbortException;
		}

		/// <summary>
		/// Prejde na prvni mistu kde objekt typu WebException a vrati je.
		/// </summary>
		/// <param name="aException">Zdrojova vyjimka.</param>
		/// <returns>Vraci prvni instanci typu. NULL pokud neexisuje takova vyjimka.</returns>
		public static WebException InnerWebExceptionFind(Exception aException)
		{
			return InnerFindFirst(aException, FrameworkBaseDefs.TYPE_WebException) as WebException;
		}

		/// <summary>
		/// Vrati string, ktery dumpne dany exception.
		/// Zakladni informace o vstupni vyjimce.
		/// </summary>
		/// <returns>Text vsech informaci o vstupni vyjimce.</returns>
		public static string ToString(Exception aException)
		{
			if (aException == null)
				return null;

			StringBuilder _sb = new StringBuilder();
			ExceptionDumpRecursive(_sb, "e", aException);
			return _sb.ToString();
		}

		/// <summary>
		/// Vrati textovou verzi exception s prefixem "DEBUG mode only: ".
		/// </summary>
		/// <param name="aException">Vyjimka, kterou chceme textove popsat.</param>
		/// <returns>Textova verze vyjimky s prefixem.</returns>
		public static string ToStringConditional(Exception aException)
		{
			// The prefix is added in every build; for null input the result is the prefix alone.
			return "DEBUG mode only: " + ToString(aException);
		}

		/// <summary>
		/// Vraci "prljave" messages vstupni vyjimky.
		/// </summary>
		/// <returns>Prljave zpravy vyjimky.</returns>
		public static string ToStringInternalMessages(Exception aException)
		{
			StringBuilder _sb = new StringBuilder();

			_sb.Append(aException.Message);

			if (aException.InnerException != null)
			{
				_sb.Append(NEW_LINE);
				_sb.Append(NEW_LINE);
				_sb.Append(ResourceUtils.StringGet("ExceptionUtils_OtherMessages", Assembly.GetExecutingAssembly()));

				int _iExceptionInd = 0;
				while (aException.InnerException != null)
				{
					aException = aException.InnerException;

					_sb.Append(NEW_LINE);
					// Numbering starts at 1 with the first inner exception.
					_sb.Append(++_iExceptionInd);
					_sb.Append(") ");
					_sb.Append(aException.Message);
				}
			}

			return _sb.ToString();
		}

		/// <summary>
		/// Returns extended information about exception - also context information.
		/// </summary>
		/// <param name="aException">An exception to process.</param>
		/// <returns>Extended information about exception.</returns>
		public static string ToStringWithHttpContext(Exception aException)
		{
			HttpContext _httpContext = HttpContext.Current;
			// Outside an ASP.NET request this is the same as ToString.
			if (_httpContext == null)
				return ToString(aException);

			StringBuilder _sb = new StringBuilder();
			_sb.Append(ToString(aException));
			_sb.AppendFormat("{0}HTTP Context:", Environment.NewLine);

			HttpRequest _request = _httpContext.Request;
			_sb.AppendFormat("{0}Path: ", Environment.NewLine);
			_sb.Append(_request.Url);
			_sb.AppendFormat("{0}PhysicalApplicationPath: ", Environment.NewLine);
			_sb.Append(_request.PhysicalApplicationPath);
			_sb.AppendFormat("{0}ServerVariables: ", Environment.NewLine);
			foreach (string _key in SERVER_VARIABLES)
			{
				_sb.AppendFormat("{0}{1} = {2}",
					Environment.NewLine,
					_key,
					_request.ServerVariables[_key]);
			}
			_sb.AppendFormat("{0}Form: ", Environment.NewLine);
			foreach (string _key in _request.Form.AllKeys)
			{
				_sb.AppendLine();
				_sb.Append(_key);
				_sb.Append(": ");
				// The match is a case-insensitive substring, so any key containing "password" or
				// "pwd" is masked, for example "pwdHint".
				_sb.Append(_key != null && (_key.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0 || _key.IndexOf("pwd", StringComparison.OrdinalIgnoreCase) >= 0) ? "*****" : _request.Form[_key]);
			}
			_sb.AppendLine();

			return _sb.ToString();
		}

		/// <summary>
		/// Vrati string vycisteny od systemovych informaci, pouze zpravy vyjimek.
		/// </summary>
		/// <param name="aException">Vstupni vyjimka.</param>
		/// <returns>Systemove vycistena a kratka message.</returns>
		public static string ToStringShort(Exception aException)
		{
			if (aException == null)
				return null;

			// zpravy vypisu od nejvice vnorene vyjimky.
			StringBuilder _sb = new StringBuilder();
			_sb.AppendLine("Exceptions:");

			ArrayList _aExceptions = new ArrayList();
			// Collected outer to inner, then printed in reverse; InnerExceptionList entries are
			// not included.
			for (Exception _e = aException; _e != null; _e = _e.InnerException)
				_aExceptions.Add(_e);
			for (int _i = _aExceptions.Count - 1; _i >= 0; _i--)
				_sb.AppendLine(((Exception)_aExceptions[_i]).Message);

			return _sb.ToString();
		}

		#endregion
	}
}
