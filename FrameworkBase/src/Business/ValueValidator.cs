/*
 * Checks and converts a value before it is assigned to a business-object property, based on the
 * property's type and attributes. Validate passes the value by ref to ValueConstraintErrorsCheck.
 * That method first converts it with ValueTypeCheck. For values counted as null it then applies
 * the mandatory rule; otherwise it runs the max length, validation info and range checks in that
 * order. It stops at the first failure and leaves a localized message in aErrorMessage. The error
 * checker returns true on error while the value checks return true on success, so Validate inverts
 * its result.
 */
#region Using Directives

using System;
using System.Reflection;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;

#endregion

namespace FrameworkBase.Business
{
	internal static class ValueValidator
	{
		/// <summary>
		/// Caption of the field being validated. Only the business-object overload of Validate sets
		/// it, and only the custom regex message reads it. It is thread-static, so validations on
		/// other threads do not see it.
		/// </summary>
		[ThreadStatic]
		private static string _FieldCaption = null;

		#region Private Methods

		private static object CustomAttributeGet(PropertyInfo aPropertyInfo, Type aType)
		{
			// Inherited attributes are not searched, and the first match returned wins.
			object[] attrs = aPropertyInfo.GetCustomAttributes(aType, false);
			return attrs.Length == 0 ? null : attrs[0];
		}

		private static bool MandatoryFieldCheck(PropertyInfo aPropertyInfo, ref string aErrorMessage)
		{
			// Returns true, meaning an error, only when the property carries AllowNull with
			// IsAllowed false; with no attribute, null is permitted.
			AllowNullAttribute cAllowNullAttribute = (AllowNullAttribute)CustomAttributeGet(aPropertyInfo, FrameworkBaseDefs.TYPE_ALLOW_NULL_ATTRIBUTE);
			if (cAllowNullAttribute != null && !cAllowNullAttribute.IsAllowed)
			{
				aErrorMessage = ResourceUtils.StringGet("BusinessObject_ErrorMessage_MandatoryField", Assembly.GetAssembly(typeof(FrameworkBaseDefs)));
				return true;
			}
			return false;
		}

		private static bool ValueConstraintErrorsCheck(ref object aValue, PropertyInfo aPropertyInfo, BusinessObjectBase aBusinessObject, ref string aErrorMessage)
		{
			Type type = aPropertyInfo.PropertyType;
			if (!ValueTypeCheck(ref aValue, type, aBusinessObject))
			{
				string typeFriendlyName = SystemUtils.TypeFriendlyNameGet(type);
				// A trailing "Class" is stripped from the friendly name, e.g. "CustomerClass"
				// becomes "Customer".
				string typeName = typeFriendlyName.EndsWith("Class") ? typeFriendlyName.Substring(0, typeFriendlyName.Length - 5) : typeFriendlyName;
				aErrorMessage = ResourceUtils.StringFormat(Assembly.GetAssembly(typeof(FrameworkBaseDefs)), "BusinessObject_ErrorMessage_WrongType", typeName);
				return true;
			}
			// Runs on the converted value, so an empty input for an int property, already turned
			// into the int null marker, counts as null here.
			if (ValueNullCheck(aValue, type))
			{
				if (MandatoryFieldCheck(aPropertyInfo, ref aErrorMessage))
				{
					return true;
				}
				// A permitted null on a plain bool property is treated as a developer error.
				if (type.Equals(FrameworkBaseDefs.TYPE_BOOL))
				{
					throw new ExceptionBusinessBase(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) + "Property " + aPropertyInfo.Name + " must be 'ThreeState' type", ExceptionKind.ekDeveloper);
				}
			}
			else
			{
				// Non-string values pass null here and so skip the length rule.
				if (!ValueMaxLengthCheck(aValue as string, aPropertyInfo, ref aErrorMessage))
				{
					return true;
				}
				if (!ValueValidationInfoCheck(aValue, aPropertyInfo, ref aErrorMessage))
				{
					return true;
				}
				if (!ValueRangeCheck(aValue, aPropertyInfo, ref aErrorMessage))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Value types cannot be null, so each of these types uses a marker value from
		/// FrameworkBaseDefs, and ThreeState uses tsNone. Any other type is null only when the
		/// reference is null.
		/// </summary>
		private static bool ValueNullCheck(object aValue, Type aType)
		{
			if (aValue == null)
			{
				return true;
			}
			if (aType.Equals(FrameworkBaseDefs.TYPE_INT))
			{
				return (int)aValue == FrameworkBaseDefs.BC_INT_PROPERTY_VALUE_NULL;
			}
			if (aType.Equals(FrameworkBaseDefs.TYPE_DECIMAL))
			{
				return (decimal)aValue == FrameworkBaseDefs.BC_DECIMAL_PROPERTY_VALUE_NULL;
			}
			if (aType.Equals(FrameworkBaseDefs.TYPE_DATETIME))
			{
				return (DateTime)aValue == FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL;
			}
			if (aType.Equals(FrameworkBaseDefs.TYPE_GUID))
			{
				return (Guid)aValue == FrameworkBaseDefs.BC_GUID_PROPERTY_VALUE_NULL;
			}
			if (aType.Equals(FrameworkBaseDefs.TYPE_THREESTATE))
			{
				return (ThreeState)aValue == ThreeState.tsNone;
			}
			return false;
		}

		private static bool ValueMaxLengthCheck(string aValue, PropertyInfo aPropertyInfo, ref string aErrorMessage)
		{
			MaxLengthAttribute cMaxLengthAttribute = (MaxLengthAttribute)CustomAttributeGet(aPropertyInfo, FrameworkBaseDefs.TYPE_MAX_LENGTH_ATTRIBUTE);
			// Example: with a maximum of 10, an 11-character string fails; null strings and
			// properties without the attribute pass.
			if (aValue != null && cMaxLengthAttribute != null && aValue.Length > cMaxLengthAttribute.Length)
			{
				aErrorMessage = ResourceUtils.StringFormat(Assembly.GetAssembly(typeof(FrameworkBaseDefs)), "BusinessObject_ErrorMessage_WrongLength", cMaxLengthAttribute.Length);
				return false;
			}
			return true;
		}

		private static bool ValueRangeCheck(object aValue, PropertyInfo aPropertyInfo, ref string aErrorMessage)
		{
			NumberRangeAttribute cNumberRangeAttribute = (NumberRangeAttribute)CustomAttributeGet(aPropertyInfo, FrameworkBaseDefs.TYPE_NUMBER_RANGE_ATTRIBUTE);
			if (cNumberRangeAttribute == null || aValue == null)
			{
				return true;
			}
			// Every numeric type is widened to double for comparison, and a minimum equal to
			// double.MinValue is treated as no lower bound.
			double val = Convert.ToDouble(aValue);
			if ((cNumberRangeAttribute.MinValue != double.MinValue && val < cNumberRangeAttribute.MinValue) || (cNumberRangeAttribute.MaxValue != double.MinValue && val > cNumberRangeAttribute.MaxValue))
			{
				aErrorMessage = ResourceUtils.StringFormat(Assembly.GetAssembly(typeof(FrameworkBaseDefs)), "BusinessObject_ErrorMessage_WrongRange", cNumberRangeAttribute.MinValue, cNumberRangeAttribute.MaxValue);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Converts aValue in place to aType, usually from its string form. If any parse or cast
		/// throws it returns false, so bad input becomes a wrong-type error instead of an
		/// exception. Empty or whitespace input becomes the type's null marker, or null.
		/// </summary>
		private static bool ValueTypeCheck(ref object aValue, Type aType, BusinessObjectBase aBusinessObject)
		{
			try
			{
				bool aValueIsEmptyStr = aValue == null || aValue.ToString().Trim() == string.Empty;
				if (aType.Equals(FrameworkBaseDefs.TYPE_BOOL))
				{
					// A null value throws here on ToString and is reported as a type mismatch.
					aValue = bool.Parse(aValue.ToString());
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_THREESTATE))
				{
					aValue = SystemUtils.ThreeStateParse(aValue);
				}
				else if (aType.IsEnum)
				{
					// Input that is not of the enum type is read as an integer. -2 yields null, a
					// defined number becomes the named member, and an undefined number fails the
					// check.
					if (aValue.GetType() != aType)
					{
						int aValueInt = int.Parse(aValue.ToString());
						if (aValueInt == -2)
						{
							aValue = null;
						}
						else
						{
							string aValueStr = Enum.GetName(aType, aValueInt);
							if (aValueStr == null)
							{
								aValue = null;
								return false;
							}
							aValue = Enum.Parse(aType, aValueStr);
						}
					}
					else if (!Enum.IsDefined(aType, aValue))
					{
						// A value already of the enum type but not defined in it is cleared to
						// null rather than rejected.
						aValue = null;
					}
				}
				else if (aType.IsSubclassOf(FrameworkBaseDefs.TYPE_BUSINESS_OBJECT))
				{
					// Business-object properties receive an ID, and empty input or the empty-item
					// ID clears the reference. Given a parent object, the ID is resolved through
					// ChildBusinessObjectGet; without one the raw value stays as given.
					if (aValueIsEmptyStr || int.Parse(aValue.ToString()) == FrameworkBaseDefs.BO_EMPTY_ITEM_ID)
					{
						aValue = null;
					}
					else if (aBusinessObject != null)
					{
						aValue = aBusinessObject.ChildBusinessObjectGet(aType, int.Parse(aValue.ToString()));
					}
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_INT))
				{
					aValue = aValueIsEmptyStr ? FrameworkBaseDefs.BC_INT_PROPERTY_VALUE_NULL : int.Parse(aValue.ToString());
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_BYTE))
				{
					aValue = aValueIsEmptyStr ? FrameworkBaseDefs.BC_BYTE_PROPERTY_VALUE_NULL : byte.Parse(aValue.ToString());
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_DECIMAL))
				{
					aValue = aValueIsEmptyStr ? FrameworkBaseDefs.BC_DECIMAL_PROPERTY_VALUE_NULL : decimal.Parse(aValue.ToString());
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_DATETIME))
				{
					aValue = aValueIsEmptyStr ?  FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL : DateTime.Parse(aValue.ToString());
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_GUID))
				{
					aValue = aValueIsEmptyStr ? FrameworkBaseDefs.BC_GUID_PROPERTY_VALUE_NULL : new Guid(aValue.ToString());
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_STRING))
				{
					// Strings keep their text, including surrounding whitespace; only blank
					// strings become null.
					if (aValueIsEmptyStr)
					{
						aValue = null;
					}
				}
				else if (aType.Equals(FrameworkBaseDefs.TYPE_ZIPSTRING))
				{
					// Non-blank input is wrapped in a new ZipString through its Value property.
					aValue = aValueIsEmptyStr ? null : new ZipString { Value = aValue.ToString() };
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool ValueValidationInfoCheck(object aValue, PropertyInfo aPropertyInfo, ref string aErrorMessage)
		{
			// Null values and properties without ValidationInfo pass, as does any validation type
			// not listed in the switch.
			if (aValue == null)
			{
				return true;
			}
			ValidationInfoAttribute cValidationInfoAttribute = (ValidationInfoAttribute)CustomAttributeGet(aPropertyInfo, FrameworkBaseDefs.TYPE_VALIDATION_INFO_ATTRIBUTE);
			if (cValidationInfoAttribute == null)
			{
				return true;
			}
			switch (cValidationInfoAttribute.ValidationType)
			{
				case ValadationType.vtCustom:
					if (!StringUtils.RegExpValidation(cValidationInfoAttribute.CustomRegExp, aValue.ToString()))
					{
						// Names the field by its caption when one was found, otherwise by the
						// property name.
						aErrorMessage = string.IsNullOrEmpty(_FieldCaption) ?
										 ResourceUtils.StringFormat(Assembly.GetAssembly(typeof(FrameworkBaseDefs)), "BusinessObject_ErrorMessage_WrongValue", aPropertyInfo.Name) :
										 ResourceUtils.StringFormat(Assembly.GetAssembly(typeof(FrameworkBaseDefs)), "BusinessObject_ErrorMessage_WrongValue", _FieldCaption);
										return false;
					}
					break;
				case ValadationType.vtEmail:
					if (!StringUtils.EmailValidate(aValue.ToString()))
					{
						aErrorMessage = ResourceUtils.StringGet("BusinessObject_ErrorMessage_WrongEMail", Assembly.GetAssembly(typeof(FrameworkBaseDefs)));
						return false;
					}
					break;
				case ValadationType.vtEmails:
					if (!StringUtils.EmailsValidate(aValue.ToString()))
					{
						aErrorMessage = ResourceUtils.StringGet("BusinessObject_ErrorMessage_WrongEMail", Assembly.GetAssembly(typeof(FrameworkBaseDefs)));
						return false;
					}
					break;
				case ValadationType.vtURL:
					if (!StringUtils.URLValidate(aValue.ToString()))
					{
						aErrorMessage = ResourceUtils.StringGet("BusinessObject_ErrorMessage_WrongURL", Assembly.GetAssembly(typeof(FrameworkBaseDefs)));
						return false;
					}
					break;
				case ValadationType.vtPhone:
					if (!StringUtils.PhoneNumberValidate(aValue.ToString()))
					{
						aErrorMessage = ResourceUtils.StringGet("BusinessObject_ErrorMessage_WrongPhone", Assembly.GetAssembly(typeof(FrameworkBaseDefs)));
						return false;
					}
					break;
				case ValadationType.vtCheckNumber:
					if (!StringUtils.CheckNumberValidate(aValue.ToString()))
					{
						aErrorMessage = ResourceUtils.StringGet("BusinessObject_ErrorMessage_WrongCheckNumber", Assembly.GetAssembly(typeof(FrameworkBaseDefs)));
						return false;
					}
					break;
			}
			return true;
		}

		#endregion Private Methods

		#region Public Methods

		public static bool Validate(ref object aValue, PropertyInfo aPropertyInfo, ref string aErrorMessage)
		{
			// With no business object, business-object-typed values are not resolved from IDs, and
			// the custom message uses the property name.
			return !ValueConstraintErrorsCheck(ref aValue, aPropertyInfo, null, ref aErrorMessage);
		}

		public static bool Validate(ref object aValue, PropertyInfo aPropertyInfo, BusinessObjectBase aBusinessObject, ref string aErrorMessage)
		{
            // The caption is looked up before checking so the custom-regex message can name the
            // field, and it is cleared afterwards.
            _FieldCaption = CommonUtils.Reflector.CaptionGet(aBusinessObject, aPropertyInfo);
			bool isValid = !ValueConstraintErrorsCheck(ref aValue, aPropertyInfo, aBusinessObject, ref aErrorMessage);
			_FieldCaption = null;
			return isValid;
		}

		#endregion Public Methods
	}
}
