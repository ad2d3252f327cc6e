/*
 * Provides Active Directory lookups over System.DirectoryServices and the ActiveDs name
 * translator: whether a group or user exists, the users of a group, the groups of a user, the
 * forest's domain names, and a user's contact fields. Callers pass a short account name and a
 * domain; NameTranslate turns them into a distinguished name (DN), which is then bound over LDAP.
 * Names read back from the directory go through NameFromADTranslate to the DOMAIN\login form, are
 * lowercased, and keep only the part after the backslash. Each public method logs and rethrows
 * authentication failures as ExceptionActiveDirectory; it logs any other exception and returns
 * false, null or the list built so far.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Authentication;
using System.Text;
using ActiveDs;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;

namespace FrameworkBase.Utils
{
    /// <summary>
    /// Класс вспомогательных методов для работы с Active Directory.
    /// </summary>
    public static class ADUtils
    {

        private enum GroupType
            : int
        {
            gtGlobalSecurity = -2147483646,
            gtLocalSecurity = -2147483644,
            gtUniversalSecurity = -2147483640
        }

        private const string AUTH_ERROR_MESSAGE = "User under whom executing process is impersonated has no rights to view domain info.";
        /// <summary>
        /// The LDAP prefix binds to a domain controller. The GC prefix is used only by
        /// SubDomainNamesGet, to query the forest through the global catalog.
        /// </summary>
        private const string LDAP_PROTOCOL = "LDAP://";
        private const string GLOBAL_CATALOG = "GC://";
        private const string METHOD_GET = "Get";
        private const string METHOD_GET_INFO_EX = "GetInfoEx";
        private const string PROPERTY_CN = "cn";
        private const string PROPERTY_DISTINGUISHED_NAME = "distinguishedName";
        private const string PROPERTY_MEMBER = "member";
        private const string PROPERTY_MEMBEROF = "memberOf";
        private const string PROPERTY_NAME = "name";
        private const string PROPERTY_OBJECT_CATEGORY = "objectCategory";
        private const string PROPERTY_OBJECT_CLASS = "objectClass";
        private const string PROPERTY_OBJECT_SID = "objectSid";
        private const string PROPERTY_PRIMARY_GROUP_ID = "primaryGroupID";
        private const string PROPERTY_PRIMARY_GROUP_TOKEN = "primaryGroupToken";
        private const string PROPERTY_ROOT_DOMAIN_NAMING_CONTEXT = "rootDomainNamingContext";
        private const string PROPERTY_SAMACCOUNT_NAME = "sAMAccountName";
        private const string PROPERTY_MAIL = "mail";
        private const string PROPERTY_GIVEN_NAME = "givenname";
        private const string PROPERTY_SN = "sn";
        private const string PROPERTY_TELEPHONE = "telephoneNumber";
        private const string PROPERTY_GROUP_TYPE = "groupType";
        private const string ROOT_DSE = "RootDSE";

        /// <summary>
        /// Splits a translated "domain\login" name; index 1 of the result is the login. A
        /// translated name with no backslash makes that index throw, which the public wrapper logs.
        /// </summary>
        private static readonly char[] DOMAIN_SEPARATOR = new[] { '\\' };

        #region Приватные методы

        /// <summary>
        /// Returns the domain part of a DN, starting at the first ",DC=", which is matched
        /// case-insensitively. For example, "CN=Ann,OU=Staff,DC=corp,DC=local" gives
        /// "DC=corp,DC=local". If no ",DC=" is present, IndexOf returns -1, the start becomes 0,
        /// and the whole string comes back.
        /// </summary>
        private static string ADDomainNameGet(string aADPath)
        {
            return aADPath.Substring(aADPath.IndexOf(",DC=", StringComparison.OrdinalIgnoreCase) + 1);
        }

        /// <summary>
        /// Преобразовывает бинарный SID пользователя в форматированную строку.
        /// </summary>
        private static string BuildOctetString(byte[] aBytes)
        {
            // Escapes every byte as a backslash plus two uppercase hex digits, the form an LDAP
            // filter needs to match a binary attribute. For example, bytes 0x01 and 0x05 become
            // "\01\05". An empty array gives an empty string.
            var sb = new StringBuilder();
            for (int i = 0; i < aBytes.Length; i++)
                sb.AppendFormat(@"\{0}", aBytes[i].ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Возвращает список пользователей указанной группы, включая рекурсивные пользователи
        /// вложенных групп.
        /// </summary>
        /// <param name="aGroup">Группа.</param>
        /// <param name="aDomain">Домен.</param>
        /// <param name="aGroupsVisited">Paths of the groups already read.</param>
        /// <returns>Список пользователей указанной группы.</returns>
        private static List<string> GroupUsersGet(DirectoryEntry aGroup, string aDomain, HashSet<string> aGroupsVisited)
        {
            // The list holds lowercased logins with no domain. Contains keeps each login once, so
            // a user reached through several nested groups appears a single time.
            var list = new List<string>();
            // The group's path is recorded before its members are walked. Because of this, a group
            // that contains itself, directly or through a cycle, is not entered again. The set is
            // shared across the whole recursion, so each group is expanded at most once per
            // top-level call.
            aGroupsVisited.Add(aGroup.Path);
            // The member attribute holds the DNs of direct members. Each DN is bound on its own to
            // read its objectClass, and the using block disposes that binding after the check.
            foreach (string member in aGroup.Properties[PROPERTY_MEMBER])
            {
                using (var memberEntry = new DirectoryEntry(LDAP_PROTOCOL + member))
                {
                    if (IsUser(memberEntry))
                    {
                        // The DN is turned into DOMAIN\login form with the caller's domain as the
                        // fallback, then trimmed and lowercased so that comparisons match
                        // regardless of case.
                        string name = NameFromADTranslate(aDomain, (string) memberEntry.Properties[PROPERTY_DISTINGUISHED_NAME][0]).Trim().ToLower();
                        name = name.Split(DOMAIN_SEPARATOR)[1];
                        if (!list.Contains(name))
                            list.Add(name);
                    }
                    else if (IsGroup(memberEntry) && !aGroupsVisited.Contains(memberEntry.Path))
                    {
                        // Logins from a nested group are merged into this list with the same
                        // duplicate check.
                        var subList = GroupUsersGet(memberEntry, aDomain, aGroupsVisited);
                        foreach (string subMember in subList)
                            if (!list.Contains(subMember))
                                list.Add(subMember);
                    }
                }
            }

            // primaryGroupToken is a constructed attribute, so GetInfoEx has to load it into the
            // cache before Get can read it. Without this call, the Get on the next line has no
            // value to return.
            aGroup.Invoke(METHOD_GET_INFO_EX, new object[] { new object[] { PROPERTY_PRIMARY_GROUP_TOKEN }, 0 });
            int groupToken = (int) aGroup.Invoke(METHOD_GET, PROPERTY_PRIMARY_GROUP_TOKEN);
            using (var domainEntry = new DirectoryEntry(string.Format("{0}{1}", LDAP_PROTOCOL, aDomain)))
            using (var searcher = new DirectorySearcher(domainEntry))
            {
                // Users whose primary group is this group are found through their primaryGroupID,
                // which must equal the group's token. The whole domain is searched for them. For
                // example, with a token of 513 the filter is
                // "(&(objectCategory=user)(primaryGroupID=513))".
                searcher.Filter = string.Format("(&({0}=user)({1}={2}))", PROPERTY_OBJECT_CATEGORY, PROPERTY_PRIMARY_GROUP_ID, groupToken);
                searcher.PropertiesToLoad.Add(PROPERTY_DISTINGUISHED_NAME);
                var res = searcher.FindAll();
                
                if (res != null)
                {
                    foreach (SearchResult rs in res)
                    {
                        // Primary-group members are normalized exactly like the direct members
                        // above, so the two sources share the same duplicate check.
                        string name = NameFromADTranslate(aDomain, (string)rs.Properties[PROPERTY_DISTINGUISHED_NAME][0]).Trim().ToLower();
                        name = name.Split(DOMAIN_SEPARATOR)[1];
                        
                        if (!list.Contains(name))
                            list.Add(name);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Проверяет, является ли директория пользователем, т.е. объектом типа "user".
        /// </summary>
        /// <param name="aEntry">Узел в Active Directory.</param>
        /// <returns><b>true</b> - является, <b>false</b> - нет.</returns>
        private static bool IsUser(DirectoryEntry aEntry)
        {
            // objectClass is multi-valued and holds the whole class chain, so every value is
            // checked. The match ignores surrounding spaces and case.
            foreach (string objectClass in aEntry.Properties[PROPERTY_OBJECT_CLASS])
                if (objectClass.Trim().ToLower() == "user")
                    return true;
            return false;
        }

        /// <summary>
        /// Works the same way as IsUser, but looks for the value "group" in objectClass.
        /// </summary>
        private static bool IsGroup(DirectoryEntry aEntry)
        {
            foreach (string objectClass in aEntry.Properties[PROPERTY_OBJECT_CLASS])
                if (objectClass.Trim().ToLower() == "group")
                    return true;
            return false;
        }

        /// <summary>
        /// Преобразует имя из формата AD к DOMAIN\LOGIN.
        /// </summary>
        /// <param name="aDomain">Домен.</param>
        /// <param name="aADName">Имя в формате AD.</param>
        /// <returns>Имя в формате DOMAIN\LOGIN.</returns>
        private static string NameFromADTranslate(string aDomain, string aADName)
        {
            // The translation is tried first through the overload that is initialized without a
            // domain. Only if that attempt throws is it repeated with the translator initialized
            // for aDomain.
            try
            {
                return NameFromADTranslate(aADName);
            }
            catch (Exception ex)
            {
                IADsNameTranslate translater = null;
                try
                {
                    translater = new NameTranslateClass();
                    translater.Init(1, aDomain);
                    translater.Set(1, aADName);
                    return translater.Get(3);
                }
                catch (Exception exx)
                {
                    // If the fallback also fails, the thrown exception carries the fallback's
                    // error text as its message and the first failure as its inner exception.
                    throw new Exception(exx.ToString(), ex);
                }
                finally
                {
                    // The translator is a COM object, so it is released explicitly on every path,
                    // including after a successful return.
                    if (translater != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(translater);
                }
            }
        }

        /// <summary>
        /// Преобразует имя из формата AD к DOMAIN\LOGIN.
        /// </summary>
        /// <param name="aADName">Имя в формате AD.</param>
        /// <returns>Имя в формате DOMAIN\LOGIN.</returns>
        private static string NameFromADTranslate(string aADName)
        {
            // Initializes the translator without naming a domain and converts a DN into
            // DOMAIN\login form. Any failure propagates to the caller, which for the two-argument
            // overload triggers its domain-specific retry.
            IADsNameTranslate translater = null;
            try
            {
                translater = new NameTranslateClass();
                translater.Init(3, "");
                translater.Set(1, aADName);
                return translater.Get(3);
            }
            finally
            {
                if (translater != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(translater);
            }
        }

        /// <summary>
        /// Преобразует имя их формата DOMAIN\LOGIN к формату AD
        /// </summary>
        /// <param name="aDomain">Домен.</param>
        /// <param name="aName">Имя в формате DOMAIN\LOGIN.</param>
        /// <returns>Имя в формате AD.</returns>
        private static string NameTranslate(string aDomain, string aName)
        {
            // Builds "domain\name" from the two parts. For example, "corp" and "ivanov" become
            // "corp\ivanov", which is then translated into a DN.
            string domainAccountName = string.Format("{0}\\{1}", aDomain, aName);
            try
            {
                // The translation is tried first without naming a domain. If it fails, the block
                // below retries with the translator initialized for aDomain and combines both
                // errors in the same way NameFromADTranslate does.
                return NameTranslate(domainAccountName);
            }
            catch (Exception ex)
            {
                IADsNameTranslate translater = null;
                try
                {
                    translater = new NameTranslateClass();

                    translater.Init(1, aDomain);
                    translater.Set(3, domainAccountName);
                    return translater.Get(1);
                }
                catch (Exception exx)
                {
                    throw new Exception(exx.ToString(), ex);
                }
                finally
                {
                    if (translater != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(translater);
                }
            }
        }

        /// <summary>
        /// Преобразует имя их формата DOMAIN\LOGIN к формату AD
        /// </summary>
        /// <param name="aNetBiosName">Имя в формате DOMAIN\LOGIN.</param>
        /// <returns>Имя в формате AD.</returns>
        private static string NameTranslate(string aNetBiosName)
        {
            // Does the reverse of the one-argument NameFromADTranslate: a DOMAIN\login name goes
            // in and a DN comes out. Exceptions propagate, and the COM object is always released.
            IADsNameTranslate translater = null;
            try
            {
                translater = new NameTranslateClass();
                translater.Init(3, "");
                translater.Set(3, aNetBiosName);
                return translater.Get(1);
            }
            finally
            {
                if (translater != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(translater);
            }
        }

        /// <summary>
        /// Returns the first value of a property, or null if reading it throws for any reason. An
        /// attribute absent from the entry makes index 0 throw, so a missing field comes back as
        /// null.
        /// </summary>
        private static object PropertyTryGet(DirectoryEntry aDirectoryEntry, string aPropertyName)
        {
            try
            {
                return aDirectoryEntry.Properties[aPropertyName][0];
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region Публичные методы

        /// <summary>
        /// Проверяет существование группы.
        /// </summary>
        /// <param name="aDomain">Домен.</param>
        /// <param name="aGroupName">Имя группы.</param>
        /// <returns><b>true</b> - группа существует, <b>false</b> - нет.</returns>
        public static bool GroupsExistsCheck(string aGroupName, string aDomain)
        {
            try
            {
                // The group name is first resolved to a DN, then bound. The method returns true
                // only when that object's objectClass includes "group". Translation or binding
                // errors other than authentication are logged, and the method returns false.
                using (var entry = new DirectoryEntry(LDAP_PROTOCOL + NameTranslate(aDomain, aGroupName)))
                    return IsGroup(entry);
            }
            catch (AuthenticationException ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.GroupsExistsCheck()", AUTH_ERROR_MESSAGE, ex);
                throw new ExceptionActiveDirectory(AUTH_ERROR_MESSAGE, ex);
            }
            catch (Exception ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.GroupsExistsCheck()", ex);
            }
            return false;
        }

        /// <summary>
        /// Возвращает список пользователей указанной группы, включая рекурсивные пользователи
        /// вложенных групп.
        /// </summary>
        /// <param name="aGroupName">Имя группы.</param>
        /// <param name="aDomain">Домен.</param>
        /// <returns>Список пользователей указанной группы.</returns>
        public static List<string> GroupUsersGet(string aGroupName, string aDomain)
        {
            try
            {
                // A case-insensitive set of visited paths is passed into the recursive overload.
                // Its result is copied into this list, which skips any duplicates.
                var list = new List<string>();

                string groupTranslatedName = NameTranslate(aDomain, aGroupName);
                // The group's own "DC=..." domain part becomes the search base for primary-group
                // members and the fallback domain for name translation.
                string domain = ADDomainNameGet(groupTranslatedName);
                using (var group = new DirectoryEntry(LDAP_PROTOCOL + groupTranslatedName))
                    foreach (var user in GroupUsersGet(group, domain, new HashSet<string>(StringComparer.OrdinalIgnoreCase)))
                        if (!list.Contains(user))
                            list.Add(user);
                return list;
            }
            catch (AuthenticationException ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.GroupUserGet()", AUTH_ERROR_MESSAGE, ex);
                throw new ExceptionActiveDirectory(AUTH_ERROR_MESSAGE, ex);
            }
            catch (Exception ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.GroupUserGet()", ex);
            }
            // Reached only when a non-authentication error was logged, so null here means failure,
            // as opposed to an empty group.
            return null;
        }

        /// <summary>
        /// Возвращает список имен доменов организации Global Catalog.
        /// </summary>
        /// <returns>Список имен доменов.</returns>
        public static List<string> SubDomainNamesGet()
        {
            // The list is created outside the try block. A failure partway through the loop
            // therefore returns the domains collected up to that point.
            var list = new List<string>();
            try
            {
                using (var rootDSE = new DirectoryEntry(GLOBAL_CATALOG + ROOT_DSE))
                {
                    // Reading RootDSE from the global catalog yields the forest root's naming
                    // context. Searching under it through GC finds the domainDNS objects of every
                    // domain in the forest.
                    string rootPath = GLOBAL_CATALOG + rootDSE.Properties[PROPERTY_ROOT_DOMAIN_NAMING_CONTEXT].Value;
                    using (var root = new DirectoryEntry(rootPath))
                    using (var searcher = new DirectorySearcher(root))
                    {
                        searcher.Filter = string.Format("({0}=domainDNS)", PROPERTY_OBJECT_CATEGORY);
                        searcher.SearchScope = SearchScope.Subtree;
                        var results = searcher.FindAll();
                        foreach (SearchResult res in results)
                        {
                            // Translating a domain's DN gives its short name followed by a
                            // trailing backslash, for example "CORP\". That backslash is removed
                            // before the duplicate check.
                            var translatedDomain = NameFromADTranslate(res.Properties[PROPERTY_DISTINGUISHED_NAME][0].ToString());
                            if (translatedDomain.EndsWith("\\"))
                                translatedDomain = translatedDomain.Substring(0, translatedDomain.Length - 1);
                            if (!list.Contains(translatedDomain))
                                list.Add(translatedDomain);
                        }
                    }
                }
            }
            catch (AuthenticationException ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.SubDomainNamesGet()", AUTH_ERROR_MESSAGE, ex);
                throw new ExceptionActiveDirectory(AUTH_ERROR_MESSAGE, ex);
            }
            catch (Exception ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.SubDomainNamesGet()", ex);
            }
            return list;
        }

        /// <summary>
        /// Проверяет существование пользователя только по имени.
        /// </summary>
        /// <param name="aDomain">Домен пользователя.</param>
        /// <param name="aUserName">Имя пользователя.</param>
        /// <returns><b>true</b> - пользователь с тааким именем существует, <b>false</b> - нет.</returns>
        public static bool UserExistsCheck(string aUserName, string aDomain)
        {
            try
            {
                // The method returns true only if the name translates, binds, and has "user" among
                // its objectClass values. Any non-authentication failure is logged, and the method
                // returns false.
                using (var entry = new DirectoryEntry(LDAP_PROTOCOL + NameTranslate(aDomain, aUserName)))
                    if (IsUser(entry))
                        return true;
            }
            catch (AuthenticationException ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserExistsCheck()", AUTH_ERROR_MESSAGE, ex);
                throw new ExceptionActiveDirectory(AUTH_ERROR_MESSAGE, ex);
            }
            catch (Exception ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserExistsCheck()", ex);
            }
            return false;
        }

        /// <summary>
        /// Проверяет существование пользователя по имени и уникальному идентификатору безопасности.
        /// </summary>
        /// <param name="aUserName">Имя пользователя.</param>
        /// <param name="aDomain">Домен пользователя.</param>
        /// <param name="aSid">Уникальный идентификатор пользователя.</param>
        /// <returns><b>true</b> - пользователь с таким именем и SID существует, <b>false</b> - нет.</returns>
        public static bool UserExistsCheck(string aUserName, string aDomain, string aSid)
        {
            try
            {
                // objectSid is read as bytes and converted to the standard "S-1-..." string form.
                // It is then compared with aSid using ordinal, case-sensitive string equality, so
                // aSid must be given in exactly that form.
                using (var entry = new DirectoryEntry(LDAP_PROTOCOL + NameTranslate(aDomain, aUserName)))
                    if (IsUser(entry))
                        return (aSid == new System.Security.Principal.SecurityIdentifier((byte[])entry.Properties[PROPERTY_OBJECT_SID][0], 0).Value);
            }
            catch (AuthenticationException ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserExistsCheck()", AUTH_ERROR_MESSAGE, ex);
                throw new ExceptionActiveDirectory(AUTH_ERROR_MESSAGE, ex);
            }
            catch (Exception ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserExistsCheck()", ex);
            }
            return false;
        }
        
        /// <summary>
        /// Возвращает список групп, членом которых является указанный пользователь.
        /// </summary>
        /// <param name="aUserName">Имя пользователя.</param>
        /// <param name="aDomain">Домен пользователя.</param>
        /// <returns>Список групп, членом которых является указанный пользователь.</returns>
        public static List<string> UserGroupsGet(string aUserName, string aDomain)
        {
            try
            {
                var list = new List<string>();
                string userTranslatedName = NameTranslate(aDomain, aUserName);
                string domain = ADDomainNameGet(userTranslatedName);

                // Builds an OR filter with one objectSid clause per group SID. For example, two
                // groups give "(|(objectSid=\01...)(objectSid=\01...))".
                var sb = new StringBuilder();
                sb.Append("(|");
                using (var user = new DirectoryEntry(LDAP_PROTOCOL + userTranslatedName))
                {
                    // tokenGroups is a constructed attribute and is present only after
                    // RefreshCache requests it by name. It holds the binary SIDs of the user's
                    // groups, including nested memberships.
                    user.RefreshCache(new[] { "tokenGroups" });
                    foreach (byte[] groupToken in user.Properties["tokenGroups"])
                        sb.AppendFormat("({0}={1})", PROPERTY_OBJECT_SID, BuildOctetString(groupToken));
                }
                sb.Append(")");

                // The search runs under the user's own "DC=..." domain and loads only each match's
                // DN. The using on the results releases the unmanaged collection that FindAll
                // returns.
                using (var groupsDirectoryEntry = new DirectoryEntry(LDAP_PROTOCOL + domain))
                using (var groupsDirectorySearcher = new DirectorySearcher(groupsDirectoryEntry, sb.ToString(), new[] { PROPERTY_DISTINGUISHED_NAME }))
                using (var results = groupsDirectorySearcher.FindAll())
                    foreach (SearchResult rs in results)
                    {
                        // Group DNs are translated with the caller-supplied aDomain as the
                        // fallback, not with the derived domain. They are then lowercased and
                        // stripped to the part after the backslash, the same way user logins are.
                        string group = NameFromADTranslate(aDomain, rs.Properties[PROPERTY_DISTINGUISHED_NAME][0].ToString()).Trim().ToLower();
                        group = group.Split(DOMAIN_SEPARATOR)[1];
                        if (!list.Contains(group))
                            list.Add(group);
                    }
                return list;
            }
            catch (AuthenticationException ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserGroupsGet()", AUTH_ERROR_MESSAGE, ex);
                throw new ExceptionActiveDirectory(AUTH_ERROR_MESSAGE, ex);
            }
            catch (Exception ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserGroupsGet()", ex);
            }
            // Null is returned only after a logged non-authentication error. A user who belongs to
            // no matching group gets an empty list instead.
            return null;
        }

        /// <summary>
        /// Возвращает информацию о пользователе.
        /// </summary>
        /// <param name="aUserName">Имя пользователя.</param>
        /// <param name="aDomain">Домен пользователя.</param>
        /// <returns>Информация о пользователе.</returns>
        public static ADUserInfo UserInfoGet(string aUserName, string aDomain)
        {
            try
            {
                // Each field is read on its own through PropertyTryGet, so an attribute the
                // account lacks leaves that field null. A value that is not a string also becomes
                // null through the "as string" cast.
                using (var entry = new DirectoryEntry(LDAP_PROTOCOL + NameTranslate(aDomain, aUserName)))
                    return new ADUserInfo
                    {
                        Email = PropertyTryGet(entry, PROPERTY_MAIL) as string,
                        NameFirst = PropertyTryGet(entry, PROPERTY_GIVEN_NAME) as string,
                        NameLast = PropertyTryGet(entry, PROPERTY_SN) as string,
                        Login = PropertyTryGet(entry, PROPERTY_SAMACCOUNT_NAME) as string,
                        Phone = PropertyTryGet(entry, PROPERTY_TELEPHONE) as string
                    };
            }
            catch (AuthenticationException ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserInfoGet()", AUTH_ERROR_MESSAGE, ex);
                throw new ExceptionActiveDirectory(AUTH_ERROR_MESSAGE, ex);
            }
            catch (Exception ex)
            {
                Tracer.Write(System.Diagnostics.TraceLevel.Error, "ADUtils.UserInfoGet()", ex);
            }
            // Reached when translation or another step outside PropertyTryGet fails with a
            // non-authentication error. That error has already been logged.
            return null;
        }

        #endregion

    }
}
