using System;
using System.Reflection;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business.Settings
{
  /// <summary>
  /// Generic property type for a settings object.
  /// </summary>
  /// <typeparam name="TPropertyType">The type of property value required for this property object</typeparam>
  [Serializable]
  [Obfuscation(Exclude = true)]
  internal partial class SettingsObjectProperty<TPropertyType>
      : IProperty, ICloneable
  {
    /// <summary>
    ///   NULL (non value) stand in for bool valued property types.
    /// </summary>
    private const bool NULL_BOOL = false;

    /// <summary>
    ///   NULL (non value) stand in for integer valued property types.
    /// </summary>
    private const int NULL_INT = Int32.MinValue;

    /// <summary>
    ///   NULL (non value) stand in for string valued property types.
    /// </summary>
    private const string NULL_STRING = "";

    /// <summary>
    ///   The values that the property can take. Either the InitialValue or the CurrentValue are valid.
    /// </summary>
    private TPropertyType _CurrentValue;

    /// <summary>
    /// Lowest layer read by Value; Clear and Revert leave it unchanged.
    /// </summary>
    private TPropertyType _Default;

    /// <summary>
    ///   The values that the property can take. Either the InitialValue or the CurrentValue are valid.
    /// </summary>
    private TPropertyType _InitialValue;

    /// <summary>
    ///   IS the initial value for this property set.
    /// </summary>
    private bool _isInitialValueSet = false;

    /// <summary>
    ///   IS the current value for this property set.
    /// </summary>
    private bool _isSet = false;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public SettingsObjectProperty()
    {
      // NullValueGet runs here, so constructing this class with a type other than int, bool or
      // string throws.
      _InitialValue = _Default = _CurrentValue = ((TPropertyType)NullValueGet());
    }

    /// <summary>
    ///   Provides NULL equivalent for the property type.
    /// </summary>
    /// <returns> A NULL equivalent </returns>
    private static object NullValueGet()
    {
      // Find the given type of the value and produce a NULL equivalent.
      if (typeof(TPropertyType).Equals(typeof(Int32)))
      {
        // Each boxed result is unboxed to TPropertyType, which only succeeds for the exact type,
        // so every branch must return that type itself.
        return NULL_INT;
      }
      else if (typeof(TPropertyType).Equals(typeof(Boolean)))
      {
        return NULL_BOOL;
      }
      else if (typeof(TPropertyType).Equals(typeof(String)))
      {
        return NULL_STRING;
      }
      else
      {
        throw new ExceptionFramework("Add support for new type");
      }
    }

    #region Commands

    /// <summary>
    ///   Clears the property to its initial default state.
    /// </summary>
    internal void Clear()
    {
      // Just reset both values to null
      _CurrentValue = _InitialValue = (TPropertyType)NullValueGet();

      // The flags, not the stored values, decide which layer Value reads; after this Value falls
      // back to Default.
      _isInitialValueSet = _isSet = false;
    }

    #endregion Commands

    #region Cloning

    internal SettingsObjectProperty<TPropertyType> Clone()
    {
      // The object initializer runs the default constructor first and then overwrites every field,
      // so the copy keeps all values and flags.
      return new SettingsObjectProperty<TPropertyType>
                 {
                     _CurrentValue = this._CurrentValue,
                     _Default = this._Default,
                     _InitialValue = this._InitialValue,
                     _isInitialValueSet = this._isInitialValueSet,
                     _isSet = this._isSet
                 };
    }

    #endregion Cloning

    #region State - save/restore current value

    /// <summary>
    ///   Reverts to the initial value as it was at the last object save.
    /// </summary>
    internal void Revert()
    {
      // Only the pending current value is dropped; the saved initial value stays visible through
      // Value.
      _CurrentValue = (TPropertyType)NullValueGet();
      _isSet = false;
    }

    /// <summary>
    ///   Saves the current state of the UserProperty overwritting the initial.
    /// </summary>
    internal void Save()
    {
      // Value must be read before the current value is cleared. With nothing set it yields
      // Default, which then becomes the saved initial value.
      _InitialValue = Value; // the current value, or the loaded one when it was not changed
      _isInitialValueSet = true;
      _CurrentValue = (TPropertyType)NullValueGet();
      _isSet = false;
    }

    #endregion State - save/restore current value

    #region Property download/retrieval

    /// <summary>
    ///   The current value of the user property. Setting it marks the property as set.
    /// </summary>
    internal TPropertyType CurrentValue
    {
      get { return _CurrentValue; }
      set
      {
        _isSet = true;
        _CurrentValue = value;
      }
    }

    internal TPropertyType Default
    {
      get { return _Default; }
      set
      {
        _Default = value;
      }
    }
    /// <summary>
    /// The initial value or new object lazy loaded value.
    /// </summary>
    internal TPropertyType InitialValue
    {
      get { return _InitialValue; }
      set
      {
        _isInitialValueSet = true;
        _InitialValue = value;
        // Assigning an initial value discards any pending current value, so IsDirty becomes false.
        _isSet = false;
        _CurrentValue = (TPropertyType)NullValueGet();
      }
    }
    /// <summary>
    /// Is the INITIAL value dirty? represents that the value has been set, but not saved.
    /// </summary>
    internal bool IsDirty
    {
      get
      {
        // Dirty only when a current value is set and either no initial value exists or it differs
        // from it. A current value equal to Default still counts as dirty when no initial value is
        // set.
        return !(!_isSet ||
                 (_isInitialValueSet && Equals(_InitialValue, _CurrentValue)));
      }
    }

    internal bool IsSet
    {
      get
      {
        return _isSet || _isInitialValueSet;
      }
    }

    /// <summary>
    ///   The value of the user property.
    /// <para> Get</para>
    /// <para> returns the current value - first test to give the CurrentValue (in the event that
    /// CurrentValue has been set). Then InitialValue if this has been set and finally returns
    /// the Default</para>
    /// </summary>
    internal TPropertyType Value
    {
      get
      {
        return _isSet ? CurrentValue :
            (_isInitialValueSet ? InitialValue : Default);
      }
      // Writes that match the layer Value would already return are skipped, so they do not mark
      // the property set or dirty. Once a current value is set, every write is stored.
      set
      {
        // Check the current value (of any level) and ignore if the value is the same

        // IS not set - and Intial has not been set first test - see if initial set
        if (!_isSet)
          if (!_isInitialValueSet)
          {
            // A initial value is not set so see if this is the same as the Default
            if (Default.Equals(value))
              return; // Value same as default - so exit
          }
          else
          {
            // A initial value is set but not the current - so see that the initial is different
            if (Equals(InitialValue, value))
              return; // Same as the Initial value so exit
          }
        // The value must be different - so update
        CurrentValue = value;
      }
    }

    #endregion Property download/retrieval

    #region IProperty Members

    object ICloneable.Clone()
    {
      return Clone();
    }

    void IProperty.Clear()
    {
      Clear();
    }

    void IProperty.Revert()
    {
      Revert();
    }

    void IProperty.Save()
    {
      Save();
    }

    object IProperty.Default
    {
      get
      {
        return Default;
      }
      set
      {
        if (value == null)
          Default = (TPropertyType)NullValueGet();
        else
          Default = (TPropertyType)value;
      }
    }

    bool IProperty.IsDirty
    {
      get { return IsDirty; }
    }

    bool IProperty.IsSet
    {
      get { return IsSet; }
    }

    Type IProperty.PropertyType
    {
      get { return typeof(TPropertyType); }
    }

    object IProperty.Value
    {
      get
      {
        return IsNull(Value) ? null : (object)Value;
      }
      set
      {
        // Goes through CurrentValue rather than Value, so even an unchanged value marks the
        // property set.
        if (value == null)
          CurrentValue = (TPropertyType)NullValueGet();
        else
          CurrentValue = (TPropertyType)value;
      }
    }

    object IProperty.InitialValue
    {
      get
      {
        return IsNull(InitialValue) ? null : (object)InitialValue;
      }
      set
      {
        if (value == null)
          InitialValue = (TPropertyType)NullValueGet();
        else
          InitialValue = (TPropertyType)value;
      }
    }

    #endregion IProperty Members
  }
}
