namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Расположения параметра HintTextOrientation.
  /// </summary>
  public enum HintTextOrientation
  {
    /// <summary>
    /// Горизонтальное расположение.
    /// </summary>
    htoHorizontal,

    /// <summary>
    /// Вертикальное расположение.
    /// </summary>
    htoVertical
  }

//namespace FormsFramework.Windows.Forms
}
