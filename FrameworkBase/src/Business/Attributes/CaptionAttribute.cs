using System;

namespace FrameworkBase.Business.Attributes
{
  /// <summary>
  /// Заголовок свойства объекта, выводимый на экран
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  public class CaptionAttribute : Attribute
  {
    #region Конструкторы
    /// <summary>
    /// Конструктор атрибута, определящий имя выводимое на экран Заголовок свойства объекта
    /// </summary>
    /// <param name="aCaption">Имя выводимое на экран</param>
    public CaptionAttribute(string aCaption)
    {
      // The caption is kept exactly as given; null and empty strings are not checked.
      _Caption = aCaption;
    }
    #endregion

    #region Свойства
    private string _Caption;
    /// <summary>
    /// Заголовок свойства объекта, выводимый на экран
    /// </summary>
    public string Caption
    {
      get { return _Caption; }
    }
    #endregion
  }
}
