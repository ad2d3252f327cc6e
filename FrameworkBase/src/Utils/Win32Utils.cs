/*
 * Wraps Windows security and firewall tasks in static helpers, with no state kept between calls.
 * WindowsSecurityManager adds access rules to the ACLs of directories, files and registry keys,
 * reports on the identity the code runs under, and logs in a supplied account through
 * Win32Utils.LogonUserNetwork to test its local roles. The ACL setters catch every exception and
 * pass it to Tracer.Write, so callers get no sign of failure. WindowsFirewallUtils registers a
 * program in the current firewall profile through COM and reports failure as false. UserInfo is
 * the read-only record that UserInfoGet returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security.AccessControl;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Windows.Forms;
using FrameworkBase.Log;
using NetFwTypeLib;

namespace FrameworkBase.Utils
{
    /// <summary>
    /// Each method reads the security descriptor, changes it and writes it back within the one
    /// call; nothing is cached, so repeated calls keep adding rules to whatever is there.
    /// </summary>
    public static class WindowsSecurityManager
    {
        /// <summary>
        /// Imposta Sicurezza full control per in determinato Identity per una Directory
        /// </summary>
        public static void DirFullControlAllow(string aDirectoryPath, string aIdentity)
        {
            // Grants FullControl on the directory itself and, through the inheritable rule that
            // DirACLSet also adds, on the subdirectories and files beneath it.
            DirACLSet( aDirectoryPath, aIdentity, FileSystemRights.FullControl, AccessControlType.Allow);
        }
        /// <summary>
        /// Imposta Sicurezza full control per in determinato Identity per un file
        /// </summary>
        public static void FileFullControlAllow(string aFilePath, string aIdentity)
        {
            // Only the file itself is affected, since FileACLSet adds a single rule without
            // inheritance flags.
            FileACLSet( aFilePath, aIdentity, FileSystemRights.FullControl, AccessControlType.Allow);
        }
        /// <summary>
        /// Imposta Sicurezza su di una Directory di Windows x determinato Identity
        /// </summary>
        public static void DirACLSet(string aDirectoryPath, string aIdentity, FileSystemRights aRights, AccessControlType aAccessType)
        {
            try
            {
                // A missing directory is skipped silently: no rule is added, nothing is logged and
                // the caller cannot tell this from success.
                if (Directory.Exists(aDirectoryPath))
                {
                    DirectoryInfo myDirectoryInfo = new DirectoryInfo(aDirectoryPath);
                    DirectorySecurity myDirectorySecurity = myDirectoryInfo.GetAccessControl();
                    // This rule has no inheritance flags, so it applies to the directory object
                    // alone.
                    myDirectorySecurity.AddAccessRule(new FileSystemAccessRule(aIdentity, aRights, aAccessType));
                    // InheritOnly with ContainerInherit and ObjectInherit means this rule does not
                    // apply to the directory but flows to every subdirectory and file below it, so
                    // together the two rules cover the whole tree; AddAccessRule merges into the
                    // existing ACL instead of replacing it.
                    myDirectorySecurity.AddAccessRule(new FileSystemAccessRule(aIdentity, aRights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, aAccessType));
                    // Nothing changes on disk until the modified descriptor is written back here;
                    // this call needs the right to change permissions on the directory, and any
                    // exception it raises ends in the catch below.
                    myDirectoryInfo.SetAccessControl(myDirectorySecurity);
                }
            }
            catch (Exception Err)
            {
                // Any exception, for instance an identity string that cannot be mapped to an
                // account, is logged and swallowed here.
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "WindowsSecurityManager.DirACLSet.catch.1", Err);
            }
        }
        /// <summary>
        /// Imposta Sicurezza file Directory di Windows x determinato Identity
        /// </summary>
        public static void FileACLSet(string aFilePath, string aIdentity, FileSystemRights aRights, AccessControlType aAccessType)
        {
            try
            {
                // As with directories, a missing file is skipped without any log entry.
                if ( File.Exists(aFilePath))
                {
                    FileInfo myFileInfo = new FileInfo(aFilePath);
                    FileSecurity myFileSecurity = myFileInfo.GetAccessControl();
                    myFileSecurity.AddAccessRule(new FileSystemAccessRule(aIdentity, aRights, aAccessType));
                    // The new rule is merged into the file's existing ACL and takes effect only
                    // once it is written back here.
                    myFileInfo.SetAccessControl(myFileSecurity);
                }
            }
            catch (Exception Err)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "WindowsSecurityManager.DirACLSet.catch.1", Err);
            }
        }
        /// <summary>
        /// Imposta Sicurezza full control per un determinato Identity per una RegKey
        /// </summary>
        public static void RegKeyFullControlAllow(RegistryKey aKey, string aIdentity)
        {
                RegKeyACLSet(aKey,  aIdentity, RegistryRights.FullControl, AccessControlType.Allow);
        }
        /// <summary>
        /// Imposta Sicurezza su di una REgkey di Windows x determinato Identity
        /// </summary>
        public static void RegKeyACLSet(RegistryKey aKey, string aIdentity, RegistryRights aRights, AccessControlType aAccessType)
        {
            try
            {
                // aKey is used as given with no null check; a null key, or one opened without the
                // access needed to read or change its security, throws and is logged by the catch.
                RegistrySecurity aRegistrySecurity = aKey.GetAccessControl();
                aRegistrySecurity.AddAccessRule(new RegistryAccessRule(aIdentity, aRights, aAccessType));
                // As for directories, the first rule covers aKey itself and this InheritOnly rule
                // reaches its subkeys without applying to aKey.
                aRegistrySecurity.AddAccessRule(new RegistryAccessRule(aIdentity, aRights, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, aAccessType));
                aKey.SetAccessControl(aRegistrySecurity);
            }
            catch (Exception Err)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "WindowsSecurityManager.RegKeyACLSet.catch.1", Err);
            }
        }
        /// <summary>
        /// ritorna FULL_USER_NAME, cioè DOMAIN_NAME\USER_NAME, del'utente attualmente loggato sul OS
        /// </summary>
        public static string FullLoggedUsername
        {
            get
            {
                // Joins domain and user with a backslash, so domain OFFICE and user builder give
                // OFFICE\builder; on a machine outside a domain the domain part is the machine
                // name.
                return string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);
            }
        }
        /// <summary>
        /// ritorna true - vuol dire che il'utente con cui si è connessi a Windows NT è un amministratore di local machine
        /// </summary>
        public static bool LoggedAsAdminCheck()
        {
            bool isCurrentUserAdmin = false;
            // The role test runs on the token that WindowsIdentity.GetCurrent returns, so the
            // answer follows the running code's Windows token, including any impersonation, rather
            // than a lookup by account name.
            WindowsIdentity currentUserId = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(currentUserId);
            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                isCurrentUserAdmin = true;
            }
            return isCurrentUserAdmin;
        }

        /// <summary>
        /// ritorna true - vuol dire che il'utente con cui si è connessi a Windows NT è Local System 
        /// </summary>
        public static bool LoggedAsLocalSystemCheck()
        {
            // IsSystem is true only when the token belongs to the LocalSystem account.
            return WindowsIdentity.GetCurrent().IsSystem;
        }

        /// <summary>
        /// Autentica l'utente passato e testa (Result) se può essere amministratore in machine locale
        /// </summary>
        public static bool?  UserIsLocalAdminCheck(string aUserName, string aDomain, string aPassword, out IIdentity aUserIdentity)
        {
            // A null principal from LogonUserNetwork is read as a failed logon, which gives three
            // outcomes: null when the credentials did not yield a principal, otherwise true or
            // false from the Administrator role test; aUserIdentity is assigned in both branches,
            // as an out parameter requires.
            WindowsPrincipal WUser = Win32Utils.LogonUserNetwork(aUserName, aDomain, aPassword);
            if (WUser == null)
            {
                aUserIdentity = null;
                return null;
            }
            else
            {
                aUserIdentity = WUser.Identity;
                return WUser.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
        /// <summary>
        /// Restituisce informazioni su di un utente: esiste, è user e/o administratore
        /// </summary>
        public static UserInfo UserInfoGet(string aUserName, string aDomain, string aPassword)
        {
            WindowsPrincipal WUser = Win32Utils.LogonUserNetwork(aUserName, aDomain, aPassword);
            // A failed logon yields UserInfo(false): UserName null and every flag false; a
            // successful one records the identity's name plus the Administrator and User role
            // tests.
            if (WUser == null) return new UserInfo( false);
            else return new UserInfo(WUser.Identity.Name, true, WUser.IsInRole(WindowsBuiltInRole.Administrator), WUser.IsInRole(WindowsBuiltInRole.User));
        }
    }
    /// <summary>
    /// Utlity di gestione Windows Firewall
    /// </summary>
    public static class WindowsFirewallUtils
    {
        /// <summary>
        /// Returns true once aApplicationPath has been added as an enabled authorized application
        /// named aTitle in the current profile, and false when the file is missing or any COM call
        /// throws.
        /// </summary>
        public static bool AuthorizedApplicationAdd(string aTitle, string aApplicationPath)
        {
            // The file check comes before any COM object is created, so there is nothing to
            // release on this path.
            if (!File.Exists( aApplicationPath)) return false;
            // Declared outside the try so the finally can release whichever COM objects were
            // created before an exception.
            INetFwMgr mgr = null;
            INetFwPolicy policy = null;
            INetFwProfile profile = null;
            INetFwAuthorizedApplication application = null;
            try
            {
                // The manager is created late-bound from its ProgID, and the local policy and
                // current profile are reached through it.
                mgr = (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwMgr"));
                policy = mgr.LocalPolicy;
                profile = policy.GetProfileByType(NET_FW_PROFILE_TYPE_.NET_FW_PROFILE_CURRENT);
                foreach (INetFwAuthorizedApplication app in profile.AuthorizedApplications)
                {
                    try
                    {
                        // string.Equals compares ordinally and case-sensitively, so a registered
                        // path that differs only in letter case is not treated as a match.
                        if (string.Equals(app.ProcessImageFileName, aApplicationPath))
                        {
                            profile.AuthorizedApplications.Remove(app.Name);
                            // Breaking right after the removal stops the loop from going on over a
                            // collection that has just changed, so at most one existing entry is
                            // removed and the new one replaces it.
                            break;
                        }
                    }
                    finally
                    {
                        // Every enumerated entry is released once it has been examined, including
                        // the matched one after its removal.
                        if (app != null) Marshal.ReleaseComObject(app);
                    }
                }
                application = (INetFwAuthorizedApplication)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication"));
                application.Name = aTitle;
                application.IpVersion = NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                application.ProcessImageFileName = aApplicationPath;
                // Any IP version, remote addresses "*" and scope all leave the program reachable
                // from every address.
                application.RemoteAddresses = "*";
                application.Enabled = true;
                application.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                profile.AuthorizedApplications.Add(application);
            }
            catch
            {
                // Any exception turns into false; the finally still runs and releases the COM
                // objects before the value reaches the caller.
                return false;
            }
            finally
            {
                if (mgr != null) Marshal.ReleaseComObject(mgr);
                if (policy != null) Marshal.ReleaseComObject(policy);
                if (profile != null) Marshal.ReleaseComObject(profile);
                if (application != null) Marshal.ReleaseComObject(application);
            }
            // Reached only when every call in the try completed.
            return true;
        }
    }
    /// <summary>
    /// Informazioni non parametriche su di un utente: esiste, è user e/o administratore
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Leaves UserName null and all three flags false, the same state as UserInfo(false).
        /// </summary>
        public UserInfo()
        {
            m_IsValidUser = false;
            m_IsAdmin = false;
            m_IsUser = false;
        }
        public UserInfo(bool aIsValidUser)
        {
            m_IsValidUser = aIsValidUser;
            m_IsAdmin = false;
            m_IsUser = false;
        }

        public UserInfo(string aUserName, bool aIsValidUser, bool aIsAdmin, bool aIsUser)
        {
            m_UserName = aUserName;
            m_IsValidUser = aIsValidUser;
            m_IsAdmin = aIsAdmin;
            m_IsUser = aIsUser;

        }
        /// <summary>
        /// These fields are set only by the constructors and exposed through get-only properties,
        /// so a UserInfo cannot change after it is built.
        /// </summary>
        private string  m_UserName;
        /// <summary>
        /// Nome dell'utente
        /// </summary>
        public string UserName
        {
            get
            {
                return m_UserName;
            }
        }
        private bool m_IsValidUser;
        public bool IsValidUser
        {
            get
            {
                return m_IsValidUser;
            }
        }
        private bool m_IsAdmin;
        public bool IsAdmin
        {
            get
            {
                return m_IsAdmin;
            }
        }
        private bool m_IsUser;
        public bool IsUser
        {
            get
            {
                return m_IsUser;
            }
        }       

    }
}
