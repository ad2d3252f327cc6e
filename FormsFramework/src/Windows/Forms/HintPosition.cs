namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Расположения параметра HintPosition.
  /// </summary>
  public enum HintPosition
  {
    /// <summary>
    /// Слева от окна.
    /// </summary>
    hpLeft,

    /// <summary>
    /// Справа от окна.
    /// </summary>
    hpRight,

    /// <summary>
    /// Сверху от окна.
    /// </summary>
    hpTop,

    /// <summary>
    /// Снизу от окна.
    /// </summary>
    hpBottom
  }

//namespace FormsFramework.Windows.Forms
}
