namespace FormsFramework.Windows.Forms
{

  /// <summary>
  /// Листговщики.
  /// </summary>
  public enum OrientationControlType
  {
    /// <summary>
    /// Сделать видимым управляющий элементов, находящийся под активной записью.
    /// </summary>
    octBottom,

    /// <summary>
    /// Сделать видимым управляющий элементов, находящийся слева от активной записи.
    /// </summary>
    octLeft,

    /// <summary>
    /// Сделать видимым управляющий элементов, находящийся справа от активной записи.
    /// </summary>
    octRight
  }

//namespace FormsFramework.Windows.Forms
}
