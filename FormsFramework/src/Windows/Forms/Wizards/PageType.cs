namespace FormsFramework.Windows.Forms.Wizards
{
  /// <summary>
  /// Вид страниц.
  /// </summary>
  public enum PageType
  {
    /// <summary>
    /// Обычная страница.
    /// </summary>
    ptNormal,
    /// <summary>
    /// Первая страница.
    /// </summary>
    ptStart,
    /// <summary>
    /// Последняя страница.
    /// </summary>
    ptFinish,
    /// <summary>
    /// Страница завершения работы.
    /// </summary>
    ptCancel
  }
}
