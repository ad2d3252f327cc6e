namespace FormsFramework.Designers
{
  /// <summary>
  /// Дизайнер генерирует этот интерфейс при вызове подпрограмм визуализации расширений.
  /// </summary>
  public interface IAdornmentsDesign
  {
    /// <summary>
    /// Декорирование.
    /// </summary>
    void AdornmentsPaint();
  }
}
