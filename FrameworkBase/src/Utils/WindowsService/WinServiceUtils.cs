using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace FrameworkBase.Utils.WindowsService
{
    /// <summary>
    /// Service lookups go against two cached arrays of lowercased, sorted names. The static
    /// constructor fills them, and so does every successful install or uninstall through
    /// ServiceInstallHelper; changes made elsewhere are not seen until ServiceNamesUpdate runs.
    /// </summary>
    public static class WinServiceUtils
    {
        #region Win API
        /// <summary>
        /// CharSet.Auto resolves to the Unicode entry points on NT, which is why PtrToStringAuto is
        /// used to read strings back.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr OpenSCManager([MarshalAs(UnmanagedType.LPTStr)] string machineName, [MarshalAs(UnmanagedType.LPTStr)] string databaseName, int desiredAccess);
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr OpenService(IntPtr scManager, [MarshalAs(UnmanagedType.LPTStr)] string serviceName, int desiredAccess);
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int ChangeServiceConfig(
            IntPtr service,
            int serviceType,
            int startType,
            int errorControl,
            [MarshalAs(UnmanagedType.LPTStr)] string binaryPathName,
            [MarshalAs(UnmanagedType.LPTStr)] string loadOrderGroup,
            IntPtr tagID,
            [MarshalAs(UnmanagedType.LPTStr)] string dependencies,
            [MarshalAs(UnmanagedType.LPTStr)] string startName,
            [MarshalAs(UnmanagedType.LPTStr)] string password,
            [MarshalAs(UnmanagedType.LPTStr)] string displayName);
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int QueryServiceConfig(IntPtr service, IntPtr queryServiceConfig, int bufferSize, ref int bytesNeeded);
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool CloseServiceHandle(IntPtr handle);

        /// <summary>
        /// Layout mirrors the native QUERY_SERVICE_CONFIG. The IntPtr fields point into the same
        /// buffer that QueryServiceConfig filled, so they are valid only until that buffer is
        /// freed.
        /// </summary>
        struct QueryServiceConfigStruct
        {
            public int serviceType;
            public int startType;
            public int errorControl;
            public IntPtr binaryPathName;
            public IntPtr loadOrderGroup;
            public int tagID;
            public IntPtr dependencies;
            public IntPtr startName;
            public IntPtr displayName;
        }

        /// <summary>
        /// If the caller is not granted this access, OpenSCManager returns zero and ServiceInfoGet
        /// throws.
        /// </summary>
        enum SCManagerAccess : int
        {
            GENERIC_ALL = 0x10000000
        }
        enum ServiceAccess : int
        {
            QUERY_CONFIG = 0x00000001,
            CHANGE_CONFIG = 0x00000002,
        }
        /// <summary>
        /// Managed copy with the strings already read out, so it stays valid after the native
        /// buffer is freed.
        /// </summary>
        struct ServiceInfo
        {
            public int serviceType;
            public int startType;
            public int errorControl;
            public string binaryPathName;
            public string loadOrderGroup;
            public int tagID;
            public string dependencies;
            public string startName;
            public string displayName;
        }

        const int SERVICE_NO_CHANGE = 0x0000FFFF;
        #endregion
        #region Declarations

        /// <summary>
        /// Name of a parameter accounting for a service running account
        /// It can hold any value from ServiceAccount enum.
        /// </summary>
        public const string PARAM_ACCOUNT = "account";
        /// <summary>
        /// Name of a parameter accounting for a log file path
        /// It's a fully qualified name of a log file without extesion
        /// </summary>
        public const string PARAM_LOGFILE = "LogFile";
        /// <summary>
        /// Name of a parameter accounting for an user password
        /// Only if account property has ServiceAccount.User value it's used to specify a user password
        /// </summary>
        public const string PARAM_PASSWORD = "password";
        /// <summary>
        /// Name of a parameter accounting for a service name
        /// </summary>
        public const string PARAM_SERVICE_NAME = "name";
        /// <summary>
        /// Name of a parameter accounting for a service starting mode
        /// It can hold one of the ServiceStartMode.Automatic or ServiceStartMode.Manual values
        /// </summary>
        public const string PARAM_START_MODE = "startMode";
        /// <summary>
        /// Name of a parameter accounting for an user name
        /// Only if account property has ServiceAccount.User value it's used to specify an user name
        /// </summary>
        public const string PARAM_USERNAME = "user";

        /// <summary>
        /// System WMI(Windows Management Instrumentaion) service name
        /// </summary>
        public const string SERVICE_NAME_WMI = "winmgmt";

        // Extension of an installation log file.
        private const string EXT_INSTALLATION_LOG = ".InstallLog";

        // Names of all presented installed windows services.
        private static string[] _ServiceNames;
        // Display names of all presented installed windows services.
        private static string[] _ServiceDisplayNames;

        #endregion

        #region Inner structures

        #region class ServiceInstallHelper

        /// <summary>
        /// Helper class for installing and uninstalling a service through class ManagedInstallerClass at specific domain
        /// </summary>
        [Serializable]
        public class ServiceInstallHelper
        {
            // ManagedInstallerClass fully qualified class name
            private const string MANAGED_INSTALLER_CLASS = "System.Configuration.Install.ManagedInstallerClass";
            // A static method name for installing/unistalling a service/services 
            private const string MANAGED_INSTALLER_CLASS_INSTALLHELPER_METHOD = "InstallHelper";
            // System.Configuration.Install assembly name
            private const string SYSTEM_CONFIGURATION_INSTALL_ASSEMBLY = "System.Configuration.Install, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";

            // Parameters for installing/unistalling a service/services
            private string[] _Args;

            #region internal business logic

            /// <summary>
            /// Calling ManagedInstallerClass.InstallHelper method
            /// </summary>
            private void InstallHelperCall()
            {
                // Runs inside the new domain through DoCallBack, so the install assembly is loaded
                // there and released when that domain unloads.
                Assembly asm = AppDomain.CurrentDomain.Load(SYSTEM_CONFIGURATION_INSTALL_ASSEMBLY);

                // _Args is wrapped in an object array so that it reaches InstallHelper as its
                // single string[] parameter. Passed directly, its elements would be taken as
                // separate arguments.
                asm.GetType(MANAGED_INSTALLER_CLASS).InvokeMember(MANAGED_INSTALLER_CLASS_INSTALLHELPER_METHOD, BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public, null, null, new object[] { _Args });
            }

            #endregion

            #region Construction
            /// <summary>
            /// Constructor
            /// </summary>
            public ServiceInstallHelper() { }
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="aArgs">Parameters for installing/unistalling a service/services</param>
            public ServiceInstallHelper(string[] aArgs) {_Args = aArgs;}

            #endregion
            #region public methods

            /// <summary>
            /// Executes method ManagedInstallerClass.InstallHelper with parameter <c>Args</c> at specified application domain
            /// </summary>
            public void Execute()
            {
                AppDomain applicationDomain = null;
                try
                {
                    // The new domain reuses the current evidence and setup information, so base
                    // directory and configuration resolve the same way.
                    applicationDomain = AppDomain.CreateDomain("INSTALL_HELPER_DOMAIN", AppDomain.CurrentDomain.Evidence, AppDomain.CurrentDomain.SetupInformation);
                    // DoCallBack with an instance method carries this object into the new domain,
                    // which is why the class is [Serializable]. _Args travels with it.
                    applicationDomain.DoCallBack(new CrossAppDomainDelegate(this.InstallHelperCall));
                }
                catch (Exception ex)
                {
                    throw new Exceptions.ExceptionWindowsService("Problem occurs while installing/unistalling windows service. Operation wasn't finished.", ex);
                }
                finally
                {
                    // Unloaded on success and on failure, which also releases the assemblies the
                    // installer loaded.
                    if (applicationDomain != null) AppDomain.Unload(applicationDomain);
                }
                // Reached only when the install or uninstall did not throw.
                ServiceNamesUpdate(); // the installed services have changed
            }

            #endregion
            #region public properties

            /// <summary>
            /// Returns/Sets the parameters for installing/unistalling a service/services
            /// </summary>
            public string[] Args
            {
                get { return _Args; }
                set { _Args = value; }
            }
            #endregion
        }
        #endregion

        #endregion

        /// <summary>
        /// Return detailed service info
        /// </summary>
        private static ServiceInfo ServiceInfoGet(string aServiceName)
        {
            // "." selects the local machine.
            IntPtr scmHandle = OpenSCManager(".", null, (int)SCManagerAccess.GENERIC_ALL);
            if (scmHandle == IntPtr.Zero) throw new Win32Exception();
            IntPtr serviceHandle = OpenService(scmHandle, aServiceName, (int)ServiceAccess.QUERY_CONFIG);
            if (serviceHandle == IntPtr.Zero)  throw new Exceptions.ExceptionFramework("Service is not found by name");

            int bytesNeeded = 5;

            QueryServiceConfigStruct qscs = new QueryServiceConfigStruct();
            IntPtr priorConfig = Marshal.AllocCoTaskMem(0);
            // Size probe with an empty buffer. The call is expected to fail and report the
            // required size in bytesNeeded.
            int result = QueryServiceConfig(serviceHandle, priorConfig, 0, ref bytesNeeded);

            // Throws only when the probe both failed and reported no size.
            if (!(result != 0 || bytesNeeded != 0)) throw new Win32Exception();
            ServiceInfo serviceInfo = new ServiceInfo();

            // Allocate needed memory size
            try
            {
                // Allocate memory again
                priorConfig = Marshal.AllocCoTaskMem(bytesNeeded);
                // Query service info
                result = QueryServiceConfig(serviceHandle, priorConfig, bytesNeeded, ref bytesNeeded);
                // if it fails then throw a Win32 exception
                if (result == 0) throw new Win32Exception();

                qscs.binaryPathName = IntPtr.Zero;
                qscs.dependencies = IntPtr.Zero;
                qscs.displayName = IntPtr.Zero;
                qscs.loadOrderGroup = IntPtr.Zero;
                qscs.startName = IntPtr.Zero;

                // Loading of data into service info
                qscs = (QueryServiceConfigStruct)Marshal.PtrToStructure(priorConfig, qscs.GetType());
                // Strings are copied out before the finally block frees the buffer. A null pointer
                // yields null, so absent optional fields come back as null.
                serviceInfo.binaryPathName = Marshal.PtrToStringAuto(qscs.binaryPathName);
                // dependencies is a list separated by nulls. Reading stops at the first null
                // character, so only the first entry is returned.
                serviceInfo.dependencies = Marshal.PtrToStringAuto(qscs.dependencies);
                serviceInfo.displayName = Marshal.PtrToStringAuto(qscs.displayName);
                serviceInfo.loadOrderGroup = Marshal.PtrToStringAuto(qscs.loadOrderGroup);
                serviceInfo.startName = Marshal.PtrToStringAuto(qscs.startName);

                serviceInfo.errorControl = qscs.errorControl;
                serviceInfo.serviceType = qscs.serviceType;
                serviceInfo.startType = qscs.startType;
                serviceInfo.tagID = qscs.tagID;
            }
            finally
            {
                // Runs whether or not the second query succeeded.
                Marshal.FreeCoTaskMem(priorConfig);
                CloseServiceHandle(serviceHandle);
                CloseServiceHandle(scmHandle);
            }

            return serviceInfo;
        }

        private static WindowsServiceStatus WindowsServiceStatusGet(ServiceControllerStatus aStatus)
        {
            // The cast keeps the number, so it is correct only while WindowsServiceStatus uses the
            // same numeric values as ServiceControllerStatus.
            return (WindowsServiceStatus)aStatus;
        }

        /// <summary>
        /// If ServiceNamesUpdate throws here, the type cannot be initialized and every member of
        /// WinServiceUtils becomes unusable.
        /// </summary>
        static WinServiceUtils()
        {
            ServiceNamesUpdate();
        }

        /// <summary>
        /// Returns service startup mode
        /// </summary>
        public static ServiceStartMode ServiceStartUpModeGet(string aServiceName)
        {
            // startType is cast by number: 2 is Automatic, 3 is Manual, 4 is Disabled. Other
            // values pass through unchecked.
            return (ServiceStartMode)ServiceInfoGet(aServiceName).startType;
        }

        /// <summary>
        /// Installs service
        /// </summary>
        /// <param name="aPath">service path</param>
        public static void ServiceInstall(string aPath)
        {
            // The installer takes switches first and the assembly path last, in the form
            // "/name=value".
            new ServiceInstallHelper(new string[] { aPath }).Execute();
        }
        /// <summary>
        /// Installs service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceAccount">account under which the service will work</param>
        public static void ServiceInstall(string aPath, ServiceAccount aServiceAccount)
        {
            // The enum is formatted by name, e.g. "/account=LocalService".
            new ServiceInstallHelper(new string[] { string.Format("/{0}={1}", PARAM_ACCOUNT, aServiceAccount), aPath }).Execute();
        }
        /// <summary>
        /// Installs service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceName">service name</param>
        /// <param name="aUserName">user name which running service</param>
        /// <param name="aPassword">user password</param>
        public static void ServiceInstall(string aPath, string aServiceName, string aUserName, string aPassword)
        {
            // An empty LogFile value stops the installer from writing its log file. The password
            // is passed as a plain command-line style argument.
            new ServiceInstallHelper(new string[] { string.Format("/{0}={1}", PARAM_SERVICE_NAME, aServiceName), string.Format("/{0}={1}", PARAM_ACCOUNT, ServiceAccount.User), string.Format("/{0}={1}", PARAM_LOGFILE, string.Empty), string.Format("/{0}={1}", PARAM_USERNAME, aUserName), string.Format("/{0}={1}", PARAM_PASSWORD, aPassword), aPath }).Execute();
        }
        /// <summary>
        /// Installs service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceName">service name</param>
        /// <param name="aUserName">user name which running service</param>
        /// <param name="aPassword">user password</param>
        /// <param name="aServiceStartMode">service start up mode</param>
        public static void ServiceInstall(string aPath, string aServiceName, string aUserName, string aPassword, ServiceStartMode aServiceStartMode)
        {
            new ServiceInstallHelper(new string[] { string.Format("/{0}={1}", PARAM_SERVICE_NAME, aServiceName), string.Format("/{0}={1}", PARAM_ACCOUNT, ServiceAccount.User), string.Format("/{0}={1}", PARAM_LOGFILE, string.Empty), string.Format("/{0}={1}", PARAM_USERNAME, aUserName), string.Format("/{0}={1}", PARAM_PASSWORD, aPassword), string.Format("/{0}={1}", PARAM_START_MODE, aServiceStartMode), aPath }).Execute();
        }
        /// <summary>
        /// Installs service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceName">service name</param>
        /// <param name="aUserName">user name which running service</param>
        /// <param name="aPassword">user password</param>
        /// <param name="aLogFilePath">log file path where the result will write. The extension '.InstallLog' will add automaticly</param>
        public static void ServiceInstall(string aPath, string aServiceName, string aUserName, string aPassword, string aLogFilePath)
        {
            new ServiceInstallHelper(new string[] { string.Format("/{0}={1}", PARAM_SERVICE_NAME, aServiceName), string.Format("/{0}={1}", PARAM_ACCOUNT, ServiceAccount.User), string.Format("/{0}={1}", PARAM_LOGFILE, aLogFilePath), string.Format("/{0}={1}", PARAM_USERNAME, aUserName), string.Format("/{0}={1}", PARAM_PASSWORD, aPassword), aPath }).Execute();
        }
        /// <summary>
        /// Installs service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceName">service name</param>
        /// <param name="aServiceAccount">account under which the service will work</param>
        /// <param name="aUserName">user name which running service</param>
        /// <param name="aPassword">user password</param>
        public static void ServiceInstall(string aPath, string aServiceName, ServiceAccount aServiceAccount, string aUserName, string aPassword)
        {
            // No LogFile switch is passed here, so the installer writes its default log.
            new ServiceInstallHelper(new string[] { string.Format("/{0}={1}", PARAM_SERVICE_NAME, aServiceName), string.Format("/{0}={1}", PARAM_ACCOUNT, aServiceAccount), string.Format("/{0}={1}", PARAM_USERNAME, aUserName), string.Format("/{0}={1}", PARAM_PASSWORD, aPassword), aPath }).Execute();
        }
        /// <summary>
        /// Installs service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceName">service name</param>
        /// <param name="aServiceAccount">account under which the service will work</param>
        /// <param name="aUserName">user name which running service</param>
        /// <param name="aPassword">user password</param>
        /// <param name="aStartMode">service start up mode</param>
        public static void ServiceInstall(string aPath, string aServiceName, ServiceAccount aServiceAccount, string aUserName, string aPassword, ServiceStartMode aStartMode)
        {
            new ServiceInstallHelper(new string[] { string.Format("/{0}={1}", PARAM_SERVICE_NAME, aServiceName), string.Format("/{0}={1}", PARAM_ACCOUNT, aServiceAccount), string.Format("/{0}={1}", PARAM_USERNAME, aUserName), string.Format("/{0}={1}", PARAM_PASSWORD, aPassword), string.Format("/{0}={1}", PARAM_START_MODE, aStartMode), aPath }).Execute();
        }

        /// <summary>
        /// Specified service is installed or not
        /// </summary>
        /// <param name="aServiceName">service name</param>
        public static bool ServiceInstalledCheck(string aServiceName)
        {
            // The name is lowercased to match the cache, which makes the check case-insensitive
            // and based on the last refresh. A null name throws.
            return Array.BinarySearch<string>(_ServiceNames, aServiceName.ToLower()) >= 0;
        }
        /// <summary>Specified service name is used or not
        /// </summary>
        /// <param name="aServiceDisplayName">Service name</param>
        /// <returns>true - specified name is used as a service name</returns>
        public static bool ServiceDisplayNameUsedCheck(string aServiceDisplayName)
        {
            return Array.BinarySearch<string>(_ServiceDisplayNames, aServiceDisplayName.ToLower()) >= 0;
        }

        /// <summary>
        /// Windows services names updatin
        /// </summary>
        public static void ServiceNamesUpdate()
        {
            // The two arrays are sorted independently, so the same index does not refer to the
            // same service in both.
            try
            {
                List<string> lServicesNames = new List<string>();
                List<string> lServicesDisplayNames = new List<string>();
                foreach (ServiceController sc in ServiceController.GetServices())
                {
                    lServicesNames.Add(sc.ServiceName.ToLower());
                    lServicesDisplayNames.Add(sc.DisplayName.ToLower());
                }
                _ServiceNames = lServicesNames.ToArray();
                _ServiceDisplayNames = lServicesDisplayNames.ToArray();
                // BinarySearch in the two check methods relies on this ordering.
                Array.Sort<string>(_ServiceNames);
                Array.Sort<string>(_ServiceDisplayNames);
            }
            catch (Win32Exception e)
            {
                // Only Win32Exception is wrapped; other exceptions pass through unchanged.
                throw new Exceptions.ExceptionWin32(e.Message, e);
            }
        }

        /// <summary>
        /// Returns service status based on specified service name
        /// </summary>
        public static WindowsServiceStatus ServiceStatusGet(string aServiceName)
        {
            if (ServiceInstalledCheck(aServiceName))
            {
                foreach (ServiceController controller in ServiceController.GetServices())
                {
                    // This comparison is case-sensitive, unlike the check above. A name that
                    // differs only in case passes the check but ends in NotInstalled.
                    if (controller.ServiceName == aServiceName)
                    {
                        return WinServiceUtils.WindowsServiceStatusGet(controller.Status);
                    }
                }
            }

            return WindowsServiceStatus.NotInstalled;
        }

        /// <summary>
        /// Starts service
        /// </summary>
        public static void ServiceStart(string aServiceName)
        {
            if (ServiceInstalledCheck(aServiceName))
            {
                foreach (ServiceController controller in ServiceController.GetServices())
                {
                    // Case-sensitive, as in ServiceStatusGet. A name differing only in case
                    // reaches the not-installed exception below.
                    if (controller.ServiceName == aServiceName)
                    {
                        try
                        {
                            // Start is allowed only from Stopped, and it does not wait for
                            // Running. The status exception is caught just below and wrapped like
                            // any other failure.
                            if (controller.Status == ServiceControllerStatus.Stopped) controller.Start();
                            else throw new Exceptions.ExceptionFramework(string.Format("Cannot start service {0} because it's status is {1}", aServiceName, controller.Status));
                        }
                        catch (Exception e)
                        {
                            throw new Exceptions.ExceptionWindowsService(string.Format("Cannot start service {0}.", aServiceName), e);
                        }
                        return;
                    }
                }
            }
            throw new Exceptions.ExceptionWindowsService(string.Format("Cannot start service {0} because it is not installed.", aServiceName));
        }
        /// <summary>
        /// Stops service
        /// </summary>
        public static void ServiceStop(string aServiceName)
        {
            if (ServiceInstalledCheck(aServiceName))
            {
                foreach (ServiceController controller in ServiceController.GetServices())
                {
                    if (controller.ServiceName == aServiceName)
                    {
                        try
                        {
                            // Stop is refused while Stopped or StartPending; every other status,
                            // including Paused, is stopped.
                            if (controller.Status != ServiceControllerStatus.Stopped && controller.Status != ServiceControllerStatus.StartPending)
                            {
                                controller.Stop();
                                // No timeout, so this blocks until the service reports Stopped.
                                controller.WaitForStatus(ServiceControllerStatus.Stopped);
                                System.Threading.Thread.Sleep(1000);
                            }
                            else throw new Exceptions.ExceptionFramework(string.Format("Cannot stop service {0} because it's status is {1}", aServiceName, controller.Status));
                        }
                        catch (Exception e)
                        {
                            throw new Exceptions.ExceptionWindowsService(string.Format("Cannot stop service {0}.", aServiceName), e);
                        }
                        return;
                    }
                }
            }
            throw new Exceptions.ExceptionWindowsService(string.Format("Cannot stop service {0} because it is not installed.", aServiceName));
        }
        /// <summary>
        /// Unistalls service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceName">service name</param>
        public static void ServiceUninstall(string aPath, string aServiceName)
        {
            // "/u" must come before the other arguments to select uninstall. An empty LogFile
            // value suppresses the log.
            new ServiceInstallHelper(new string[] { "/u", string.Format("/{0}={1}", PARAM_SERVICE_NAME, aServiceName), string.Format("/{0}={1}", PARAM_LOGFILE, string.Empty), aPath }).Execute();
        }
        /// <summary>
        /// Unistalls service
        /// </summary>
        /// <param name="aPath">service path</param>
        /// <param name="aServiceName">service name</param>
        /// <param name="aLogFilePath">log file path where the result will write. The extension '.InstallLog' will add automaticly</param>
        public static void ServiceUninstall(string aPath, string aServiceName, string aLogFilePath)
        {
            new ServiceInstallHelper(new string[] { "/u", string.Format("/{0}={1}", PARAM_SERVICE_NAME, aServiceName), string.Format("/{0}={1}", PARAM_LOGFILE, aLogFilePath), aPath }).Execute();
        }
    }
}
