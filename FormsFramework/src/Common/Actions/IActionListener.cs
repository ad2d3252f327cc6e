using FormsFramework.Common;

namespace FormsFramework.Common.Actions
{
  /// <summary>
  /// Интерфейс обработчика действий.
  /// </summary>
  public interface IActionListener
  {
    
    /// <summary>
    /// Коллекция действий.
    /// </summary>
    ActionCollection Actions
    {
      // Only a getter is declared, so implementers decide how the collection is built. Callers
      // cannot replace it through this interface.
      get;
    }

    /// <summary>
    /// Исполнение действия.
    /// </summary>
    /// <param name="aKey">Ключ действия.</param>
    /// <param name="aState">Состояние системы.</param>
    /// <returns>Признак исполнения действия.</returns>
    object ActionPerform(object aKey, object aState);

    /// <summary>
    /// Выставлен ли режим "только для чтения".
    /// </summary>
    bool ReadOnly
    {
      get;
    }
  }
}
