using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Summary description for Utils.
	/// </summary>
	public static class StringUtils
	{
		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aCubePath">A file path to the cube file / source analysis database (*.cub) </param>
		/// <param name="aUseSSPI">Use integrated security</param>
		/// <param name="aPassword">A password to the cube</param>
		/// <returns>RV: OLE DB connection string</returns>
		static private string ConnectionStringGet(string aCubePath, bool aUseSSPI, string aPassword)
		{
			// Every pair is written as "name=value;" and the trailing semicolon is kept. Values
			// are inserted as is, so they must not contain ';' or '='.
			StringBuilder	connectionString = new StringBuilder();
			const string    formatString = "{0}={1};";

			connectionString.Append(string.Format(formatString, CS_DATA_SOURCE, aCubePath));
			connectionString.Append(string.Format(formatString, "UseExistingFile", "true"));
			connectionString.Append(string.Format(formatString, "MDX Compatibility", "1"));
			connectionString.Append(string.Format(formatString, "Safety Options", "2"));
			connectionString.Append(string.Format(formatString, "Persist Security Info", "true"));
			// The encryption password is written only when it is non-empty.
			if (!string.IsNullOrEmpty(aPassword))
				connectionString.Append(string.Format(formatString, CS_ENCRYPTION_PASSWORD, aPassword));
			if (aUseSSPI)
				connectionString.Append(string.Format(formatString, CS_INTEGRATED_SECURITY, CS_SSPI));
			return connectionString.ToString();
		}

		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aDataSource">A server name to connect</param>
		/// <param name="aCatalog">A database name to connect</param>
		/// <param name="aRoles">A comma-separated list of roles to which the user must belong</param>
		/// <param name="aConnectTo">A server mode</param>
		/// <param name="aLocaleID">LCID</param>
		/// <param name="aUsername">A valid windows user name or domain account</param>
		/// <param name="aPassword">A password for the windows user name or domain account</param>
		/// <returns>RV: OLE DB connection string</returns>
		static private string ConnectionStringGet(string aDataSource, string aCatalog, string aRoles, string aConnectTo, string aLocaleID, 
			bool aUseSSPI, string aUsername, string aPassword)
		{
			// With integrated security, the user name and password are never written. Otherwise
			// the user is written only when non-empty, while the password is written whenever it
			// is non-null, so "" gives "password=;".
			StringBuilder	connectionString = new StringBuilder();
			const string    formatString = "{0}={1};";

			connectionString.Append(string.Format(formatString, CS_DATA_SOURCE, aDataSource));
			if (!string.IsNullOrEmpty(aCatalog))
				connectionString.Append(string.Format(formatString, CS_CATALOG, aCatalog));
			if (!string.IsNullOrEmpty(aRoles))
				connectionString.Append(string.Format(formatString, CS_ROLES, aRoles));
			if (!string.IsNullOrEmpty(aConnectTo))
				connectionString.Append(string.Format(formatString, CS_CONNECT_TO, aConnectTo));
			if (!string.IsNullOrEmpty(aLocaleID))
			    connectionString.Append(string.Format(formatString, CS_LCID, aLocaleID));
			if (aUseSSPI)
				connectionString.Append(string.Format(formatString, CS_INTEGRATED_SECURITY, CS_SSPI));
			else
			{
				if (!string.IsNullOrEmpty(aUsername))
					connectionString.Append(string.Format(formatString, CS_USER_ID, aUsername));
				if (aPassword != null)
					connectionString.Append(string.Format(formatString, CS_PASSWORD, aPassword));
			}
			// The data source is always appended, so there is at least one ';' to drop. Example:
			// ("srv", "db", SSPI) gives "data source=srv;initial catalog=db;integrated
			// security=sspi".
			connectionString.Remove(connectionString.Length - 1, 1);
			return connectionString.ToString();
		}

		/// <summary>
		/// Names are lowercased to match the CS_ constants. Values keep their case.
		/// StringDictionary.Add throws on a repeated name, including two empty segments such as
		/// "a=1;;".
		/// </summary>
		static private void ConnectionStringParse(string aString, out string aDataSource, out string aCatalog, out string aRoles,
			out string aConnectoTo, out string aLocaleID, out string aUsername, out string aPassword, out bool aUseSSPI)
		{
			string[] sNames,
				 sValues;
			StringDictionary dictionary = new StringDictionary();
			NVDS_ToNamesAndValues(aString, ";", "=", out sNames, out sValues);
			for (int i = sNames.Length - 1; i >= 0; i--)
				dictionary.Add(sNames[i].ToLower(), sValues[i]);
			aDataSource = dictionary.ContainsKey(CS_DATA_SOURCE) ? dictionary[CS_DATA_SOURCE] : null;
			aCatalog = dictionary.ContainsKey(CS_CATALOG) ? dictionary[CS_CATALOG] : null;
			aRoles = dictionary.ContainsKey(CS_ROLES) ? dictionary[CS_ROLES] : null;
			aConnectoTo = dictionary.ContainsKey(CS_CONNECT_TO) ? dictionary[CS_CONNECT_TO] : null;
			aLocaleID = dictionary.ContainsKey(CS_LCID) ? dictionary[CS_LCID] : null;
			// "sspi" is matched in any case. In that case, user and password come back null even
			// if the string holds them.
			if ((aUseSSPI = (dictionary.ContainsKey(CS_INTEGRATED_SECURITY) &&
				dictionary[CS_INTEGRATED_SECURITY].ToLower() == CS_SSPI)))
			{
				aUsername = aPassword = null;
			}
			else
			{
				aUsername = dictionary.ContainsKey(CS_USER_ID) ? dictionary[CS_USER_ID] : null;
				aPassword = dictionary.ContainsKey(CS_PASSWORD) ? dictionary[CS_PASSWORD] : null;
			}
		}

		/// <summary>
		/// Strips at most one "*" from each end, so "**" and "*" both give "". Null throws.
		/// </summary>
		public static string EdgeWildcardsRemove(string aString)
		{
			string result = aString;
			if(result.StartsWith(WILDCARD))
				result = result.Substring(1, result.Length - 1);
			if(result.EndsWith(WILDCARD))
				result = result.Substring(0, result.Length - 1);
			return result;
		}
		/// <summary>
		/// Gets a substring of the char[] array starting from aStartIndex and having length aLength
		/// </summary>
		/// <param name="aChars"></param>
		/// <param name="aStartIndex"></param>
		/// <param name="aLength"></param>
		/// <returns>RV: new substring; throws if the range exceeds the array</returns>
		public static string CharArraySubstringGet(char[] aChars, int aStartIndex, int aLength)
		{
			// Only the upper bound is checked here. Example: with 5 chars, start 3 and length 2 is
			// accepted, but length 3 throws.
			if (aStartIndex + aLength > aChars.Length)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			StringBuilder substring = new StringBuilder(aLength);
			for (int i = aStartIndex; i < aStartIndex + aLength; i++)
				substring.Append(aChars[i]);
			return substring.ToString();
		}

		/// <summary>
		/// Checks whether String belongs the chars collection defined in CharSet
		/// </summary>
		/// <param name="aStr"></param>
		/// <param name="aCharSet"></param>
		/// <param name="aCharSetWithForbidden">If true, CharSet includes forbidden chars</param>
		/// <returns></returns>
		public static bool CharsetValidate(string aStr, string aCharSet, bool aCharSetWithForbidden) 
		{
			// With aCharSetWithForbidden true, the set lists forbidden chars. Otherwise it lists
			// the only allowed chars. The empty set is tested before the empty string, so ("", "",
			// false) returns false.
			if (aStr == null || aCharSet == null)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			else if (aCharSet == "") // Everything is forbidden
				return aCharSetWithForbidden;
			else if (aStr == "")// Always correct!
				return true;
			for (int i = 0; i < aStr.Length; i++) 
			{
				bool charFoundInSet = (aCharSet.IndexOf(aStr[i]) != -1);
				if ((aCharSetWithForbidden && charFoundInSet) || (!aCharSetWithForbidden && !charFoundInSet))
					return false;
			}
			return true;
		}

		/// <summary>
        /// Checks payment System check number 
		/// </summary>
		/// <param name="aCheckNumber"></param>
		/// <returns></returns>
		public static bool CheckNumberValidate(string aCheckNumber) 
		{
			return RegExpValidation(REG_EXP_CHECK_NUMBER, aCheckNumber);
		}

		/// <summary>
		/// Converts string to array of integers.
		/// </summary>
		/// <param name="aString">Coma-separated string</param>
		/// <returns>Array of integers</returns>
		public static int[] CommaSeparatedStringToIntArray(string aString)
		{
			// Int32.Parse allows spaces around each number, but an empty section, for example from
			// "", throws FormatException.
			string[] sections = aString.Split(new Char[]{','});
			int[] thisArray = new int[sections.Length];
			for (int i = 0; i < sections.Length; i++)
				thisArray[i] = Int32.Parse(sections[i], CultureInfo.InvariantCulture);
			return thisArray;
		}

		/// <summary>
		/// Compares two string trimming starting and ending spaces of them beforehand
		/// </summary>
		/// <param name="aStr1">First string</param>
		/// <param name="aStr2">Second string</param>
		/// <returns>RV: true - when strings are equal by comparison</returns>
		public static bool CompareTrimmedCI(string aStr1, string aStr2)
		{
			// Ignores case using the current culture. Null arguments throw.
			return String.Compare(aStr1.Trim(), aStr2.Trim(), true) == 0;
		}

		public static string CrWithCrLfReplace(string aStr)
		{
			// Every "\n" is replaced, even one already preceded by "\r", so the input should hold
			// bare line feeds.
			return aStr.Replace("\n", "\r\n");
		}

		/// <summary>
		/// Send a directory path
		/// </summary>
		/// <param name="aPath">Directory path to refine</param>
		/// <returns>RV: refined path</returns>
		/// <remarks>Refining contains removing spaces at begin end and adding '\' at the end of the path</remarks>
		public static string DirectoryPathRefine(string aPath)
		{
			return DirectoryPathRefine(aPath, true);
		}

		/// <summary>
		/// Send a directory path
		/// </summary>
		/// <param name="aPath">Directory path to refine</param>
		/// <param name="aAppendSlash">If True, adding '\' at the end of the path</param>
		/// <returns>RV: refined path</returns>
		/// <remarks>Refining contains removing spaces at begin end and adding '\' (if aAppendSlash is true) at the end of the path</remarks>
		public static string DirectoryPathRefine(string aPath, bool aAppendSlash)
		{
			// Only backslashes count, and only one trailing backslash is removed. Forward slashes
			// are left as they are.
			string path = aPath.Trim();
			if (path.EndsWith("\\"))
				if (aAppendSlash)
					return path;
				else
					return path.Remove(path.Length - 1);
			else if (aAppendSlash)
				return path + '\\';
			else
				return path;
		}

		/// <summary>
		/// Duplicates string multiple times
		/// </summary>
		/// <param name="aStr">Basic string</param>
		/// <param name="aCount">Number of times the string should be duplicated</param>
		/// <returns></returns>
		public static string Duplicate(string aStr, int aCount)
		{
			// Null or empty input is returned unchanged. A negative count throws from the
			// StringBuilder capacity, and 0 gives "".
			if (string.IsNullOrEmpty(aStr))
				return aStr;
			StringBuilder result = new StringBuilder(aStr.Length * aCount);
			for (int i = 0; i < aCount; i++)
				result.Append(aStr);
			return result.ToString();
		}

		/// <summary>
		/// Compares 2 strings; static for compatibility with VBA
		/// </summary>
		/// <param name="aStr1">First string</param>
		/// <param name="aStr2">Second string</param>
		/// <param name="aIgnoreCase">Ignore case</param>
		/// <returns></returns>
		public static bool Equals(string aStr1, string aStr2, bool aIgnoreCase)
		{
			// Uses the current culture. Two nulls compare equal.
			return String.Compare(aStr1, aStr2, aIgnoreCase) == 0;
		}

		/// <summary>
		/// Returns enumeration prefix (chars which are uppercase in the enum name)
		/// </summary>
		/// <param name="aType">Enum type WITH prefix</param>
		/// <returns></returns>
		public static string EnumPrefixGet(Type aType)
		{
			// Example: the type name "ExceptionKind" gives "ek", the prefix of values such as
			// ekDeveloper.
			if (!aType.IsEnum)
				throw new ExceptionFrameworkArgument("Argument aType is a " + aType.FullName + " type, but should be an enum type.", ExceptionKind.ekDeveloper);
			string typeName = aType.Name;
			StringBuilder result = new StringBuilder();
			foreach (char c in typeName.ToCharArray())
				if (char.IsUpper(c))
					result.Append(c);
			return result.ToString().ToLower();
		}

		/// <summary>
		/// Deletes prefix in the enum value
		/// </summary>
		/// <param name="aEnumValue">Enum value in "EnumValueEnumValue" form</param>
		/// <returns>RV: Enum value without prefix</returns>
		public static string EnumValuePrefixDelete(string aEnumValue)
		{
			// Drops the leading characters up to the first uppercase one, so "ekDeveloper" gives
			// "Developer". If there is no uppercase character, the result is "".
			if (aEnumValue == null)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			int i = 0;
			for (; i < aEnumValue.Length; i++)
				if (char.IsUpper(aEnumValue[i]))
					break;
			return (i == aEnumValue.Length) ? string.Empty : aEnumValue.Substring(i);
		}

		/// <summary>
		/// Converts an enum value to string. Enum value is as "EnumValueEnumValue".
		/// This routine cuts first "EnumValue" and converts the rest to a string.
		/// LogicalXORLogical --> Logical XOR Logical
		/// </summary>
		/// <param name="aEnumValue">Enum value</param>
		/// <returns>RV: Enum value in string format</returns>
		public static string EnumValueToString(string aEnumValue)
		{
			// Example: "ekTotalCount" gives "Total Count".
			return WordWithSpacesSplit(EnumValuePrefixDelete(aEnumValue));
		}

		/// <summary>
		/// Checks whether an email address is valid
		/// </summary>
		/// <param name="aEmail"></param>
		/// <returns></returns>
		public static bool EmailValidate(string aEmail)
		{
			if (aEmail == null)
				return false;
			return RegExpValidation(REG_EXP_EMAIL, aEmail);
			
		}

        public static bool EmailsValidate(string aEmails)
        {
            if (aEmails == null)
                return false;
            // An empty entry, such as one left by a trailing ';', fails validation. Spaces around
            // each address are trimmed before matching.
            string[] emails = aEmails.Split(new Char[] {';'});
            foreach (string email in emails)
                if (!RegExpValidation(REG_EXP_EMAIL, email))
                    return false;
            return true;
        }

        /// <summary>
        /// Accepts only absolute paths: UNC "\\server\..." with at least one more part, or "X:\..."
        /// with an ASCII drive letter. Empty segments fail, so "C:\" and trailing backslashes are
        /// rejected. Wildcards are allowed only in the last segment, and only for masks.
        /// </summary>
        private static bool FileWithPathValidate(string aFileName, bool aAcceptMask)
        {
            if (aFileName == null)
                return false;
            char[] cAllowedMaskChars = new Char[] {'*', '?'},
                   cForbiddenChars = new Char[] {'|', '/', ':', '<', '>', '\"'};
            string[] sFileNameParts;
            if (aFileName.StartsWith("\\\\"))
            {
                sFileNameParts = aFileName.Substring(2).Split('\\');
                if (sFileNameParts.Length == 1)
                    return false;
            }
            else if (aFileName.Length >= 3 && aFileName.Substring(1, 2) == @":\")
            {
                char cDiskLetter = aFileName[0];
                if ((cDiskLetter < 'a' || cDiskLetter > 'z') && (cDiskLetter < 'A' || cDiskLetter > 'Z'))
                    return false;
                sFileNameParts = aFileName.Substring(3).Split('\\');
            }
            else
                return false;
            for (int i = 0; i < sFileNameParts.Length; i++)
            {
                if (sFileNameParts[i] == string.Empty)
                    return false;
                if (sFileNameParts[i].IndexOfAny(cForbiddenChars) >= 0) //файлы под виндами плохо обрабатывают символы|, /, :, <, >, "
                    return false;
                if (i < sFileNameParts.Length - 1 || !aAcceptMask)
                    if (sFileNameParts[i].IndexOfAny(cAllowedMaskChars) >= 0)
                        return false; 
            }
            return true;
        }

	    /// <summary>
	    /// Validates whether a file name is valid
	    /// </summary>
	    /// <param name="aFileName"></param>
	    /// <returns></returns>
	    public static bool FileNameWithPathValidate(string aFileName)
	    {
	        return FileWithPathValidate(aFileName, false);
	    }

	    /// <summary>
	    /// Validates whether a file mask is valid
	    /// </summary>
	    /// <param name="aFileName"></param>
	    /// <returns></returns>
	    public static bool FileMaskWithPathValidate(string aFileName) {
	        return FileWithPathValidate(aFileName, true);
	    }

	    /// <summary>
		/// Converts array of integers to coma-separated string
		/// </summary>
		/// <param name="aArray">Array of integers</param>
		/// <returns>Coma-separated string</returns>
		public static string IntArrayToCommaSeparatedString(int[] aArray)
		{
			StringBuilder result = new StringBuilder();
			// An empty array gives "". This is the inverse of CommaSeparatedStringToIntArray.
			if (aArray.Length > 0)
				result.Append(aArray[0]);
			for (int i = 1; i < aArray.Length; i++)
			{
				result.Append(",");
				result.Append(aArray[i]);
			}
			return result.ToString();
		}

	    /// <summary>
		/// Checks whether the char is a delimiter among other symbols in current string
		/// </summary>
		/// <param name="aChar"></param>
		/// <returns></returns>
		public static bool IsDelimiter(char aChar) {
            // Only ASCII letters, digits and '-' count as word characters, so accented letters and
            // apostrophes are delimiters.
            return (aChar < 'a' || aChar > 'z') && (aChar < 'A' || aChar > 'Z') && (aChar < '0' || aChar > '9') && (aChar != '-');
	    }

		/// <summary>
		/// Finds the last word in the string like ObjectMemberName
		/// </summary>
		/// <param name="aKey"></param>
		/// <returns></returns>
		public static string LastWordFind(string aKey)
		{
			// Looks back for the last '_' (index 0 is not tested), then forward to the first
			// uppercase letter. "Obj_MemberName" gives "MemberName", "myObjectName" gives
			// "ObjectName", and a key without uppercase letters gives "".
			int foundObjNameIndex = aKey.Length - 1;
			if (foundObjNameIndex < 0)
				return string.Empty;
			int foundUpperCharIndex = foundObjNameIndex;
			// Searching for the "_"
			while(foundUpperCharIndex >  0)
			{
				if(aKey[foundUpperCharIndex] == '_')
					break;
				foundUpperCharIndex--;
			}
			// Searching for upper case
			while(foundUpperCharIndex <= foundObjNameIndex) 
			{
				if(char.IsUpper(aKey[foundUpperCharIndex]))
					break;
				foundUpperCharIndex ++;
			}
			return aKey.Substring(foundUpperCharIndex);
		}

		public static string MaskNormalize(string aValue, int aMaskLength)
		{
			// Left-pads with spaces, so "42" with 5 gives "   42". Longer values are not
			// truncated.
			return (aValue.Length < aMaskLength) ? new string(' ', aMaskLength - aValue.Length) + aValue : aValue;
		}

		/// <summary>
		/// Computes suffix of a number (th, st, rd, nd)
		/// </summary>
		/// <param name="aNumber">The number</param>
		/// <returns>One of: th, st, rd, nd</returns>
		public static string NumberConsecutiveSuffixGet(int aNumber)
		{
			// 12th, 13th, 112th...
			int i = aNumber / 100 * 100;
			// i is the tens part of the last two digits. For 112 it is 112 - 100 - 2 = 10, so the
			// result is "th". For 21 it is 20, and the switch sees 1, giving "st". Negative
			// numbers give "th".
			i = aNumber - i - (aNumber % 10);
			if (i == 10)
				return "th";
			// 24th
			switch(aNumber - (aNumber / 10) * 10)
			{
				case 1:
					return "st";
				case 2:
					return "nd";
				case 3:
					return "rd";
				default:
					return "th";
			}
		}

		/// <summary>
		/// Convert a value to string
		/// </summary>
		/// <param name="aValue">Value to convert</param>
		/// <returns>Returns the number as string</returns>
		public static string NumberToString(int aValue)
		{
			// int.MinValue stands for "no value" and is shown as an empty string.
			return (aValue == int.MinValue) ? string.Empty : aValue.ToString();
		}

		/// <summary>
		/// Convert a value to string
		/// </summary>
		/// <param name="aValue">Value to convert</param>
		/// <returns>Returns the number as string</returns>
		public static string NumberToString(decimal aValue)
		{
			// The mask keeps two to four decimals: 1.5 gives "1.50" and 1.23456 gives "1.2346".
			// The separator follows the current culture.
			return NumberToString(aValue, DECIMAL_MASK);
		}

		/// <summary>
		/// Convert a value to string
		/// </summary>
		/// <param name="aValue">Value to convert</param>
		/// <param name="aMask">Mask in .NET format. The result of conversion should be the same if used as mask DB2.</param>
		/// <returns>Returns the number as string</returns>
		public static string NumberToString(decimal aValue, string aMask)
		{
			return (aValue == FrameworkBaseDefs.BC_DECIMAL_PROPERTY_VALUE_NULL) ? string.Empty : aValue.ToString(aMask);
		}

		/// <summary>
		/// Validates whether a phone number is valid
		/// </summary>
		/// <param name="aPhoneNumber"></param>
		/// <returns></returns>
		public static bool PhoneNumberValidate(string aPhoneNumber)
		{
			return RegExpValidation(REG_EXP_PHONE, aPhoneNumber);
		}

		public static string RemoveDouble(string aStr)
		{
			return aStr;
		}

		public static string RemoveDouble(string aStr, char aChar)
		{
			return aStr;
		}

		/// <summary>
		/// This method converts a string like "string" to "String".
		/// Additionally, this method converts the first character in every word to upper case
		/// </summary>
		/// <param name="aStr">Input aStr</param>
		/// <returns></returns>
		public static string StringCapitalize(string aStr)
		{
			if(null == aStr)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			// The whole string is lowercased first, so "hELLO wORLD" gives "Hello World". Because
			// '-' is not a delimiter and '\'' is, "well-known o'clock" gives "Well-known O'Clock".
			char[] charsOrig = aStr.Trim().ToLower().ToCharArray();
			if (charsOrig.Length > 0)
				charsOrig[0] = char.ToUpper(charsOrig[0]);
			for(int i = 1; i < charsOrig.Length; i++)
				if(IsDelimiter(charsOrig[i - 1]))
					charsOrig[i] = char.ToUpper(charsOrig[i]);
			return new string(charsOrig);
		}

		/// <summary>
		/// Removes all unallowed chars from the string
		/// </summary>
		/// <param name="aStr">String to process</param>
		/// <param name="aCharSet">Chars of charset, which should stay in the string</param>
		/// <returns>Converted string</returns>
		public static string StringCharsetLimit(string aStr, string aCharSet) 
		{
			if (aStr == null || aCharSet == null)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			StringBuilder result = new StringBuilder(aStr.Length);
			for (int i = 0; i < aStr.Length; i++) 
				if (aCharSet.IndexOf(aStr[i]) != -1)
					result.Append(aStr[i]);
			return result.ToString();
		}

		/// <summary>
		/// Removes all allowed chars from the string
		/// </summary>
		/// <param name="aStr">String to process</param>
		/// <param name="aCharSet">Chars of charset, which should not stay in the string</param>
		/// <returns>Converted string</returns>
		public static string StringCharsetStrip(string aStr, string aCharSet) 
		{
			if (aStr == null || aCharSet == null)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			StringBuilder result = new StringBuilder(aStr.Length);
			for (int i = 0; i < aStr.Length; i++) 
				if (aCharSet.IndexOf(aStr[i]) == -1)
					result.Append(aStr[i]);
			return result.ToString();
		}

		/// <summary>
		/// Concatenates aStr with itself aCount times
		/// </summary>
		/// <param name="aStr">String to be repeated</param>
		/// <param name="aCount">Number of repetitions</param>
		/// <returns></returns>
		public static string StringRepeat(string aStr, int aCount) {
			// Unlike Duplicate, this throws on null or a negative count. A single char takes the
			// string constructor shortcut.
			if (aStr == null || aCount < 0)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			if (aStr.Length == 1)
				return new string(aStr[0], aCount);
			else {
				StringBuilder result = new StringBuilder(aStr.Length * aCount);
				for (int i = 0; i < aCount; i++)
					result.Append(aStr);
				return result.ToString();
			}
		}

		/// <summary>
		/// Forces the string to have a suffix aSuffix
		/// </summary>
		/// <param name="aStr">String to process</param>
		/// <param name="aSuffix">With this suffix the string must end</param>
		/// <returns>Converted string</returns>
		public static string StringSuffixForce(string aStr, string aSuffix) {
			if (aStr == null || aSuffix == null)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			if (!aStr.EndsWith(aSuffix))
				aStr += aSuffix;
			return aStr;
		}

		/// <summary>
		/// Forces the string to have a prefix aPrefix
		/// </summary>
		/// <param name="aStr">String to process</param>
		/// <param name="aPrefix">With this prefix the string must start</param>
		/// <returns>Converted string</returns>
		public static string StringPrefixForce(string aStr, string aPrefix) {
			if (aStr == null || aPrefix == null)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			if (!aStr.StartsWith(aPrefix))
				aStr = aPrefix + aStr;
			return aStr;
		}

		/// <summary>
		/// Truncates a string, as short as possible, but never falls into the middle of the word
		/// </summary>
		/// <param name="aString">String to truncate</param>
		/// <param name="aCount">Max length of the resulting string</param>
		/// <returns></returns>
		public static string StringTruncate(string aString, int aCount) 
		{
			if (aString.Length <= aCount)
				return aString;
			// Cuts at aCount, then back to the last space inside the cut. If the cut has no space,
			// the word is split at aCount. Example: ("hello world again", 13) cuts to "hello world
			// a" and returns "hello world".
			aString = aString.Substring(0, aCount);
			int i = aString.LastIndexOf(' ');
			return (i == -1) ? aString : aString.Substring(0, i);
		}

		/// <summary>
		/// Validates whether a URL is valid
		/// </summary>
		/// <param name="aURL"></param>
		/// <returns></returns>
		public static bool URLValidate(string aURL)
		{
			if(null == aURL)
				return false;
			return RegExpValidation(REG_EXP_URL, aURL);
		}

		/// <summary>
		/// Converts the string to lower case and capitalizes the first character of its first word
		/// </summary>
		/// <param name="aStr"></param>
		/// <returns></returns>
		public static string WordCapitalize(string aStr)
		{
			if(null == aStr)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			char[] charsOrig = aStr.Trim().ToLower().ToCharArray();
			// Only one letter is uppercased. If the first char is a delimiter, it is the first
			// letter after a delimiter, so "(abc def" gives "(Abc def".
			if (charsOrig.Length > 0 && !IsDelimiter(charsOrig[0]))
				charsOrig[0] = char.ToUpper(charsOrig[0]);
			else
				for (int i = 1; i < charsOrig.Length; i++)
					if (IsDelimiter(charsOrig[i - 1]))
					{
						charsOrig[i] = char.ToUpper(charsOrig[i]);
						break;
					}
			return new string(charsOrig);
		}

		public static string WordWithSpacesSplit(string aStr)
		{
			if(null == aStr)
				throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
			char cSplitChar = ' ';
			bool bPotentialWordStarting = false;
			// Walks backwards so that inserting a space does not shift the chars still to be
			// visited. Every uppercase letter after the first starts a word: "TotalCount" gives
			// "Total Count", and "ID" gives "I D".
			for (int i = aStr.Length - 1; i >= 0; i--)
			{
				if (bPotentialWordStarting)// Predictively inserting, actually skipping first character
				{
					aStr = aStr.Insert(i + 1, cSplitChar.ToString());
					bPotentialWordStarting = false;
				}
				if (char.IsUpper(aStr[i]))
					bPotentialWordStarting = true;
				else
					if (aStr[i] == cSplitChar)
						bPotentialWordStarting = false;
			}
			return aStr;
		}

        /// <summary>
        /// Encode non-alphanumeric symbols of mailto link
        /// </summary>
        public static string MailToLinkEncode(string aInput) {
            // Null or empty gives null, which string.Format shows as empty. Non-ASCII letters pass
            // through unencoded. "X2" is only a minimum width, so a char above 0xFF yields four
            // hex digits, while a space gives "%20".
            if (String.IsNullOrEmpty(aInput))
                return null;
            StringBuilder result = new StringBuilder();
            foreach (char c in aInput.ToCharArray())
                if (char.IsLetterOrDigit(c))
                    result.Append(c);
                else
                    result.Append(string.Format("%{0}", ((int)c).ToString("X2")));
            return result.ToString();
        }

        /// <summary>
        /// Prepare work mailto link with specified parameters
        /// </summary>
        public static string MailToLinkForm(string aTo, string aSubject, string aBody, string aAttachment) {
            return string.Format("mailto:{0}?subject={1}&body={2}&attachment=\"{3}\"", aTo, MailToLinkEncode(aSubject), MailToLinkEncode(aBody), MailToLinkEncode(aAttachment));
        }

	    #region Backward compatibility
        // note: function doesn't return result string, it use aName and aValue reference arguements to take the string's //    parts
        public static void NVS_Split(string aNVS, string aEqualString, ref string aName, ref string aValue) 
        {
        	if (aNVS == null || aEqualString == null)
    			throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
        	// Splits at the first occurrence, so "a=b=c" gives name "a" and value "b=c". Without
        	// the separator, the whole string is the name and the value is "".
        	int index = aNVS.IndexOf(aEqualString);
        	if (aNVS == "" || aEqualString == "" || index == -1) 
            {// No equal string in string aNVS or one of them are empty
        		aName = aNVS;
        		aValue = ""; // no value at all
        		return;
        	}
        	aName = aNVS.Substring(0, index);
        	aValue = aNVS.Substring(index + aEqualString.Length);
        }
    
        /// <summary>
        /// This method splits the source string by aDelimiter and returns the result as an array.
        /// The difference from String.Split() is that this method uses aDelimiter as a single string 
        /// not as a character array.
        /// </summary>
        /// <param name="aDS">Source string</param>
        /// <param name="aDelimiter">String to split</param>
        /// <returns>Array of splitted strings</returns>
        public static string[] DS_ToArray(string aDS, string aDelimiter)
        {
    		if (aDS == null || aDelimiter == null)
    			throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
            // An empty delimiter gives String.Split an empty separator array, which splits on
            // whitespace. Longer delimiters keep empty sections: "a||b||" with "||" gives "a", "b"
            // and "".
            if (aDelimiter.Length == 1 || aDelimiter.Length == 0) // if Delimiter is character or string is empty
                return aDS.Split(aDelimiter.ToCharArray());//the same as usual Split
            ArrayList splittedStrings = new ArrayList();
            // intiaialize to - aDelimiter.Length to handle leading empty string because of aDelimiter is on 0 position
            int prevDelimiterEndInd = -aDelimiter.Length, currDelimiterInd = aDS.IndexOf(aDelimiter, 0);
            while (currDelimiterInd != -1)
            {                
                splittedStrings.Add(aDS.Substring(prevDelimiterEndInd + aDelimiter.Length, currDelimiterInd - prevDelimiterEndInd - aDelimiter.Length));
                prevDelimiterEndInd = currDelimiterInd;
                currDelimiterInd = aDS.IndexOf(aDelimiter, prevDelimiterEndInd + aDelimiter.Length);
            }
            if (splittedStrings.Count == 0)//no delimiter inside the string
            {
                string[] single = new string[1];
                single[0] = aDS;
                return single;
            }
            splittedStrings.Add(aDS.Substring(prevDelimiterEndInd + aDelimiter.Length, aDS.Length - aDelimiter.Length - prevDelimiterEndInd));
            string[] result = new string[splittedStrings.Count];
            splittedStrings.CopyTo(result);
            return result;
        }

        /// <summary>
        /// Gets <paramref name="aIndex"/> section from string
        /// </summary>
        /// <param name="aDS">String to get section from</param>
        /// <param name="aDelimiter">String delimiter string</param>
        /// <param name="aIndex">Index of the needed section</param>
        /// <returns>String section located on the position aIndex</returns>
        public static string DS_StringSectionGet(string aDS, string aDelimiter, int aIndex)
        {
            // An index past the last section throws IndexOutOfRangeException.
            return DS_ToArray(aDS, aDelimiter)[aIndex];
        }

        /// <summary>
        /// Gets <paramref name="aIndex"/> section from string and removes it from the source string
        /// </summary>
        /// <param name="aDS">String to get section from</param>
        /// <param name="aDelimiter">String delimiter string</param>
        /// <param name="aIndex">Index of the needed section</param>
        /// <returns>The source string without the section</returns>
        public static string DS_StringSectionTake(string aDS, string aDelimiter, int aIndex)
        {
        	string aSection = null;
        	return DS_StringSectionTake(aDS, aDelimiter, aIndex, ref aSection);
        }

        /// <summary>
        /// Gets <paramref name="aIndex"/> section from string. 
        /// Removes the section from the source string. Writes the section into <paramref name="aSection"/> argument
        /// </summary>
        /// <param name="aDS">String to get section from</param>
        /// <param name="aDelimiter">String delimiter string</param>
        /// <param name="aIndex">Index of the needed section</param>
        /// <param name="aSection">The section located on the position aIndex</param>
        /// <returns>The source string without the section</returns>
        public static string DS_StringSectionTake(string aDS, string aDelimiter, int aIndex, ref string aSection)
        {
    		if (aDS == null || aDelimiter == null)
    			throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
            // Example: "a;b;c" with index 1 gives section "b" and returns "a;c". Index 2 gives "c"
            // and "a;b", because the delimiter before the last section is removed with it.
            int foundSections = 0, sectionBeginIndex = 0, delimeterInInd = 0;
            if (aDelimiter == string.Empty)
            {
                if (aIndex != 0)
                    throw new ExceptionFrameworkArgumentOutOfRange(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
                aSection = aDS;
                return "";
            }//if aDelimiter is empty
            while (foundSections < aIndex && delimeterInInd != -1)
            {
                delimeterInInd = aDS.IndexOf(aDelimiter, sectionBeginIndex);
                if (delimeterInInd != -1)
                    foundSections++;
                sectionBeginIndex = delimeterInInd == -1 ? -1 : delimeterInInd + aDelimiter.Length;
            }
            if (aDS != string.Empty && sectionBeginIndex != -1)
            {
                delimeterInInd = aDS.IndexOf(aDelimiter, sectionBeginIndex);
                if (delimeterInInd == -1)
                {
                    aSection = aDS.Substring(sectionBeginIndex, aDS.Length - sectionBeginIndex);
                    return (sectionBeginIndex == 0)
                            ? aDS.Remove(0, aSection.Length)
                            : aDS.Remove(sectionBeginIndex - aDelimiter.Length, aDelimiter.Length + aSection.Length);
                }
                aSection = aDS.Substring(sectionBeginIndex, delimeterInInd - sectionBeginIndex);
                return aDS.Remove(sectionBeginIndex, delimeterInInd - sectionBeginIndex + aDelimiter.Length);
            }
            else
            {
                aSection = "";
                return "";
            }//last section or empty string
        }

        public static List<string> DS_WithDelimeterReplacementToList(string aDS, string aDelimeter, string aDelimeterReplacement)
		{
			// The replacement text stands for a literal delimiter inside a section. It is swapped
			// for U+0001 before splitting and restored as the delimiter afterwards, so "a\;b;c"
			// with ";" and "\;" gives "a;b" and "c". Empty sections are dropped, and the input
			// must not contain U+0001.
			string escaped = aDS.Replace(aDelimeterReplacement, WILDCARD_TEMP_REPLACEMENT);

			string[] sections = escaped.Split(new string[] { aDelimeter },StringSplitOptions.RemoveEmptyEntries);
			List<string> strings = new List<string>();
			foreach(string s in sections)
				strings.Add(s.Replace(WILDCARD_TEMP_REPLACEMENT, aDelimeter));
			return strings;
		}

        // it handles aNVDS in NVS format only.
    
        /// <summary>
        /// This method splits aNVDS to arrays of names and values. Divides the strings and collecting string aNVDS into 
        ///  <paramref name="aNames"/> and <paramref name="aValues"/> arrays
        /// </summary>
        /// <param name="aNVDS"> the source string in format "<Name1>Delimiter<RetValue1>Delimiter<Name2>Delimiter<RetValue2>" 
        /// where Delimiter is a string</param>
        /// <param name="aDelimiter"> String which separates names and return values</param>
        /// <param name="aEqualChar"></param>
        /// <param name="aNames">Array, where names will be stored to</param>
        /// <param name="aValues">Array, where return values will be stored to</param>
        public static void NVDS_ToNamesAndValues(string aNVDS, string aDelimiter, string aEqualChar, 
                                                  out string[] aNames, out string[] aValues)
        {
            aNames = DS_ToArray(aNVDS, aDelimiter);
            aValues = new string[aNames.Length];
            for (int i =0; i < aNames.Length; i++)
                NVS_Split(aNames[i], aEqualChar, ref aNames[i], ref aValues[i]);
        }

        public static string JSStringEncode(string aJSString)
        {
            if (aJSString == null)
                throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
            char[] chars = aJSString.ToCharArray();
            StringBuilder jsSB  = new StringBuilder();
            for (int i = 0, iLen = chars.Length; i < iLen; i++)
            {
                char c = chars[i];
                switch (c)
                {
                    case '\\':
                        jsSB.Append("\\\\");
                        break;
                    case '\'':
                        jsSB.Append(@"\'");
                        break;
                    case '\r':
                        jsSB.Append(@"\r");
                        break;
                    case '\n':
                        jsSB.Append(@"\n");
                        break;
                    // Writing "</" as "\x3C/" keeps the text from ending an enclosing HTML script
                    // element. Other control chars, such as tab, pass through unchanged.
                    case '<':
                        if (i + 1 < iLen && chars[i + 1] == '/')
                        {
                            jsSB.Append(@"\x3C/");
                            i++;
                        }
                        else
                            jsSB.Append(c);
                        break;
                    case '"':
                        jsSB.Append(@"\x22");
                        break;
                    default:
                        jsSB.Append(c);
                        break;
                }
            }
            return jsSB.ToString();
        }

        public static string JSStringDecode(string aJSString)
        {
            if (aJSString == null)
                throw new ExceptionFrameworkArgument(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()));
            char[] chars = aJSString.ToCharArray();
            StringBuilder jsSB = new StringBuilder();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (c == '\\' && i != chars.Length - 1)
                {
                    // Only the escapes JSStringEncode produces are decoded. For any other pair,
                    // the backslash is kept and the next char is handled on the following pass.
                    switch (chars[i + 1])
                    {
                        case '\\':
                            jsSB.Append("\\");
                            i++;
                            break;
                        case '\'':
                            jsSB.Append("'");
                            i++;
                            break;
                        case 'r':
                            jsSB.Append("\r");
                            i++;
                            break;
                        case 'n':
                            jsSB.Append("\n");
                            i++;
                            break;
                        case 'x':
                            int j = i + 2;
                            // j is the first char after "\x". The length checks keep
                            // CharArraySubstringGet from throwing. The skip counts, 4 and 3, plus
                            // the loop increment cover the 5-char and 4-char escapes.
                            if (chars.Length - j >= 3 && CharArraySubstringGet(chars, j, 3) == "3C/")
                            {
                                jsSB.Append("</");
                                i += 4;
                            }
                            else if (chars.Length - j >= 2 && CharArraySubstringGet(chars, j, 2) == "22")
                            {
                                jsSB.Append("\"");
                                i += 3;
                            }
                            else
                                jsSB.Append(c);
                            break;
                        default:
                            jsSB.Append(c);
                            break;
                    }
                }
                else
                    jsSB.Append(c);
            }
            return jsSB.ToString();
        }

        /// <summary>
        /// Searches for string in string array. If match was found function set the <paramref name="aIndex"/> to matched item index 
        /// and returns true, else set it to -1 and returns false
        /// </summary>
        /// <param name="aSA">Array of strings in which to look for</param>
        /// <param name="aName">String to search for</param>
        /// <param name="aIndex">Index of the matched item</param>
        /// <returns> True if match found</returns>
        public static bool SA_Exists(string[] aSA, string aName, ref int aIndex)
        {
            // Null yields -1 here, whereas the overload without an index throws. CompareTo is
            // culture-sensitive, and a null element throws.
            if (aSA == null)
            {
                aIndex = -1;
                return false;
            }
            for (int i = 0; i < aSA.Length; i++)
                if (aSA[i].CompareTo(aName) == 0)
                {
                    aIndex = i;
                    return true;
                }
            aIndex = -1;
            return false;
        }

        /// <summary>
        /// Searches for string in string array. If match was found function returns true, else false
        /// </summary>
        /// <param name="aSA">Array of strings in which to look for</param>
        /// <param name="aName">String to search for</param>
        /// <returns> True if match found</returns>
        public static bool SA_Exists(string[] aSA, string aName)
        {
            for (int i = 0; i < aSA.Length; i++)
                if (aSA[i].CompareTo(aName) == 0)
                    return true;
            return false;
        }

        /// <summary>
        /// This method converts an array of strings into a delimited string
        /// </summary>
        /// <param name="aSA">Array of strings</param>
        /// <param name="aDelimiter">String separator</param>
        /// <returns></returns>
        public static string SA_ToDS(string[] aSA, string aDelimiter)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < aSA.Length; i++)
                result.Append(aSA[i] + aDelimiter);
            // Removes the trailing delimiter. An empty array gives "".
            if (result.Length >= aDelimiter.Length)
                result.Remove(result.Length - aDelimiter.Length, aDelimiter.Length);// remove last EOL
            return result.ToString();
        }

        /// <summary>
        /// This method converts an array of strings into a delimited string
        /// </summary>
        /// <param name="aEnumerable">Array of strings</param>
        /// <param name="aDelimiter">String separator</param>
        /// <returns></returns>
        public static string SEnumerable_ToDS(IEnumerable aEnumerable, string aDelimiter)
        {
        	if (aEnumerable == null)
				return null;
            StringBuilder result = new StringBuilder();
            // Each element is cast to string, so non-string items throw InvalidCastException. A
            // null item adds just the delimiter.
            foreach (string str in aEnumerable)
                result.Append(str + aDelimiter);
            if (result.Length >= aDelimiter.Length)
            	result.Remove(result.Length - aDelimiter.Length, aDelimiter.Length);// remove last EOL
            return result.ToString();
        }

    	/// <summary>
        /// This method converts an enumerable of strings to array of strings
        /// </summary>
        /// <param name="aStringEnumerable">String1</param>
        /// <returns></returns>
        public static string[] ToArray(IEnumerable aStringEnumerable)
        {
        	if (aStringEnumerable == null)
        		return null;
            List<string> list = new List<string>();
            IEnumerator enumerator = aStringEnumerable.GetEnumerator();
            while (enumerator.MoveNext())
            	list.Add(enumerator.Current as string);
            return list.ToArray();
        }

        public static void NVSA_Check(string[] aNVSA)
        {
            // Names and values alternate, so an odd length is rejected.
            if ((aNVSA.Length & 1) == 1)
                throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "Incorrect NVSA length");
        }

        public static string MDXEncode(string aMDX)
        {
        	return aMDX;
        }
		
		public static string FileNameEncode(string aFileName)
	    {
	        StringBuilder result = new StringBuilder(aFileName);
	        // Each char that Windows forbids in file names becomes '_', so the length is kept:
	        // "a/b:c" gives "a_b_c".
	        for (int i = 0; i < aFileName.Length; i++)
				if (result[i] == '\\' || result[i] == '/' || result[i] == ':' || result[i] == '*' || result[i] == '?'
					 || result[i] == '"' || result[i] == '<' || result[i] == '>' || result[i] == '|')
					result[i] = '_';
			return result.ToString();
	    }
        #endregion


		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aCubePath">A file path to the cube file</param>
		/// <param name="aPassword">A password to the cube</param>
		/// <returns>RV: OLE DB connection string</returns>
		public static string ConnectionStringGet(string aCubePath, string aPassword)
		{
			return ConnectionStringGet(aCubePath, true, aPassword);
		}

		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aDataSource">A server name to connect</param>
		/// <param name="aCatalog">A database name to connect</param>
		/// <param name="aUseSSPI">Use integrated security</param>
		/// <returns>RV: OLE DB connection string</returns>
		public static string ConnectionStringGet(string aDataSource, string aCatalog, bool aUseSSPI)
		{
			return ConnectionStringGet(aDataSource, aCatalog, null, null, null, aUseSSPI, null, null);
		}

		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aDataSource">A server name to connect</param>
		/// <param name="aCatalog">A database name to connect</param>
		/// <param name="aUsername">A valid windows user name or domain account</param>
		/// <param name="aPassword">A password for the windows user name or domain account</param>
		/// <returns>RV: OLE DB connection string</returns>
		static public string ConnectionStringGet(string aDataSource, string aCatalog, string aUsername, string aPassword)
		{
			// A backslash in the user name selects integrated security, and then neither the user
			// name nor the password is written. A null user name throws here. The seven-argument
			// overload accepts it.
			return ConnectionStringGet(aDataSource, aCatalog, null, null, null, aUsername.Contains(@"\"), aUsername, aPassword);
		}

		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aDataSource">A server name to connect</param>
		/// <param name="aCatalog">A database name to connect</param>
		/// <param name="aRoles">A comma-separated list of roles to which the user must belong</param>
		/// <param name="aConnectTo">A server mode</param>
		/// <param name="aLocaleID">LCID</param>
		/// <returns>RV: OLE DB connection string</returns>
		static public string ConnectionStringGet(string aDataSource, string aCatalog, string aRoles, string aConnectTo, string aLocaleID)
		{
			// Passes no integrated security and no credentials, so only the given parts are
			// written.
			return ConnectionStringGet(aDataSource, aCatalog, aRoles, aConnectTo, aLocaleID, false, null, null);
		}

		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aDataSource">A server name to connect</param>
		/// <param name="aCatalog">A database name to connect</param>
		/// <param name="aRoles">A comma-separated list of roles to which the user must belong</param>
		/// <param name="aConnectTo">A server mode</param>
		/// <param name="aLocaleID">LCID</param>
		/// <param name="aUseSSPI">Use integrated security</param>
		/// <returns>RV: OLE DB connection string</returns>
		static public string ConnectionStringGet(string aDataSource, string aCatalog, string aRoles, string aConnectTo, string aLocaleID, bool aUseSSPI)
		{
			return ConnectionStringGet(aDataSource, aCatalog, aRoles, aConnectTo, aLocaleID, aUseSSPI, null, null);
		}

		/// <summary>
		/// Constructs OLE DB connection string using the passed arguments
		/// </summary>
		/// <param name="aDataSource">A server nameto connect</param>
		/// <param name="aCatalog">A database name to connect</param>
		/// <param name="aRoles">A comma-separated list of roles to which the user must belong</param>
		/// <param name="aConnectTo">A server mode</param>
		/// <param name="aLocaleID">LCID</param>
		/// <param name="aUsername">A valid windows user name or domain account</param>
		/// <param name="aPassword">A password for the windows user name or domain account</param>
		/// <returns>RV: OLE DB connection string</returns>
		static public string ConnectionStringGet(string aDataSource, string aCatalog, string aRoles, string aConnectTo, string aLocaleID, string aUsername, string aPassword)
		{
			return ConnectionStringGet(aDataSource, aCatalog, aRoles, aConnectTo, aLocaleID, 
				!string.IsNullOrEmpty(aUsername) && aUsername.Contains(@"\"), aUsername, aPassword);
		}

		/// <summary>
		/// Parses the connection string for its components and writes its components to the respective parametres
		/// </summary>
		/// <param name="aString">OLE DB connection string</param>
		/// <param name="aDataSource">Data source in String username</param>
		/// <param name="aCatalog">Catalog in String username</param>
		/// <param name="aRole">Role in String username</param>
		static public void ConnectionStringParse(string aString, out string aDataSource, out string aCatalog, out string aRole)
		{
			string sUsername, sPassword, sLocaleID, sConnectTo;
			bool bUseSSPI;
			ConnectionStringParse(aString, out aDataSource, out aCatalog, out aRole, out sConnectTo, out sLocaleID, out sUsername, out sPassword, out bUseSSPI);
		}

		/// <summary>
		/// Parses the connection string for its components and writes its components to the respective parametres
		/// </summary>
		/// <param name="aDataSource">Data source in String username</param>
		/// <param name="aCatalog">Catalog in String username</param>
		/// <param name="aUsername">Database user</param>
		/// <param name="aPassword">Database user's password</param>
		static public void ConnectionStringParse(string aString, out string aDataSource, out string aCatalog, 
			out string aUsername, out string aPassword)
		{
			bool useSSPI;
			ConnectionStringParse(aString, out aDataSource, out aCatalog, out aUsername, out aPassword, out useSSPI);
		}

		/// <summary>
		/// Parses the connection string for its components and writes its components to the respective parametres
		/// </summary>
		/// <param name="aDataSource">Data source in String username</param>
		/// <param name="aCatalog">Catalog in String username</param>
		/// <param name="aUsername">Database user</param>
		/// <param name="aPassword">Database user's password</param>
		static public void ConnectionStringParse(string aString, out string aDataSource, out string aCatalog, 
			out string aUsername, out string aPassword, out bool aUseSSPI)
		{
			string role, connectTo, localeID;
			ConnectionStringParse(aString, out aDataSource, out aCatalog, out role, out connectTo, out localeID, out aUsername, out aPassword, out aUseSSPI);
		}


		/// <summary>
		/// Uses regular expression to find attribute value by attribute name
		/// </summary>
		/// <param name="aAttributesString">A string containing HTML attributes</param>
		/// <param name="aAttributeName">An attribute name to search in attributes</param>
		/// <returns>Value of the attribute or null if attribute was not found</returns>
		public static string HtmlAttributeValueGet(string aAttributesString, string aAttributeName)
		{
			// The attribute name is inserted into the pattern as is, so it must not contain regex
			// metacharacters. Only double-quoted values match, for example "class" in id="x"
			// class="y" gives "y".
			Match m = Regex.Match(aAttributesString, REG_EXP_ATTRIBUTE_VALUE.Replace(NAME_SUBST, aAttributeName),
				RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
			return m.Success ? m.Groups["value"].Value : null;
		}

		/// <summary>
		/// Uses regular expression to find short tags in the HTML
		/// A short tag is in form < Name attribute=' blah '{ attribute='blah'} />
		/// </summary>
		/// <param name="aHtml">HTML string for parsing</param>
		/// <param name="aTags">Returns StringCollection with tags' names</param>
		/// <param name="aAttributes">Returns StringCollection with tags attributes</param>
		public static void HtmlShortTagsParse(string aHtml, out StringCollection aTags, out StringCollection aAttributes)
		{
			aTags = new StringCollection();
			aAttributes = new StringCollection();
			// At least one whitespace and some attribute text must follow the tag name, so "<br/>"
			// is not matched. The closing '/' is optional, so "<a href='x'>" is matched.
			for (Match m = Regex.Match(aHtml, REX_EXP_TAG_SHORT, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | 
				RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled); m.Success; m = m.NextMatch())
			{
				aTags.Add(m.Groups["tag"].Value);
				aAttributes.Add(m.Groups["attr"].Value);
			}
		}

		/// <summary>
		/// Get tag content from HTML string
		/// </summary>
		public static string HtmlTitleGet(string aHtml)
		{
			// Returns "" when there is no title. Without Singleline, '.' does not cross line
			// breaks, so the title and its tags must be on one line.
			return Regex.Match(aHtml, REG_EXP_HTML_TITLE, RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline | RegexOptions.Compiled).Groups["title"].Value;
		}

		/// <summary>
		/// Validates whether the aValue tiny-string fits sintax by REG EXP
		/// </summary>
		/// <param name="aRegExp">The regular expression</param>
		/// <param name="aValue">The string to validate</param>
		/// <returns>True if the string fits</returns>
		public static bool RegExpValidation(string aRegExp, string aValue)
		{
			// Surrounding spaces are accepted. A null value throws, which EmailValidate and
			// URLValidate guard against.
			aValue = aValue.Trim();
			return new Regex(aRegExp).IsMatch(aValue);
		}

		/// <summary>
		/// Computes a name of a page copy
		/// </summary>
		/// <param name="aOriginalName">Original page name</param>
		/// <param name="aOtherPagesNames">List of other page names, aOriginalName is checked against this list</param>
		/// <returns></returns>
		public static string PageCopyNameGet(string aOriginalName, List<string> aOtherPagesNames)
		{
			// Examples: "Page" gives "Page (2)", and "Page(3)" gives "Page(4)" with no added
			// space. A number too large for int is kept as part of the name, and numbering
			// restarts at 2.
			string result = aOriginalName;
			// Deduce n in "name(n)" (copy name) or make n = 1
			int n = 1;
			Regex regExp = new Regex(@"^.*\((?<A>\d+)\)$");
			Match m = regExp.Match(aOriginalName);
			if (m.Success)
			{
				if (int.TryParse(m.Result("${A}"), NumberStyles.None, CultureInfo.InvariantCulture, out n))
					result = result.Substring(0, result.LastIndexOf('('));
				else
				{
					n = 1;
					result = result + " ";
				}
			}
			else
				result = result + " ";
			bool exists = true;
			// n = 1 is always ok
			while (exists)
			{
				// Reaching int.MaxValue restarts from the original name plus a space, so a suffix
				// such as "(2)" is added after it.
				if (n == int.MaxValue)
				{
					result = aOriginalName + " ";
					n = 2;
				}
				else
					n ++;
				exists = false;
				string check = string.Format("{0}({1})", result, n);
				foreach (string s in aOtherPagesNames)
					if (s == check)
					{
						exists = true;
						break;
					}
			}
			return string.Format("{0}({1})", result, n);
		}

        /// <summary>
        /// Convert double to string
        /// </summary>
        /// <param name="aValue">affected numeric</param>
	    /// <returns>computes magnitude and returns kB, MB, GB, etc.</returns>
	    public static string BytesToString(double aValue)
	    {
	        string measurementStr;
	        int factor = 1;
	        double divider = 1024;
	        // The unit changes at 1000 times the divider, not 1024, so the figure stays below 1000
	        // and the smallest unit is Kb. Example: 512 gives "0.5Kb", and 2,000,000 gives
	        // "1.91Mb".
	        while (aValue >= divider * 1000)
	        {
	            divider *= 1024; //i.e. GB is *1024 more than MB
	            factor++;
	        }
            switch (factor)
            {
	            case 1:
					measurementStr = "Kb";
    				break;
	            case 2:
					measurementStr = "Mb";
    				break;
	            case 3:
					measurementStr = "Gb";
    				break;
	            case 4:
					measurementStr = "Tb";
    				break;
	            case 5:
					measurementStr = "Pb";
    				break;
	            default:
					measurementStr = "@" + factor;
    				break;
	        }
	        // "0.##" always yields at least "0", so actLength is at least 1. Cutting to 4 chars
	        // can leave a trailing separator, for example "123.45" becomes "123.", which is then
	        // dropped to give "123".
	        string divRes = (aValue / divider).ToString("0.##");
	        int actLength = Math.Min(divRes.Length, 4);
        	bool isDigit = Char.IsDigit(divRes[actLength - 1]);
	        if (!isDigit)
	            actLength--;
	        return string.Format("{0}{1}", divRes.Substring(0, actLength), measurementStr);
	    }//BytesToString

		/// <summary>
		/// Gets native name for cultureInfo and perform special replacements
		/// </summary>
		/// <param name="aCultureInfo">Culture name</param>
		/// <returns></returns>
		public static string CultureInfoNativeNameGet(CultureInfo aCultureInfo)
		{
			// NativeName can begin in lowercase, so the first letter is uppercased. After that,
			// one fixed substring is replaced.
			string cultureName = aCultureInfo.NativeName;
			if(!string.IsNullOrEmpty(cultureName))
				// Replacements
				cultureName = (char.ToUpper(cultureName[0]) + cultureName.Substring(1)).Replace("Україньс", "Українсь");
			return cultureName; 
		}

		public static string ToStringInvariant(object aObject)
		{
			if (aObject == null)
				return string.Empty;
			// IConvertible covers numbers, dates and strings. Other types use a public
			// ToString(IFormatProvider) if they have one, and otherwise fall back to plain
			// ToString.
			IConvertible iConv = aObject as IConvertible;
			if (iConv != null)
				return iConv.ToString(CultureInfo.InvariantCulture);
			MethodInfo mi = aObject.GetType().GetMethod("ToString", new Type[] { typeof(IFormatProvider) });
			if (mi == null)
				return aObject.ToString();
			return (string)mi.Invoke(aObject, new object[] { CultureInfo.InvariantCulture });
		}

		#region Constants

		/// <summary>
		/// The keys are lowercase because ConnectionStringParse lowercases names before looking
		/// them up.
		/// </summary>
		public const string CS_LCID = "localeidentifier";

		private const string CS_DATA_SOURCE = "data source";
		private const string CS_CATALOG = "initial catalog";
		private const string CS_ENCRYPTION_PASSWORD = "encryption password";
		private const string CS_INTEGRATED_SECURITY = "integrated security";
		private const string CS_ROLES = "roles";
		private const string CS_CONNECT_TO = "connectto";
		private const string CS_PASSWORD = "password";
		private const string CS_SSPI = "sspi";
		private const string CS_USER_ID = "user id";
		private const string DECIMAL_MASK = "0.00##";
		private const string NAME_SUBST = "%name%";
		public  const char   SPLIT_CHAR = '\x2';
		public  const string WILDCARD = "*";
		public  const string WILDCARD_REPLACEMENT = @"\*";
		/// <summary>
		/// "%name%" is replaced by the attribute name in HtmlAttributeValueGet.
		/// </summary>
		private static readonly string REG_EXP_ATTRIBUTE_VALUE = String.Format(@"{0}=""(?'value'[^""]*)", NAME_SUBST);
		/// <summary>
		/// \d also matches non-ASCII digits in .NET regexes, so this checks for 16 digit
		/// characters.
		/// </summary>
		private static readonly string REG_EXP_CHECK_NUMBER = @"^\d{16}$";
		private static readonly string REG_EXP_EMAIL = @"^(((([a-zA-Z0-9']+ ?)|(\([a-zA-Z0-9' ]*\) ?)*)?<[a-zA-Z]+[a-zA-Z0-9'\._\-\+]*@[a-zA-Z0-9'\._\-\+]+\.[a-zA-Z]{2,}>)|((([a-zA-Z0-9']+ )|(\([a-zA-Z0-9' ]*\) ?)*)?[a-zA-Z]+[a-zA-Z0-9'\._\-\+]*@[a-zA-Z0-9'\._\-\+]+\.[a-zA-Z]{2,}))$";
		private static readonly string REG_EXP_HTML_TITLE = @"^.*\s*<\s*title\s*>\s*(?'title'.*?(?=\s*<\s*/\s*title\s*>\s*)).*$";
		/// <summary>
		/// Accepts forms such as "(555) 123-4567", "555 123 4567" and "+1 5551234567".
		/// </summary>
		private static readonly string REG_EXP_PHONE = @"^((\+1)?\s?(\(\d{3}\)|\d{3})(\-|\s)?)?\d{3}(\-|\s)?\d{4}$";
		private static readonly string REX_EXP_TAG_SHORT = @"(?'shortTag'< \s* (?'tag'[a-zA-Z]+) \s+ (?'attr'.*? (?= \s*/?\s*>) ) \s*/?\s*>)";
		private static readonly string REG_EXP_URL = @"^(http(s)?:\/\/)?[a-zA-Z0-9\._\-\+]+\.[a-zA-Z]{2,}(:[\w\.\+]*)?(\/([\w\+\/\;]*)?(\?.*)?)?$";
		/// <summary>
		/// Placeholder char for DS_WithDelimeterReplacementToList. It must never occur in the text
		/// being split.
		/// </summary>
		public static readonly string WILDCARD_TEMP_REPLACEMENT = new string((char)1, 1);
		#endregion Constants
	}
}
