/*
 * Accumulates SQL filter and sort fragments for a query. Each added condition is rendered to text,
 * checked against a uniqueness set, wrapped in parentheses and joined with AND; sort fields are
 * joined with commas. ConditionBuild turns a field, a ConditionType and a string value into a
 * T-SQL predicate chosen by the field's .NET type. It uses property attributes for enum
 * representations and date parts. Where and OrderBy return cached strings, rebuilt from the
 * buffers only after an add or clear call sets a change flag. Conditions are deduplicated until
 * WhereConditionClear; sort entries are never deduplicated.
 */
using System;
using System.Globalization ;
using System.Reflection ;
using System.Text ;
using System.Collections ;
using FrameworkBase.Exceptions ;
using FrameworkBase.Business.Attributes ;
using FrameworkBase.Utils ;
using FrameworkBase.Data ;

namespace FrameworkBase.Data
{
    [ Serializable ]
	internal class ConditionBuilder
	{
		public ConditionBuilder ( )
		{
		}

        /// <summary>
        /// Joins the parts with '#' into a key. It returns true and records the key the first time,
        /// and false for any repeat, so callers skip duplicate conditions.
        /// </summary>
        private bool ConditionUniqueCheck ( string aField , string aConditionType , string aValue , string aLookupField )
        {
            string lKey =
                aField + "#" + aConditionType + "#" + aValue + "#" + aLookupField ;
            if ( _uniqueConditions.ContainsKey ( lKey ) ) return false ;
            else
            {
                _uniqueConditions.Add ( lKey , true ) ;
                return true ;
            }
        }

        /// <summary>
        /// Uses DatePartBase.Default, so DateTime values are formatted and compared with the
        /// default part's templates.
        /// </summary>
        private string ConditionBuild ( string aFieldName , ConditionType aConditionType , string aValue , PropertyInfo aPropertyInfo , Type aFieldType )
        {
            return ConditionBuild ( aFieldName , aConditionType , aValue , aPropertyInfo , aFieldType , DatePartBase.Default ) ;
        }

		private string ConditionBuild ( string aFieldName , ConditionType aConditionType , string aValue , PropertyInfo aPropertyInfo , Type aFieldType , DatePartBase aDateTimePart )
		{
			StringBuilder lCondition = new StringBuilder ( ) ;			

			// Null tests ignore aValue entirely, for example "Deleted is not null".
			if ( aConditionType == ConditionType.IsNull || aConditionType == ConditionType.NotNull )
			{
				lCondition.Append ( aFieldName ) ;
				lCondition.Append ( " is" ) ;

				if ( aConditionType == ConditionType.NotNull ) lCondition.Append ( " not" ) ;

				lCondition.Append ( " null" ) ;
			}
			else
			{
				// Booleans allow only Equal and NotEqual. The value goes through Boolean.Parse and
				// is written as 1 or 0, so ("Active", Equal, "true") gives "Active = 1".
				if ( aFieldType.Equals ( FrameworkBaseDefs.TYPE_BOOL ) )
				{
					lCondition.Append ( aFieldName ) ;

					if ( aConditionType == ConditionType.Equal ) lCondition.Append ( " = " ) ;
					else if ( aConditionType == ConditionType.NotEqual ) lCondition.Append ( " <> " ) ;
					else throw new ExceptionBusinessBase ( SystemUtils.ExceptionMethodNameGet ( MethodInfo.GetCurrentMethod ( ) ) + "Unsupported filter type/value for " + aFieldType.FullName.Substring ( aFieldType.FullName.LastIndexOf ( '.' ) + 1 ) + " field: value = '" + aValue + "', type = '" + aConditionType +  "'" , ExceptionKind.ekDeveloper ) ;

					lCondition.Append ( Boolean.Parse ( aValue ) ? "1" : "0" ) ;
				}
				else if ( aFieldType.IsEnum )
				{
					int lValue = -1 ;
                    if ( aPropertyInfo != null )
                    {
                        EnumRepresentationAttribute[] lAttributes = ( EnumRepresentationAttribute[] ) aPropertyInfo.GetCustomAttributes ( FrameworkBaseDefs.TYPE_ENUM_REPRESENTATION_ATTRIBUTE , false ) ;
                        // With an EnumRepresentationAttribute the value is the index of aValue in
                        // RepresentationValues. If no entry matches, lValue stays 0 and the name
                        // lookup below is skipped.
                        if ( lAttributes.Length > 0 )
                        {
                            lValue = 0 ;

                            string[] lRepresentationValues = lAttributes[0].RepresentationValues ;

                            for ( int i = 0 ; i < lRepresentationValues.Length ; i++ )
                                if ( lRepresentationValues[i] == aValue )
                                {
                                    lValue = i ;
                                    break ;
                                }
                        }
                    }

					// Reached when there is no PropertyInfo or no representation attribute. The
					// names are scanned from last to first, matching either the raw name or its
					// StringUtils.EnumValueToString form. The result is the member's numeric
					// value, or 0 if nothing matches.
					if ( lValue < 0 )
					{
						lValue = 0 ;

						string[] lEnumValues = Enum.GetNames ( aFieldType ) ;

						for ( int i = lEnumValues.Length - 1 ; i >= 0 ; i-- )
							if ( lEnumValues[i] == aValue || StringUtils.EnumValueToString ( lEnumValues[i] ) == aValue )
							{
								lValue = ( int ) Enum.Parse ( aFieldType , lEnumValues[i] ) ;
								break ;
							}
					}

					lCondition.Append ( aFieldName ) ;

					if ( aConditionType == ConditionType.Equal ) lCondition.Append ( " = " ) ;
					else if ( aConditionType == ConditionType.NotEqual ) lCondition.Append ( " <> " ) ;
					else if ( aConditionType == ConditionType.BitwiseAnd )
					{
						// BitwiseAnd tests that all bits of the value are set: value 4 gives
						// "Status & 4 = 4".
						lCondition.Append ( " & " ) ;
						lCondition.Append ( lValue ) ;
						lCondition.Append ( " = " ) ;
					}
					else throw new ExceptionBusinessBase ( SystemUtils.ExceptionMethodNameGet ( MethodInfo.GetCurrentMethod ( ) ) + "Unsupported filter type/value for " + aFieldType.FullName.Substring ( aFieldType.FullName.LastIndexOf ( '.' ) + 1 ) + " field: value = '" + aValue + "', type = '" + aConditionType +  "'" , ExceptionKind.ekDeveloper ) ;

					lCondition.Append ( lValue ) ;
				}
				else if ( aFieldType.Equals ( FrameworkBaseDefs.TYPE_STRING ) )
				{
					string lPrePattern = string.Empty ;
					string lPostPattern = string.Empty ;

					// Equal and NotEqual use like against isnull(field,''), so a NULL column
					// compares as an empty string. Only quotes are doubled, so % or _ in the value
					// act as wildcards here.
					if ( aConditionType == ConditionType.Equal || aConditionType == ConditionType.NotEqual )
					{
						lCondition.Append ( "isnull(" ) ;
						lCondition.Append ( aFieldName ) ;
						lCondition.Append ( ",'')" ) ;

						if ( aConditionType == ConditionType.Equal ) lCondition.Append ( " like '" ) ;
						else lCondition.Append ( " not like '" ) ;

						lCondition.Append ( aValue.Replace ( "'" , "''" ) ) ;
						lCondition.Append ( "'" ) ;
					}
					else if ( aConditionType == ConditionType.ContainsPhrase ) 
					{
						// Builds a full-text CONTAINS phrase search. The value sits inside double
						// quotes within a single-quoted literal, so both quote kinds are doubled.
						lCondition.Append ( "CONTAINS(" ) ;
						lCondition.Append ( aFieldName ) ;
						lCondition.Append ( ",'\"" ) ;
						lCondition.Append ( aValue.Replace ( "'" , "''" ).Replace ( "\"" , "\"\"" ) ) ;
						lCondition.Append ( "\"')" ) ;

					}
					else
					{
						// Like and NotLike wrap the value in %, LikeLeft appends % and LikeRight
						// prepends it.
						if ( aConditionType == ConditionType.Like || aConditionType == ConditionType.NotLike )
						{
							lPrePattern = "%" ;
							lPostPattern = "%" ;
						}
						else if ( aConditionType == ConditionType.LikeLeft ) lPostPattern = "%" ;
						else if ( aConditionType == ConditionType.LikeRight ) lPrePattern = "%" ;
						else throw new ExceptionBusinessBase ( SystemUtils.ExceptionMethodNameGet ( MethodInfo.GetCurrentMethod ( ) ) + "Unsupported filter type/value for " + aFieldType.FullName.Substring ( aFieldType.FullName.LastIndexOf ( '.' ) + 1 ) + " field: value = '" + aValue + "', type = '" + aConditionType +  "'" , ExceptionKind.ekDeveloper ) ;

						// When the value contains %, '/' becomes the escape character: '/' is
						// doubled and each % is prefixed. Like with "50%" thus gives "Name LIKE
						// '%50/%%' ESCAPE '/'".
						bool lHasSpecialChars = aValue.IndexOf ( '%' ) >= 0 ;

						lCondition.Append ( aFieldName ) ;

						if ( aConditionType == ConditionType.NotLike ) lCondition.Append ( " NOT" ) ;

						lCondition.Append ( " LIKE '" ) ;
						lCondition.Append ( lPrePattern ) ;
						lCondition.Append ( lHasSpecialChars ? aValue.Replace ( "'" , "''" ).Replace ( "/" , @"//" ).Replace ( "%" , @"/%" ) : aValue.Replace ( "'" , "''" ) ) ;
						lCondition.Append ( lPostPattern ) ;
						lCondition.Append ( lHasSpecialChars ? "' ESCAPE '/'" : "'" ) ;
					}
				}
				else if ( aFieldType.IsSubclassOf ( FrameworkBaseDefs.TYPE_BUSINESS_OBJECT ) || aFieldType.IsSubclassOf ( FrameworkBaseDefs.TYPE_BUSINESS_COLLECTION ) || aFieldType.Equals ( FrameworkBaseDefs.TYPE_DATETIME ) || aFieldType.Equals ( FrameworkBaseDefs.TYPE_INT ) || aFieldType.Equals ( FrameworkBaseDefs.TYPE_DECIMAL ))
				{
					// Business objects, collections, DateTime, int and decimal share the
					// comparison operators. Every type here except DateTime and decimal is
					// compared as an integer.
					string lOperator = string.Empty ;
                    string lPostCondition = string.Empty;
					switch ( aConditionType )
					{ 
					case ConditionType.Equal : 
						lOperator = "=" ; 
						break ;
					case ConditionType.NotEqual :
						lOperator = "<>" ;
                        // NotEqual also matches NULL rows. WhereConditionAppend's parentheses keep
                        // this OR inside the condition.
                        lPostCondition = " OR " + aFieldName + " IS NULL";
						break ;
					case ConditionType.Less :
						lOperator = "<" ; 
						break ;
					case ConditionType.LessEqual :
						lOperator = "<=" ;
						break ;
					case ConditionType.Greater :
						lOperator = ">" ;
						break ;
					case ConditionType.GreaterEqual :
						lOperator = ">=" ;
						break ;
					default : 
						throw new ExceptionBusinessBase ( SystemUtils.ExceptionMethodNameGet ( MethodInfo.GetCurrentMethod ( ) ) + "Unsupported filter type/value for " + aFieldType.FullName.Substring ( aFieldType.FullName.LastIndexOf ( '.' ) + 1 ) + " field: value = '" + aValue + "', type = '" + aConditionType +  "'" , ExceptionKind.ekDeveloper ) ;
					}
					
					if ( aFieldType.Equals ( FrameworkBaseDefs.TYPE_DATETIME ) )
					{
						// DateTime.Parse uses the current culture. Values before 1753-01-01 are
						// rejected as a user error.
						DateTime lDateTime = DateTime.Parse ( aValue ) ;

						if ( lDateTime.CompareTo ( new DateTime ( 1753 , 1 , 1 ) ) < 0 ) throw new ExceptionBusinessBase ( "Incorrect date value. Date must be greater than 01/01/1753" , ExceptionKind.ekUser ) ;

						aValue = lDateTime.ToString ( aDateTimePart.SqlTemplate ) ;

                        // SqlSearchTemplate receives the field as {0}, the operator as {1} and the
                        // formatted value as {2}.
                        lCondition.Append(String.Format(aDateTimePart.SqlSearchTemplate, aFieldName, lOperator, aValue) + lPostCondition) ;
					}
					else
					{
						// Numbers are parsed with the invariant culture and written back without
						// separators, so decimal "1,234.5" becomes 1234.5 and "1e3" becomes 1000.
						// Integers allow only surrounding whitespace and a sign.
						if ( aFieldType.Equals ( FrameworkBaseDefs.TYPE_DECIMAL ) )
							aValue = decimal.Parse ( aValue.Trim ( ) , NumberStyles.Number | NumberStyles.AllowExponent , CultureInfo.InvariantCulture ).ToString ( CultureInfo.InvariantCulture ) ;
						else
							aValue = int.Parse ( aValue.Trim ( ) , NumberStyles.Integer , CultureInfo.InvariantCulture ).ToString ( CultureInfo.InvariantCulture ) ;

						// No spaces are added around the operator, so int ("Age", GreaterEqual,
						// "18") gives "Age>=18".
						lCondition.Append ( aFieldName ) ;
						lCondition.Append ( lOperator ) ;
						lCondition.Append ( aValue ) ;
                        lCondition.Append(lPostCondition);
					}
				}
				else throw new ExceptionBusinessBase ( SystemUtils.ExceptionMethodNameGet ( MethodInfo.GetCurrentMethod ( ) ) + "Unsupported property type" , ExceptionKind.ekDeveloper ) ;
			}

			return lCondition.ToString ( ) ;
		}

		/// <summary>
		/// For a DatePartTime field the sort key is the fractional part of the value cast to real,
		/// which orders by time of day only. A time of 18:00 sorts as 0.75.
		/// </summary>
		private void SortConditionAdd ( string aFieldName , bool aDirectionAsceding , string aLookupField , DatePartBase aDateTimePart )
		{
            if ( aDateTimePart is DatePartTime ) SortConditionAdd ( "cast(" + aFieldName + " as real)-floor(cast(" + aFieldName + " as real))" , aDirectionAsceding , aLookupField ) ;
            else SortConditionAdd ( aFieldName , aDirectionAsceding , aLookupField ) ;
        }

        /// <summary>
        /// Each condition is parenthesised before joining with AND, so an OR inside one condition
        /// cannot bind to its neighbours.
        /// </summary>
        private void WhereConditionAppend ( string aCondition )
        {
            if ( _whereConditionBuffer.Length > 0 ) _whereConditionBuffer.Append ( " AND " ) ;
            _whereConditionBuffer.Append   ( '(' ) ;
            _whereConditionBuffer.Append   ( aCondition ) ;
            _whereConditionBuffer.Append   ( ')' ) ;

            _whereIsModified = true ;
        }

		/// <summary>
		/// aPropertyInfo must not be null. Only its first DateTimePartAttribute is used to pick the
		/// time-of-day sort.
		/// </summary>
		public void SortConditionAdd ( string aFieldName , PropertyInfo aPropertyInfo , bool aDirectionAsceding , string aLookupField )
		{
			DateTimePartAttribute[] lParts = ( DateTimePartAttribute[] ) aPropertyInfo.GetCustomAttributes ( FrameworkBaseDefs.TYPE_DATE_TIME_PART_ATTRIBUTE , false ) ;
			if ( lParts.Length > 0 ) SortConditionAdd ( aFieldName , aDirectionAsceding , aLookupField , lParts[0].Part ) ;
			else SortConditionAdd ( aFieldName , aDirectionAsceding , aLookupField ) ;
		}
		/// <summary>
		/// Appends "field ASC" or "field DESC", comma-separated from earlier entries. Repeated
		/// fields are added again.
		/// </summary>
		public void SortConditionAdd ( string aFieldName , bool aDirectionAsceding , string aLookupField )
		{
			if ( _sortConditionBuffer.Length > 0 ) _sortConditionBuffer.Append ( ", " ) ;
			_sortConditionBuffer.Append ( aFieldName ) ;
			_sortConditionBuffer.Append ( aDirectionAsceding ? " ASC" : " DESC" ) ;
            _sortIsModified = true ;
		}

		/// <summary>
		/// Empties the sort list but leaves the where conditions and the uniqueness set untouched.
		/// </summary>
		public void SortConditionClear ( ) 
		{
			_sortConditionBuffer.Length = 0 ;
            _sortIsModified = true ;
		}

		/// <summary>
		/// The duplicate check uses the field name, the condition type name and the raw value. The
		/// same filter added twice is rendered once.
		/// </summary>
		public void WhereConditionAdd ( string aFieldName , PropertyInfo aPropertyInfo , ConditionType aConditionType , string aValue )
		{
            if ( ! ConditionUniqueCheck ( aFieldName , aConditionType.ToString ( ) , aValue , string.Empty ) ) return ;

			DateTimePartAttribute[] lParts = ( DateTimePartAttribute[] ) aPropertyInfo.GetCustomAttributes ( FrameworkBaseDefs.TYPE_DATE_TIME_PART_ATTRIBUTE , false ) ;
			if ( lParts.Length > 0 ) WhereConditionAppend ( ConditionBuild ( aFieldName , aConditionType , aValue , aPropertyInfo , aPropertyInfo.PropertyType , lParts[0].Part ) ) ;
			else WhereConditionAppend ( ConditionBuild ( aFieldName , aConditionType , aValue , aPropertyInfo , aPropertyInfo.PropertyType ) ) ;
		}
		/// <summary>
		/// Without a PropertyInfo, enums are matched by name only and DateTime uses the default
		/// date part.
		/// </summary>
		public void WhereConditionAdd ( string aFieldName , Type aFieldType , ConditionType aConditionType , string aValue )
		{
            if ( ! ConditionUniqueCheck ( aFieldName , aConditionType.ToString ( ) , aValue , string.Empty ) ) return ;

			WhereConditionAppend ( ConditionBuild ( aFieldName , aConditionType , aValue , null , aFieldType ) ) ;
		}
		/// <summary>
		/// Concatenates field, operator text and value with no quoting or spacing: ("ID", "=", 5)
		/// gives "(ID=5)". aValue must not be null because its ToString feeds the duplicate key.
		/// </summary>
		public void WhereConditionAdd ( string aFieldName , string aConditionType , object aValue )
		{
            if ( ! ConditionUniqueCheck ( aFieldName , aConditionType.ToString ( ) , aValue.ToString ( ) , string.Empty ) ) return ;

			StringBuilder lCondition = new StringBuilder ( ) ;
			lCondition.Append	 ( aFieldName ) ;
			lCondition.Append	 ( aConditionType ) ;
			lCondition.Append	 ( aValue ) ;

            WhereConditionAppend(lCondition.ToString());
		}
		/// <summary>
		/// Raw condition text, deduplicated by the exact string.
		/// </summary>
		public void WhereConditionAdd ( string aCondition )
		{
            if (!ConditionUniqueCheck(aCondition, string.Empty, string.Empty, string.Empty)) return;

            WhereConditionAppend(aCondition);
		}
		/// <summary>
		/// Also resets the uniqueness set, so conditions dropped here can be added again.
		/// </summary>
		public void WhereConditionClear ( ) 
		{
			_whereConditionBuffer.Length = 0 ;
            _uniqueConditions.Clear();
            _whereIsModified = true ;
		}

		public string Where
		{
			get 
			{ 
				// Rebuilds the cached string only after a change. Before any add, the flag is
				// false and the empty initial value is returned.
				if ( _whereIsModified ) 
				{
					_whereCondition = _whereConditionBuffer.ToString ( ) ;
					_whereIsModified = false ;
				}
				return _whereCondition  ; 
			}
		}
		public string OrderBy 
		{ 
			get 
			{
				if ( _sortIsModified ) 
				{
					_sortCondition = _sortConditionBuffer.ToString ( ) ;
					_sortIsModified = false ;
				}
				return _sortCondition   ; 
			}
		}

		/// <summary>
		/// Sort entries collected by SortConditionAdd; _sortCondition caches its text while
		/// _sortIsModified is false.
		/// </summary>
		private StringBuilder _sortConditionBuffer	= new StringBuilder ( ) ;
		private string		  _sortCondition		= string.Empty ;
        private bool          _sortIsModified;

        /// <summary>
        /// Parenthesised where conditions; _whereCondition caches their text until _whereIsModified
        /// is set.
        /// </summary>
        private StringBuilder _whereConditionBuffer = new StringBuilder();
		private string		  _whereCondition	    = string.Empty ;
        private bool _whereIsModified;

        /// <summary>
        /// Keys from ConditionUniqueCheck for every where condition added since the last
        /// WhereConditionClear.
        /// </summary>
        private Hashtable     _uniqueConditions     = new Hashtable ( ) ;
    }
}
