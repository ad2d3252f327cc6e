/*
 * Builds relative locations for settings storage from company, product group, version and,
 * optionally, a product short name. It produces folder paths, the settings.xml file inside them,
 * and registry subkey paths under Software. The private variants add the product short name below
 * the shared prefix, so every product of one group and version shares the same parent folder and
 * key. Nothing here touches the disk or the registry, and callers must root the folder paths
 * themselves.
 */
using System.IO;

namespace FrameworkBase.AppSettings
{
    public static class AppSettingsUtils
    {
        public static string DirectoryPathPrivateGet(string aAssemblyCompany, 
                                                     string aProductGroupName, 
                                                     string aVersion, 
                                                     string aProductShortName)
        {
            // Path.Combine inserts separators, throws ArgumentNullException on a null part, and
            // drops earlier parts if a later one is rooted. For example, ("Co", "Grp", "2.0",
            // "App") gives Co\Grp\2.0\App on Windows.
            return Path.Combine(aAssemblyCompany, aProductGroupName, aVersion, aProductShortName);
        }
        
        public static string DirectoryPathSharedGet(string aAssemblyCompany, 
                                                    string aProductGroupName, 
                                                    string aVersion)
        {
            return Path.Combine(aAssemblyCompany, aProductGroupName, aVersion);
        }

        public static string FilePathPrivateGet(string aAssemblyCompany,
                                                string aProductGroupName,
                                                string aVersion, 
                                                string aProductShortName)
        {

            return Path.Combine(DirectoryPathPrivateGet(aAssemblyCompany, aProductGroupName, aVersion, aProductShortName),"settings.xml");
        }

        public static string FilePathSharedGet(string aAssemblyCompany, 
                                               string aProductGroupName, 
                                               string aVersion)
        {
            return Path.Combine(DirectoryPathSharedGet(aAssemblyCompany, aProductGroupName, aVersion), "settings.xml");
        }

        public static string RegKeyCompanyGet(string aAssemblyCompany)
        {
            // This is the company's own key, one level above the group keys built below.
            return string.Format(@"Software\{0}", aAssemblyCompany);
        }


        public static string RegKeyPrivatePathGet(string aAssemblyCompany,
                                                  string aProductGroupName,
                                                  string aVersion, 
                                                  string aProductShortName)
        {
            // string.Format turns a null argument into an empty segment here instead of throwing
            // as the file-path methods do.
            return string.Format(@"Software\{0}\{1}\{2}\{3}\Settings", aAssemblyCompany, aProductGroupName, aVersion, aProductShortName);
        }

        public static string RegKeySharedPathGet(string aAssemblyCompany, 
                                                 string aProductGroupName, 
                                                 string aVersion)
        {
            return string.Format(@"Software\{0}\{1}\{2}\Settings", aAssemblyCompany, aProductGroupName, aVersion);
        }


    }
}
