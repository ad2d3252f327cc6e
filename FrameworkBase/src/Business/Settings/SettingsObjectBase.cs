using System;
using System.Text;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace FrameworkBase.Business.Settings
{
  /// <summary>
  /// Базовый класс для объектов, представляющих параметры конфигурации как C# объекты
  /// </summary>
  [Serializable]
  [Obfuscation(Exclude = true)]
  public class SettingsObjectBase: IXmlSerializable
  {
    #region Константы
    /// <summary>
    /// Written on the root element; loading does not read it back.
    /// </summary>
    private const string XML_ATTR_VERSION = "Version";
    private const int CURRENT_VERSION = 1;
    private const BindingFlags _bfAllInstanceProperties = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    #endregion Константы

    #region Фиелды
    private readonly Dictionary<string, IProperty> _properties = new Dictionary<string, IProperty>();
    #endregion Фиелды

    #region Конструкторы
    /// <summary>
    /// Создание конфигурационного объекта
    /// </summary>
    public SettingsObjectBase()
    {
      // Runs from the base constructor. Property getters called here see derived field
      // initialisers, but nothing set in the derived constructor body.
      SetDefaults();
    }
    #endregion Конструкторы

    #region Методы
    /// <summary>
    /// Инициализирует объект - устанавливает значение по умолчанию, указанное атрибутами:
    /// <see cref="System.ComponentModel.DefaultValueAttribute"/> и
    /// <see cref="PropertyNameAttribute"/> для каждого публичного свойсва
    /// </summary>
    private void SetDefaults()
    {
      // Non-public properties count too. Only those with PropertyNameAttribute are used.
      foreach (PropertyInfo vProp in this.GetType().GetProperties(_bfAllInstanceProperties))
      {
        object[] vAttributes = vProp.GetCustomAttributes(true);

        DefaultValueAttribute vDefaultValue = null;
        PropertyNameAttribute vPropertyName = null;
        foreach (Attribute vAttr in vAttributes)
        {
          if (vAttr is DefaultValueAttribute) vDefaultValue = (DefaultValueAttribute)vAttr;
          else if (vAttr is PropertyNameAttribute) vPropertyName = (PropertyNameAttribute)vAttr;
        }

        if (ReferenceEquals(vPropertyName, null)) continue;

        if (!ReferenceEquals(vDefaultValue, null))
        {
          // Calling the getter registers the property, provided the getter calls PropertyValueGet
          // with the name given in PropertyNameAttribute. Otherwise the next line throws
          // KeyNotFoundException.
          vProp.GetGetMethod(true).Invoke(this, null);
          _properties[vPropertyName.Name].Default = vDefaultValue.Value;
        }
      }
    }

    /// <summary>
    /// Устанавливает значение свойства
    /// </summary>
    /// <typeparam name="T">Класс свойства - должен быть наследником <see cref="IProperty"/></typeparam>
    /// <param name="aName">Имя свойства</param>
    /// <param name="aValue">Устанавливаемое значение</param>
    protected void PropertyValueSet<T>(string aName, T aValue)
    {
      // T must match the type the name was first registered with, or the cast throws
      // InvalidCastException.
      if (_properties.ContainsKey(aName))
        ((SettingsObjectProperty<T>)_properties[aName]).Value = aValue;
      else
      {
        var vProperty = new SettingsObjectProperty<T> { Value = aValue };
        _properties.Add(aName, vProperty);
      }
    }

    /// <summary>
    /// Возвращает значение свойства
    /// </summary>
    /// <typeparam name="T">Класс свойства - должен быть наследником <see cref="IProperty"/></typeparam>
    /// <param name="aName">Имя свойства</param>
    /// <returns>Возвращает значение свойства</returns>
    protected T PropertyValueGet<T>(string aName)
    {
      // The first read registers the property with no value.
      if (!_properties.ContainsKey(aName)) _properties.Add(aName, new SettingsObjectProperty<T>());
      return ((SettingsObjectProperty<T>)_properties[aName]).Value;
    }

    /// <summary>
    /// Имя корневого элемента XML
    /// </summary>
    protected virtual string XmlAttributeName
    {
      get { return "Settings"; }
    }

    /// <summary>
    /// Копирует значения свойств из другого конфигурационного объекта
    /// </summary>
    /// <param name="aObject">Конфигурационный объект, из которого копируются значения</param>
    public void Assign(SettingsObjectBase aObject)
    {
      if (aObject == null) return;
      // Copies only names registered in both objects; others are ignored.
      foreach (KeyValuePair<string, IProperty> vProperty in aObject._properties)
        if (_properties.ContainsKey(vProperty.Key)) _properties[vProperty.Key].Value = vProperty.Value.Value;
    }

    /// <summary>
    /// Производит загрузку объекта из XML
    /// </summary>
    /// <param name="aReader">Ридер, из которого производится загрузка объекта</param>
    public void LoadFromXmlReader(XmlReader aReader)
    {
      // Cleared first, so a property missing from the XML does not keep its old value.
      foreach (IProperty vProp in _properties.Values)
      {
        vProp.Clear();
      }

      aReader.MoveToContent();
      // An empty root, e.g. <Settings/>, leaves every property cleared.
      if (aReader.IsEmptyElement)
      {
        aReader.Read(); // /Settings
        return;
      }

      // The root name must equal XmlAttributeName, or XmlException is thrown.
      aReader.ReadStartElement(XmlAttributeName); // Settings
      while (aReader.IsStartElement())
      {
        string vElementName = aReader.Name;
        if (_properties.ContainsKey(vElementName))
          if (aReader.IsEmptyElement)
          {
            aReader.ReadStartElement(); // prop
            _properties[vElementName].InitialValue = null;
          }
          else
          {
            aReader.ReadStartElement(); // prop
            IProperty vProperty = _properties[vElementName];
            TypeConverter vConverter = TypeDescriptor.GetConverter(vProperty.PropertyType);
            // Convert.ChangeType uses the current culture, so "1.5" saved under one culture may
            // fail to load under another.
            if (vConverter.CanConvertFrom(typeof(string)) && vConverter.CanConvertTo(typeof(string)))
              vProperty.InitialValue = Convert.ChangeType(aReader.ReadString(), vProperty.PropertyType);
            aReader.ReadEndElement(); // /prop
          }
        else
          aReader.Skip(); // not a property of this object
      }
      aReader.ReadEndElement(); // /Settings
    }

    public void Load(string aXML)
    {
      using (StringReader vTextReader = new StringReader(aXML))
      using (XmlTextReader vReader = new XmlTextReader(vTextReader))
      {
        // DTDs are ignored and there is no resolver, so external entities are neither fetched nor
        // expanded.
        vReader.DtdProcessing = DtdProcessing.Ignore;
        vReader.XmlResolver = null;
        LoadFromXmlReader(vReader);
      }
    }


    /// <summary>
    /// Производит сохранение объекта в формате XML в предоставленый <see cref="System.Xml.XmlWriter"/> writer
    /// </summary>
    /// <param name="aWriter"></param>
    public void SaveToXmlWriter(XmlWriter aWriter)
    {
      aWriter.WriteStartElement(XmlAttributeName);
      aWriter.WriteAttributeString(XML_ATTR_VERSION, CURRENT_VERSION.ToString());

      foreach (KeyValuePair<string, IProperty> vProperty in _properties)
        if (vProperty.Value.IsSet)
        {
          aWriter.WriteStartElement(vProperty.Key);
          var vString = string.Empty;

          TypeConverter vConverter = TypeDescriptor.GetConverter(vProperty.Value.PropertyType);
          if (vConverter.CanConvertFrom(typeof(string)) && vConverter.CanConvertTo(typeof(string)))
          {
            vString = vProperty.Value.Value == null ? string.Empty : (string)Convert.ChangeType(vProperty.Value.Value, typeof(string));
            // A property is marked saved only when its value was written as text.
            vProperty.Value.Save();
          }

          // A type with no string conversion is written as an empty element, which loads back as
          // null.
          aWriter.WriteString(vString);
          aWriter.WriteEndElement();
        }

      aWriter.WriteEndElement();
    }

    /// <summary>
    /// Возвращает объект, сконвертированный в XML
    /// </summary>
    /// <returns>Объект, сконвертированный в XML</returns>
    public string Save()
    {
      var vBuilder = new StringBuilder();
      // WriteStartDocument is never called, so the text has no XML declaration.
      using (var vTextWriter = new StringWriter(vBuilder))
      using (var vXmlWriter = new XmlTextWriter(vTextWriter))
        SaveToXmlWriter(vXmlWriter);
      return vBuilder.ToString();
    }

    /// <summary>
    /// Возвращает <b>true</b> если хоть одно из свойств изменено
    /// </summary>
    public bool IsDirty
    {
      get
      {
        foreach (IProperty vProperty in _properties.Values)
          if (vProperty.IsDirty)
            return true;
        return false;
      }
    }

    #endregion Методы

    #region IXmlSerializable Members
    XmlSchema IXmlSerializable.GetSchema()
    {
      return null;
    }

    void IXmlSerializable.ReadXml(XmlReader aReader)
    {
      // the serializer stands on its own element around Settings; a caller that read it stands on Settings
      bool vWrapped = aReader.MoveToContent() == XmlNodeType.Element && aReader.LocalName != XmlAttributeName;
      if (vWrapped) aReader.ReadStartElement();
      LoadFromXmlReader(aReader);
      if (vWrapped) aReader.ReadEndElement();
    }

    void IXmlSerializable.WriteXml(XmlWriter aWriter)
    {
      SaveToXmlWriter(aWriter);
    }

    #endregion
  }
}
