using System;

namespace FrameworkBase.Business.Attributes
{
  /// <summary>
  /// Определяет имя значения перечеслиния для атрибутов класса
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  public class EnumRepresentationAttribute : Attribute
  {
    private string[] _RepresentationValues;

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="EnumRepresentationAttribute"/>
    /// </summary>
    /// <param name="aRepresentationValues">Имя выводимомое в отчете или на экран</param>
    public EnumRepresentationAttribute(string[] aRepresentationValues)
    {
      // The array is stored by reference, so later changes made by the caller show through
      // RepresentationValues.
      _RepresentationValues = aRepresentationValues;
    }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="EnumRepresentationAttribute"/>
    /// </summary>
    public EnumRepresentationAttribute()
    {
      // Without values, RepresentationValues returns null, so readers of the attribute must handle
      // null.
      _RepresentationValues = null;
    }

    /// <summary>
    /// Значение предоставления перечисления
    /// </summary>
    public string[] RepresentationValues
    {
      get { return _RepresentationValues; }
    }
  }
}
