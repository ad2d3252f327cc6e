using System;
using FrameworkBase.Data;

namespace FrameworkBase.Business.Attributes
{
  /// <summary>
  /// Часть частности даты (год, месяц, день и т.д.)
  /// </summary>
  [Serializable]
  public class DateTimePartAttribute : Attribute
  {
    #region Fields
    private DatePartBase _Part;
    #endregion

    #region Constructors
    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="DateTimePartAttribute"/>
    /// </summary>
    /// <param name="aDatePart">Часть даты</param>
    public DateTimePartAttribute(DatePartBase aDatePart)
    {
      // The part object is kept as given, including null.
      _Part = aDatePart;
    }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="DateTimePartAttribute"/>
    /// </summary>
    /// <param name="aPart">Часть даты</param>
    public DateTimePartAttribute(DateTimePartKind aPart)
    {
      // The kind is turned into a part object by DatePartBase.Create, so both constructors leave
      // Part holding a DatePartBase.
      _Part = DatePartBase.Create(aPart);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Часть даты
    /// </summary>
    public DatePartBase Part
    {
      get { return _Part; }
    }
    #endregion
  }
}
