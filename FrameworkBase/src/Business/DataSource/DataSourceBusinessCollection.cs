/*
 * Adapts a DataPortableBusinessCollection to the DataSourceBase interface, forwarding item
 * operations, paging, sorting and filtering to the collection and its business objects. Field
 * metadata such as type, default value, nullability, date part and maximum length comes from
 * attributes on the item type's properties. These properties are found by reflection and cached
 * per field name. Items are addressed either by integer key through the collection indexer or as
 * raw inner items. Raw inner items may be DictionaryEntry pairs keyed by int or the business
 * objects themselves. Every name-based metadata call and the property-based sort and filter calls
 * go through PropertyInfoGet, so an unknown field name throws a developer-kind exception.
 */
using System;
using System.Reflection ;
using System.Collections ;
using FrameworkBase.Exceptions ;
using FrameworkBase.Business.Attributes ;
using FrameworkBase.Collections ;
using FrameworkBase.Utils ;
using FrameworkBase.Data ;
using FrameworkBase ;

namespace FrameworkBase.Business.DataSource
{
    public class DataSourceBusinessCollection : DataSourceBase
	{
        public DataSourceBusinessCollection ( DataPortableBusinessCollection aSource ) : base ( aSource ) {}

        /// <summary>
        /// Checks the cache first. On a miss it resolves the name with ItemType.GetProperty, throws
        /// if there is no such public property, and stores the result. Missing names are never
        /// cached, so each such lookup throws again.
        /// </summary>
        private PropertyInfo PropertyInfoGet ( string aPropertyName )
        {
            PropertyInfo lPropertyInfo = _cachedPropertyInfos [ aPropertyName ] as PropertyInfo ;

            if ( lPropertyInfo == null )
            {
                lPropertyInfo = ( ( DataPortableBusinessCollection ) Source ).ItemType.GetProperty ( aPropertyName ) ;
                if ( lPropertyInfo == null ) throw new ExceptionFramework ( SystemUtils.ExceptionMethodNameGet ( MethodInfo.GetCurrentMethod ( ) ) + "Business object " + ( ( DataPortableBusinessCollection ) Source ).ItemType.FullName + " has no '" + aPropertyName + "' property" , ExceptionKind.ekDeveloper ) ;

                _cachedPropertyInfos.Add ( aPropertyName , lPropertyInfo ) ;
            }
            return lPropertyInfo ;
        }

        private DataPortableBusinessObject BusinessObjectGet ( int aItemKey )
        {
            return ( DataPortableBusinessObject ) ( ( DataPortableBusinessCollection ) Source ) [ aItemKey ] ;
        }

        /// <summary>
        /// Unwraps an enumerated inner item: a DictionaryEntry yields its Value, a business object
        /// is returned as is, and any other type gives null.
        /// </summary>
        private DataPortableBusinessObject BusinessObjectGet ( object aDataSourceInnerItem )
        {
            if ( aDataSourceInnerItem is DictionaryEntry ) return ( DataPortableBusinessObject ) ( ( DictionaryEntry ) aDataSourceInnerItem ).Value ;
            else if ( aDataSourceInnerItem is DataPortableBusinessObject ) return ( DataPortableBusinessObject ) aDataSourceInnerItem ;
            else return null ;
        }

		/// <summary>
		/// Asks the collection to create a new business object and wraps it with this source.
		/// </summary>
		public override DataSourceItem DataSourceNewItem ( ) { return new DataSourceItem ( this , ( ( DataPortableBusinessCollection ) Source ).New ( ) ) ; }
		public override DataSourceItem DataSourceItemGet ( int aItemKey ) { return new DataSourceItem ( this , BusinessObjectGet ( aItemKey ) ) ; }

        public override void Delete ( int aItemKey ) { BusinessObjectGet ( aItemKey ).Delete ( ) ; }

		public override bool ErrorsHasGet ( int aItemKey ) { return BusinessObjectGet ( aItemKey ).HasErrors ; }

        public override void ExistsCheck ( int aItemKey ) { ( ( DataPortableBusinessCollection ) Source ).ExistsCheck ( aItemKey ) ; }

        public override void Fetch ( int aItemKey ) { BusinessObjectGet ( aItemKey ).Fetch ( ) ; }
        public override void Fetch ( ) { ( ( DataPortableBusinessCollection ) Source ).Fetch ( ) ; }

        /// <summary>
        /// Reads the value by reflection from the unwrapped item. The property is resolved on
        /// ItemType, so the item must be of that type or derive from it.
        /// </summary>
        protected internal override object ItemValueGet ( object aDataSourceInnerItem , string aFieldName ) { return PropertyInfoGet ( aFieldName ).GetValue ( BusinessObjectGet ( aDataSourceInnerItem ) , null ) ; }
        /// <summary>
        /// Same reflection read, but the target comes straight from the collection indexer by key.
        /// </summary>
        public override object ItemValueGet ( int aRecordKey , string aFieldName ) { return PropertyInfoGet ( aFieldName ).GetValue ( ((DataPortableBusinessCollection)Source)[aRecordKey] , null ) ; }

		public override bool Load(int aItemKey, NameValueCollectionEx aDisplayData, NameValueCollectionEx aMessages) { return BusinessObjectGet(aItemKey).Load(aDisplayData, aMessages); }

		public override NameValueCollectionEx ErrorMessagesGet(int aItemKey) { return BusinessObjectGet ( aItemKey ).ErrorMessagesGet ( ) ; }

		/// <summary>
		/// The object is marked dirty before Save whether or not its fields changed. The same
		/// object is returned to the caller.
		/// </summary>
		public override object Save ( int aItemKey ) { DataPortableBusinessObject lInnerItem = BusinessObjectGet ( aItemKey ) ; lInnerItem.DirtyMark ( ) ; lInnerItem.Save ( ) ; return lInnerItem ; }
        /// <summary>
        /// Same dirty-then-save sequence for an item passed as a DictionaryEntry or business
        /// object.
        /// </summary>
        public override void Save ( object aInnerItem ) { DataPortableBusinessObject lInnerItem = BusinessObjectGet ( aInnerItem ) ; lInnerItem.DirtyMark ( ) ; lInnerItem.Save ( ) ; }

        /// <summary>
        /// Only the first DateTimePartAttribute counts. Without one the field uses
        /// DatePartBase.Default.
        /// </summary>
        protected internal override DatePartBase DateTimePartGet ( string aFieldName )
        {
            DateTimePartAttribute[] lParts = ( DateTimePartAttribute[] ) PropertyInfoGet ( aFieldName ).GetCustomAttributes ( FrameworkBaseDefs.TYPE_DATE_TIME_PART_ATTRIBUTE , false ) ;
            return lParts.Length == 0 ? DatePartBase.Default : lParts[0].Part ;
        }

		/// <summary>
		/// Returns null both when there is no DefaultValueAttribute and when the attribute's value
		/// is null.
		/// </summary>
		protected internal override object DefaultValueGet	( string aFieldName )
		{
			System.ComponentModel.DefaultValueAttribute[] lDefaults = ( System.ComponentModel.DefaultValueAttribute[] ) PropertyInfoGet ( aFieldName ).GetCustomAttributes ( FrameworkBaseDefs.TYPE_DEFAULT_VALUE_ATTRIBUTE , false ) ;
			return lDefaults.Length == 0 ? null : lDefaults[0].Value ;
		}

        protected internal override Type FieldTypeGet ( string aFieldName ) { return PropertyInfoGet ( aFieldName ).PropertyType ; }

        /// <summary>
        /// A DictionaryEntry key must be a boxed int or the cast throws. A business object yields
        /// its ID. Null and any other type throw developer-kind argument exceptions.
        /// </summary>
        protected internal override int ItemKeyGet ( object aDataSourceInnerItem ) 
        {
            if ( aDataSourceInnerItem == null ) throw new ExceptionFrameworkArgument ( "Value can not be null." , ExceptionKind.ekDeveloper ) ;

            if ( aDataSourceInnerItem is DictionaryEntry ) return ( int ) ( ( DictionaryEntry ) aDataSourceInnerItem ).Key ;
            else if ( aDataSourceInnerItem is DataPortableBusinessObject ) return ( ( DataPortableBusinessObject ) aDataSourceInnerItem ).ID ;
            else
            {
                throw new ExceptionFrameworkArgument ( aDataSourceInnerItem.GetType ( ).FullName + " is not supported item type." , ExceptionKind.ekDeveloper ) ;
            }
        }

        /// <summary>
        /// Without an AllowNullAttribute the field counts as nullable. With one, its IsAllowed
        /// decides.
        /// </summary>
        protected internal override bool IsAllowNullGet ( string aFieldName )
        {
            AllowNullAttribute[] lAllowNulls = ( AllowNullAttribute[] ) PropertyInfoGet ( aFieldName ).GetCustomAttributes ( FrameworkBaseDefs.TYPE_ALLOW_NULL_ATTRIBUTE , false ) ;
            return lAllowNulls.Length == 0 || lAllowNulls[0].IsAllowed ;
        }

        protected internal override bool IsAutoGeneratedGet ( string aFieldName )
        {
            AutoGeneratedAttribute[] lAutoGenerated = ( AutoGeneratedAttribute[] ) PropertyInfoGet ( aFieldName ).GetCustomAttributes ( FrameworkBaseDefs.TYPE_AUTO_GENERATED_ATTRIBUTE , false ) ;
            return lAutoGenerated.Length != 0 && lAutoGenerated[0].AutoGenerate ;
        }

        /// <summary>
        /// int.MinValue stands for no declared maximum length. Otherwise the value is the Length of
        /// the first MaxLengthAttribute.
        /// </summary>
        protected internal override int MaxLengthGet ( string aFieldName )
        {
            MaxLengthAttribute[] lMaxLengths = (MaxLengthAttribute[])PropertyInfoGet(aFieldName).GetCustomAttributes(FrameworkBaseDefs.TYPE_MAX_LENGTH_ATTRIBUTE, false);
            return lMaxLengths.Length == 0 ? int.MinValue : lMaxLengths[0].Length;
        }

        /// <summary>
        /// The property is resolved first, so an unknown name throws here before the collection
        /// sees it.
        /// </summary>
        public override void SortConditionAdd ( string aPropertyName , bool aDirectionAsceding , string aLookupField ) { ( ( DataPortableBusinessCollection ) Source ).SortConditionAdd ( PropertyInfoGet ( aPropertyName ) , aDirectionAsceding , aLookupField ) ; }

        public override void SortConditionClear ( ) { ( ( DataPortableBusinessCollection ) Source ).SortConditionClear ( ) ; }

        public override void WhereConditionAdd(string aPropertyName, ConditionType aConditionType, string aValue, string aLookupField) { ((DataPortableBusinessCollection)Source).WhereConditionAdd(PropertyInfoGet(aPropertyName), aConditionType, aValue, aLookupField); }
        /// <summary>
        /// Passes the name and type straight through without a property lookup, so this field need
        /// not be a property of the item type.
        /// </summary>
        public override void WhereConditionAdd ( string aFieldName , Type aFieldType , ConditionType aConditionType , string aValue ) { ( ( DataPortableBusinessCollection ) Source ).WhereConditionAdd ( aFieldName , aFieldType , aConditionType , aValue ) ; }

        /// <summary>
        /// Raw condition text, forwarded unchanged.
        /// </summary>
        public override void WhereConditionAdd ( string aCondition ) { ( ( DataPortableBusinessCollection ) Source ).WhereConditionAdd ( aCondition ) ; }

        public override void WhereConditionClear ( ) { ( ( DataPortableBusinessCollection ) Source ).WhereConditionClear ( ) ; }

		/// <summary>
		/// Returns the business object for the key, not a DataSourceItem wrapper.
		/// </summary>
		public override object this [ int aItemKey ] { get { return BusinessObjectGet ( aItemKey ) ; } }

        public override int Count { get { return ( ( DataPortableBusinessCollection ) Source ).Count ; } }

        public override bool IsFetched { get { return ( ( DataPortableBusinessCollection ) Source ).IsFetched ; } }
        
        public override Type ItemType { get { return ( ( DataPortableBusinessCollection ) Source ).ItemType ; } }

        public override string OrderBy { get { return ( ( DataPortableBusinessCollection ) Source ).OrderBy ; } }

        /// <summary>
        /// Paging values are not stored here; reads and writes go straight to the collection.
        /// </summary>
        public override int PageSize
        {
            get { return ( ( DataPortableBusinessCollection ) Source ).PageSize ; }
            set { ( ( DataPortableBusinessCollection ) Source ).PageSize = value ; }
        }

        public override int PageNumber
        {
            get { return ( ( DataPortableBusinessCollection ) Source ).PageNumber ; }
            set { ( ( DataPortableBusinessCollection ) Source ).PageNumber = value ; }
        }

        public override int TotalRecCount { get { return ( ( DataPortableBusinessCollection ) Source ).TotalRecCount ; } }

        public override string Where { get { return ( ( DataPortableBusinessCollection ) Source ).Where ; } }

        /// <summary>
        /// Per-instance cache of PropertyInfo by property name; entries are added on first lookup
        /// and never removed.
        /// </summary>
        private Hashtable _cachedPropertyInfos = new Hashtable ( ) ;
    }
}
