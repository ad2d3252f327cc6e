/*
 * Reflection helpers that read and write fields, properties and methods by name. They also resolve
 * a property's display caption from its attributes and collect required properties and spreadsheet
 * column info. Captions come from a CaptionResourceID attribute, resolved against an assembly's
 * resources or, when ForceReadingResourcesForWeb is set, against web global resources. A plain
 * Caption attribute is the fallback. The by-name accessors share the binding-flag fields near the
 * end of the class, so they also reach non-public members.
 */
using System;
using System.Reflection;
using FrameworkBase;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business;
using FrameworkBase.Utils;
using System.Collections.Specialized;
using System.Collections.Generic;
using FrameworkBase.Utils.Xls;

namespace CommonUtils
{
    public static class Reflector
    {
        #region Private Methods

        /// <summary>
        /// Returns null when aPInfo is null or has neither caption attribute, so a misspelled
        /// property name yields null rather than an exception.
        /// </summary>
        private static string CaptionGetPrivate(object aInstance, Type aInstanceType, PropertyInfo aPInfo)
        {
            // Resource warnings are switched off for the lookup, and the previous setting is
            // restored before returning.
            bool currentAppendValue = ResourceUtils.WarningsAppend;
            ResourceUtils.WarningsAppend = false;
            bool autonomicAppMode = true;
            string res = null;
            // A resource ID takes precedence over a literal Caption attribute.
            Attribute attr = PropertyAttributeGet(aPInfo, FrameworkBaseDefs.TYPE_CAPTION_RESOURCEID_ATTRIBUTE);
            if (attr != null)
            {
                string captionResourceId = ((CaptionResourceIDAttribute)attr).CaptionResourceID;
                // autonomicAppMode is always true, so the web global resource class "Strings" is
                // read only when ForceReadingResourcesForWeb is set.
                if (autonomicAppMode && !_ForceReadingResourcesForWeb)
                {
                    Assembly assembly;
                    // A DataPortableBusinessObject supplies its own resource assembly. Any other
                    // instance, or the null instance passed by CaptionGet(Type, string), uses the
                    // assembly of aInstanceType.
                    DataPortableBusinessObject dataPortableBusinessObject = aInstance as DataPortableBusinessObject;
                    if (dataPortableBusinessObject == null)
                        assembly = aInstanceType.Assembly;
                    else
                        assembly = dataPortableBusinessObject.ResourceAssembly;
                    res = ResourceUtils.StringGet(captionResourceId, assembly);
                }
                else
                    res = System.Web.HttpContext.GetGlobalResourceObject("Strings", captionResourceId) as string;
            }
            else
            {
                attr = PropertyAttributeGet(aPInfo, FrameworkBaseDefs.TYPE_CAPTION_ATTRIBUTE);
                if (attr != null)
                    res = ((CaptionAttribute)attr).Caption;
            }
            ResourceUtils.WarningsAppend = currentAppendValue;
            return res;
        }

        private static bool IsPropertyMarked(PropertyInfo aPInfo, Type aAttributeType, out Attribute aAttribute)
        {
            // Searches inherited attributes and reports the first one found through aAttribute,
            // which is null when there is none.
            object[] attributes = aPInfo.GetCustomAttributes(aAttributeType, true);
            if (attributes != null && attributes.Length > 0)
            {
                aAttribute = (Attribute)attributes[0];
                return true;
            }
            aAttribute = null;
            return false;
        }

        #endregion Private Methods

        #region Static Methods

        public static void CacheIfNotCached()
        {
        }

        public static object InstanceFieldGet(object aInstance, string aFieldName)
        {
            // GetField returns null for an unknown name, so the next line throws
            // NullReferenceException; the other by-name accessors below behave the same way.
            FieldInfo fieldInfo = aInstance.GetType().GetField(aFieldName, _bfInstance);
            return fieldInfo.GetValue(aInstance);
        }

        public static void InstanceFieldSet(object aInstance, string aFieldName, object aNewValue)
        {
            InstanceFieldSet(aInstance.GetType(), aInstance, aFieldName, aNewValue);
        }

        /// <summary>
        /// Takes the type separately so a field can be set through a base type, since private
        /// fields of a base class are not found from a derived type.
        /// </summary>
        public static void InstanceFieldSet(Type aInstanceType, object aInstance, string aFieldName, object aNewValue)
        {
            FieldInfo fieldInfo = aInstanceType.GetField(aFieldName, _bfInstance);
            fieldInfo.SetValue(aInstance, aNewValue);
        }

        public static object InstanceMethodInvoke(object aInstance, string aMethodName, params object[] aArgs)
        {
            // GetMethod by name alone throws AmbiguousMatchException when the method is
            // overloaded.
            MethodInfo methodInfo = aInstance.GetType().GetMethod(aMethodName, _bfInstance);
            return methodInfo.Invoke(aInstance, aArgs);
        }

        public static object InstancePropertyGet(object aInstance, string aPropertyName)
        {
            PropertyInfo propertyInfo = aInstance.GetType().GetProperty(aPropertyName, _bfInstance);
            return propertyInfo.GetValue(aInstance, null);
        }

        public static void InstancePropertySet(object aInstance, string aPropertyName, object aNewValue)
        {
            PropertyInfo propertyInfo = aInstance.GetType().GetProperty(aPropertyName, _bfInstance);
            propertyInfo.SetValue(aInstance, aNewValue, null);
        }

        /// <summary>
        /// Try to get property value: if the getting hadn't failed, aPropertyValue gets the property value.
        /// Else we return false and aPropertyValue is null.
        /// </summary>
        /// <param name="aInstance"></param>
        /// <param name="aPropertyName"></param>
        /// <param name="aPropertyValue"></param>
        /// <returns></returns>
        public static bool InstancePropertyTryGet(object aInstance, string aPropertyName, out object aPropertyValue)
        {
            // Any failure is swallowed and reported as false with a null value, including an
            // unknown property, a null instance or an exception from the getter.
            try
            {
                PropertyInfo propertyInfo = aInstance.GetType().GetProperty(aPropertyName, _bfInstance);
                aPropertyValue = propertyInfo.GetValue(aInstance, null);
                return true;
            }
            catch
            {
                aPropertyValue = null;
                return false;
            }
        }

        public static bool PropertyExists(Type aType, string aPropName)
        {
            // Static properties count as well, because the shared flags include
            // BindingFlags.Static.
            return aType.GetProperty(aPropName, _bfAllInstanceProperties) != null;
        }

        public static void StaticFieldSet(Type aType, string aFieldName, object aNewValue)
        {
            FieldInfo fieldInfo = aType.GetField(aFieldName, _bfStatic);
            fieldInfo.SetValue(null, aNewValue);
        }

        public static object StaticMethodInvoke(Type aType, string aMethodName, params object[] aArgs)
        {
            MethodInfo methodInfo = aType.GetMethod(aMethodName, _bfStatic);
            return methodInfo.Invoke(null, aArgs);
        }

        public static object StaticPropertyGet(Type aType, string aPropertyName)
        {
            PropertyInfo propertyInfo = aType.GetProperty(aPropertyName, _bfStatic);
            return propertyInfo.GetValue(null, null);
        }

        #endregion Static Methods

        #region Public Methods

        public static string CaptionGet(Type aInstanceType, string aPropName)
        {
            // With no instance, a DataPortableBusinessObject resource assembly cannot be used, so
            // the type's own assembly supplies resources.
            return CaptionGetPrivate(null, aInstanceType, aInstanceType.GetProperty(aPropName, _bfAllInstanceProperties));
        }

        public static string CaptionGet(object aInstance, string aPropName)
        {
            Type instanceType = aInstance.GetType();
            // The property is found with the shared flags, so non-public and static properties
            // also get captions.
            return CaptionGetPrivate(aInstance, instanceType, instanceType.GetProperty(aPropName, _bfAllInstanceProperties));
        }

        public static string CaptionGet(object aInstance, PropertyInfo aPInfo)
        {
            return CaptionGetPrivate(aInstance, aInstance.GetType(), aPInfo);
        }

        public static Attribute PropertyAttributeGet(object aInstance, string aPropName, Type aAttributeType)
        {
            return PropertyAttributeGet(aInstance.GetType().GetProperty(aPropName, _bfAllInstanceProperties), aAttributeType);
        }

        public static Attribute PropertyAttributeGet(PropertyInfo aPInfo, Type aAttributeType)
        {
            if (aPInfo == null)
                return null;
            // Inherited attributes are included, and only the first match is returned.
            object[] attributes = aPInfo.GetCustomAttributes(aAttributeType, true);
            if (attributes != null && attributes.Length > 0)
                return attributes[0] as Attribute;
            return null;
        }

        /// <summary>
        /// Возвращает тип свойства aPropName для объекта aInstance
        /// </summary>
        /// <param name="aInstance"></param>
        /// <param name="aPropName"></param>
        /// <returns></returns>
        public static Type PropertyTypeGet(object aInstance, string aPropName)
        {
            // Throws NullReferenceException when the property does not exist.
            return aInstance.GetType().GetProperty(aPropName, _bfAllInstanceProperties).PropertyType;
        }

        public static StringCollection RequiredPropertiesGet(object aInstance)
        {
            // A null instance gives null, not an empty collection.
            if (aInstance == null)
                return null;
            return RequiredPropertiesGet(aInstance.GetType());
        }

        public static StringCollection RequiredPropertiesGet(Type aInstanceType)
        {
            StringCollection result = new StringCollection();
            foreach (PropertyInfo propertyInfo in aInstanceType.GetProperties(_bfAllInstanceProperties))
            {
                // A property is required only when it carries AllowNull with IsAllowed false, the
                // same rule ValueValidator applies to mandatory fields.
                AllowNullAttribute allowNullAttr = PropertyAttributeGet(propertyInfo, FrameworkBaseDefs.TYPE_ALLOW_NULL_ATTRIBUTE) as AllowNullAttribute;
                if (allowNullAttr != null && !allowNullAttr.IsAllowed)
                    result.Add(propertyInfo.Name);
            }
            return result;
        }

        public static object TypeAttributeGet(Type aType, Type aAttributeType)
        {
            // Searches inherited attributes and returns the first match, or null.
            object[] attrs = aType.GetCustomAttributes(aAttributeType, true);
            if (attrs != null && attrs.Length > 0)
                return attrs[0];
            else
                return null;
        }

        public static bool XlsCaptionsTryGet(PropertyInfo aPropertyInfo, out string aXlsCaption, out int aIndex)
        {
            // When the property has no XlsCaption attribute, the outputs stay at an empty caption
            // and index 0.
            aXlsCaption = string.Empty;
            aIndex = 0;
            XlsCaptionAttribute attr = (XlsCaptionAttribute)PropertyAttributeGet(aPropertyInfo, FrameworkBaseDefs.TYPE_XLSCAPTION_ATTRIBUTE);
            if (attr != null)
            {
                aIndex = attr.ColumnIndex;
                aXlsCaption = attr.Caption;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Возвращает словарь с информацией о колонках в Xls-файле экспорта
        /// </summary>
        /// <param name="aType">Тип, которому будет сопоставлен список</param>
        /// <returns>
        /// Словарь: ключ - индекс колонки, значение - XlsColumnInfo
        /// </returns>
        public static SortedDictionary<int, XlsColumnInfo> XlsColumnsInfoGet(Type aType)
        {
            SortedDictionary<int, XlsColumnInfo> result =
                               new SortedDictionary<int, XlsColumnInfo>();
            int index;
            string xlsCaption;
            // Only public properties are scanned. The sorted dictionary orders columns by
            // ColumnIndex, e.g. indexes 2 and 0 come out as 0 then 2. Two properties with the same
            // index make Add throw ArgumentException.
            foreach (PropertyInfo p in aType.GetProperties())
                if (XlsCaptionsTryGet(p, out xlsCaption, out index))
                    result.Add(index, new XlsColumnInfo(p.Name, xlsCaption, p.PropertyType));
            return result;
        }

        #endregion Public Methods

        #region Private Attributes

        /// <summary>
        /// The name says instance, but these flags also include static members. Every flag set here
        /// reaches non-public members.
        /// </summary>
        private static readonly BindingFlags _bfAllInstanceProperties = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        private static readonly BindingFlags _bfInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly BindingFlags _bfStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        #endregion Private Attributes

        #region Properties

        /// <summary>
        /// Static, so setting it changes caption lookups on every thread.
        /// </summary>
        private static bool _ForceReadingResourcesForWeb = false;

        public static bool ForceReadingResourcesForWeb
        {
            get
            {
                return _ForceReadingResourcesForWeb;
            }
            set
            {
                _ForceReadingResourcesForWeb = value;
            }
        }

        #endregion Properties
    }
}
