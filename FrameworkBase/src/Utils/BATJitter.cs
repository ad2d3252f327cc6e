using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using FrameworkBase.Log;
using FrameworkBase.Utils;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Loads the assemblies chosen by the "Jitter" app setting and compiles their methods ahead of
	/// use. This runs at most once per process, on a background thread.
	/// </summary>
	public class BATJitter
	{
		#region Sample configuration to AppSettings
		// required setting, else assemblies list won't be jited
		//<add key="Jitter" value="Auto"/>
		//<add key="Jitter" value="Level1"/>
		//<add key="Jitter" value="Level2"/>
		//<add key="Jitter" value="Level3"/>
		#endregion

		/// <summary>
		/// zadany assemblies k jitovani jsou natvrdo zde u nas nikoliv v konfiguraci.
		/// Tento list obsahuje pouze systemove assemblies, ktere jiz nejsou
		/// dale menene.
		/// </summary>
		private static readonly List<string> _assemblyToJitLevel1 = new List<string> {
			"FrameworkBase.XmlSerializers.dll",
			"OlapFramework.XmlSerializers.dll",
			"LZMALib.dll",
			"ICSharpCode.SharpZipLib.dll",
			"DevExpress.Charts.v8.2.Core.dll",
			"DevExpress.Data.v8.2.dll",
			"DevExpress.Utils.v8.2.dll",
			"DevExpress.XtraBars.v8.2.dll",
			"DevExpress.XtraCharts.v8.2.UI.dll",
			"DevExpress.XtraEditors.v8.2.dll",
			"DevExpress.XtraGrid.v8.2.dll",
			"DevExpress.XtraTreeList.v8.2.dll",
			"FormsFramework.dll",
			"OlapFormsFramework.dll"
		};

		/// <summary>
		/// Cilove assemblies, ktere je tez nutne prekompilovat.
		/// </summary>
		private static readonly List<string> _assemblyToJitLevel2 = new List<string> { 
			"DevExpress.XtraCharts.v8.2.dll",
			"FrameworkBase.dll",
			"OlapFramework.dll",
			"BATFramework.dll"
		};

		/// <summary>
		/// Assemblies to be performed.
		/// </summary>
		private static readonly List<string> _assemblyToJit = new List<string>(6);

		/// <summary>
		/// Delay in milliseconds before JitAssemblies loads anything.
		/// </summary>
		private const int _startDelay = 1000;

		/// <summary>
		/// Indicates whether the JIT was alraedy performed.
		/// </summary>
		private static bool _jitPerformed = false;

		/// <summary>
		/// Sync object.
		/// </summary>
		private static readonly object _syncObject = new object();

		#region Private methods

		/// <summary>
		/// Jituje assembly v ramci konfigurace. Jitni je proveden rozbehem threadu.
		/// </summary>
		private static void JitAssemblies()
		{
			// zpozdit o konstantu.
			Thread.Sleep(_startDelay);

			Tracer.EnterMethod("JitAssemblies");

			// load existing assemblies from the application directory
			// into application domain
			List<Assembly> _assemblyList = new List<Assembly>();
			// A listed file that does not exist is skipped but still logged as loading. A failure
			// on one assembly does not stop the others.
			foreach (string _item in _assemblyToJit)
			{
				try
				{
					string _sFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _item);
					if (File.Exists(_sFullPath))
					{
						Assembly _assembly = Assembly.LoadFrom(_sFullPath);
						_assemblyList.Add(_assembly);
					}
					Tracer.Write(TraceLevel.Info, "JitAssemblies", string.Format("Loading assembly:{0}", _item));
				}
				catch (Exception _e)
				{
					Tracer.Write(TraceLevel.Error, "JitAssemblies", string.Format("Loading assembly:{0}", _item), _e);
				}
			}

			foreach (Assembly _assembly in _assemblyList)
			{
				Tracer.Write(TraceLevel.Info, "JitAssemblies", string.Format("Jitting assembly:{0}", _assembly.FullName));

				try
				{
					int _iJittedTypes = 0;
					int _iJittedMethods = 0;
					int _iJittedExceptions = 0;

					// If GetTypes throws, the whole assembly is logged as an error and none of its
					// methods are prepared.
					foreach (Type _type in _assembly.GetTypes())
					{
						_iJittedTypes++;

						try
						{
							// DeclaredOnly prepares each method once, in its declaring type.
							// Constructors are not returned by GetMethods.
							foreach (MethodInfo _method in _type.GetMethods(
									BindingFlags.DeclaredOnly |
									BindingFlags.Instance | BindingFlags.Static |
									BindingFlags.Public | BindingFlags.NonPublic))
							{
								_iJittedMethods++;

								// Abstract methods have no body to compile, but they are still
								// counted in Methods.
								if (!_method.IsAbstract)
								{
									try
									{
										RuntimeHelpers.PrepareMethod(_method.MethodHandle);
									}
									catch
									{
										_iJittedExceptions++;
									}
								}
							}
						}
						catch
						{
							_iJittedExceptions++;
						}
					}

					Tracer.Write(TraceLevel.Info, "JitAssemblies", string.Format("Jitted assembly:{0} Types={1} Methods={2} Exceptions={3}",
						_assembly.FullName, _iJittedTypes, _iJittedMethods, _iJittedExceptions));
				}
				catch (Exception _e)
				{
					Tracer.Write(TraceLevel.Error, "JitAssemblies", string.Format("Jitting assembly:{0}", _assembly.FullName), _e);
				}
			}

			SystemUtils.AdvancedGarbageCollect();
			Tracer.ExitMethod("JitAssemblies");
		}

		private static string LoadedAssembliesToString(string aNewLinceSeparator)
		{
			StringBuilder _sbResult = new StringBuilder();

			_sbResult.Append("Fully loaded assemblies:");
			_sbResult.Append(aNewLinceSeparator);

			Assembly[] _assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly _assembly in _assemblies)
			{
				_sbResult.Append(_assembly.GetName().FullName);
				_sbResult.Append(aNewLinceSeparator);
			}

			_sbResult.Append("Partially loaded assemblies:");
			_sbResult.Append(aNewLinceSeparator);

			_assemblies = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies();
			foreach (Assembly _assembly in _assemblies)
			{
				_sbResult.Append(_assembly.GetName().FullName);
				_sbResult.Append(aNewLinceSeparator);
			}

			return _sbResult.ToString();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Jituje per process, pouze jednou. Asynchronni spusteni jituje
		/// assembly v predefinovanych cestach.
		/// </summary>
		public static void AssemliesJit()
		{			
			// vypis nactenych assemblies
			string _sLoadedAssemblies = LoadedAssembliesToString("\r\n");
			// The loaded-assembly list is logged on every call, even after jitting has already
			// started.
			Tracer.Write(TraceLevel.Info, _sLoadedAssemblies);

			// jitnu assemblies dle konfigurace
			lock (_syncObject)
			{
				if (!_jitPerformed)
				{
					string _sJitter = ConfigurationManager.AppSettings["Jitter"];
					// A missing or unknown value leaves the list empty. In that case no thread
					// starts and _jitPerformed stays false, so a later call checks again. "Auto"
					// and "Level3" add the same lists.
					switch (_sJitter)
					{
						case "Auto":
							_assemblyToJit.AddRange(_assemblyToJitLevel1);
							_assemblyToJit.AddRange(_assemblyToJitLevel2);
							break;
						case "Level1":
							_assemblyToJit.AddRange(_assemblyToJitLevel1);
							break;
						case "Level2":
							_assemblyToJit.AddRange(_assemblyToJitLevel2);
							break;
						case "Level3":
							_assemblyToJit.AddRange(_assemblyToJitLevel1);
							_assemblyToJit.AddRange(_assemblyToJitLevel2);
							break;
					}

					if (_assemblyToJit.Count > 0)
					{
						// The flag is set inside the lock, so concurrent calls start at most one
						// thread.
						_jitPerformed = true;

						// Rozbehnout jit v separatnim threadu
						Thread _thread = new Thread(new ThreadStart(JitAssemblies)) { IsBackground = true, Priority = ThreadPriority.Lowest };
						_thread.Start();
					}
				}
			}
		}

		#endregion
	}
}
