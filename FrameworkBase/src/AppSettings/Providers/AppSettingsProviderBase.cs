/*
 * Abstract base for settings providers. Derived classes supply the company, product group, short
 * name and version. The base builds ApplicationName from three of these and offers a check for
 * user-scoped settings.
 */
#region Using Directives

using System;
using System.Collections;
using System.Configuration;

#endregion

namespace FrameworkBase.AppSettings.Providers
{
    public abstract class AppSettingsProviderBase : SettingsProvider
    {
        #region Properties

        public abstract string AssemblyCompany { get; }
        public override string ApplicationName
        {
            // Built on each read; e.g. group "G", version "1" and short name "S" give "G v.1 S".
            // The empty setter discards any assigned value.
            get { return ProductGroupName + " v." + ProductVersion + " " + ProductShortName; }
            set { }
        }
        public abstract string ProductGroupName { get; }
        public abstract string ProductShortName { get; }
        public abstract string ProductVersion { get; }

        #endregion Properties

        #region Methods

        protected bool IsUserScopedSetting(SettingsProperty aProperty)
        {
            Attribute attr;
            // The attribute type must match exactly, so a subclass of UserScopedSettingAttribute
            // does not count.
            foreach (DictionaryEntry kv in aProperty.Attributes)
            {
                attr = (Attribute)kv.Value;
                if (attr.GetType() == typeof(UserScopedSettingAttribute))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Methods

        #region Protected Attributes

        /// <summary>
        /// Each provider instance gets its own lock object for derived classes to synchronize on.
        /// </summary>
        protected readonly object SYNC_ROOT = new object();

        #endregion Protected Attributes

        #region Constructors

        protected AppSettingsProviderBase() { }

        #endregion Constructors
    }
}
