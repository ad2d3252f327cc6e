namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Расположения параметра HintPointerLocation.
  /// </summary>
  public enum HintPointerLocation
  {
    /// <summary>
    /// Прижать указатель к левом или верхнему краю.
    /// </summary>
    hplNear,

    /// <summary>
    /// Расположить указатель по центру.
    /// </summary>
    hplCenter,

    /// <summary>
    /// Прижать указатель к правому или нижнему краю.
    /// </summary>
    hplFar
  }

//namespace FormsFramework.Windows.Forms
}
