using System.ComponentModel;

namespace FormsFramework.Utils
{
  /// <summary>
  /// Делегат для обработки множества событий изменения состояния выполнения
  /// фоновой задачи.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  /// <returns>Результат обработки события.</returns>
  public delegate WorkingProgressChangedResult WorkingProgressChangedEventHandler(
    ProgressChangedEventArgs aEventArgs
  );

//namespace FormsFramework.Utils
}
