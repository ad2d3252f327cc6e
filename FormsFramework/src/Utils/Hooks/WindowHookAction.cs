namespace FormsFramework.Utils.Hooks
{
  /// <summary>
  /// Подключенные события хоста.
  /// </summary>
  public enum WindowHookAction
  {
    /// <summary>
    /// Подключение обработки события при "Activated".
    /// </summary>
    whaActivated,
  }

//namespace FormsFramework.Utils.Hooks
}
