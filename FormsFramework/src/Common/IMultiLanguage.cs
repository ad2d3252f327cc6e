namespace FormsFramework.Common
{
  /// <summary>
  /// Интерфейс многоязычности.
  /// </summary>
  public interface IMultiLanguage
  {
    /// <summary>
    /// Обновление текущего языка интерфейса.
    /// </summary>
    void LanguageUpdate();

    /// <summary>
    /// Сборка с ресурсами.
    /// </summary>
    System.Reflection.Assembly ResourceAssembly{ get; }

  }
}
