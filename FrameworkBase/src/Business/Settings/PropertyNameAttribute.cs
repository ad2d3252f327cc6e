using System;
using System.Reflection;

namespace FrameworkBase.Business.Settings
{
  /// <summary>
  /// Содержит имя свойства объекта как строку
  /// </summary>
  [Obfuscation(Exclude = true)]
  public class PropertyNameAttribute : Attribute
  {
    private readonly string _Name;

    /// <summary>
    /// Создает атрибут PropertyNameAttribute
    /// </summary>
    /// <param name="aName">Имя свойства</param>
    public PropertyNameAttribute(string aName)
    {
      // The name is stored as a plain string and is not matched against any real property.
      _Name = aName;
    }

    /// <summary>
    /// Возвращает имя свойства 
    /// </summary>
    public string Name
    {
      get { return _Name; }
    }
  }
}
