using FormsFramework.Common.EventArguments;

namespace FormsFramework
{
  /// <summary>
  /// Делегат обработки события добавления бизнес-объекта.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerBOAdded(EventArgsBOAdded aEventArgs);

  /// <summary>
  /// Делегат обработки события после действия над бизнес-объектом.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerBOAfter(EventArgsBOAfter aEventArgs);

  /// <summary>
  /// Делегат обработки события перед действием над бизнес-объектом.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerBOBefore(EventArgsBOBefore aEventArgs);

  /// <summary>
  /// Делегат обработки нажатия на кнопку бизнес-объекта.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  /// <returns>Результат обработки события.</returns>
  public delegate bool EventHandlerBOButtonClick(EventArgsBOButtonClick aEventArgs);

  /// <summary>
  /// Делегат обработки события привязки данных бизнес-объекта.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerBODataBound(EventArgsBOData aEventArgs);

  /// <summary>
  /// Делегат обработки события изменения значения бизнес-объекта.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerBOValueChanged(EventArgsBOValueChanged aEventArgs);

  /// <summary>
  /// Делегат обработки события изменения значения ячейки.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerCellValueChanging(EventArgsCellValueChanging aEventArgs);

  /// <summary>
  /// Делегат обработки нажатия на пользовательскую кнопку.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  /// <returns>Результат обработки события.</returns>
  public delegate object EventHandlerCustomButtonClick(EventArgsCustomButtonClick aEventArgs);

  /// <summary>
  /// Делегат обработки события подготовки заголовка элемента данных.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerDataItemCaptionPrepare(EventArgsDataItemCaptionPrepare aEventArgs);

  /// <summary>
  /// Делегат обработки события перетаскивания.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerDragDrop(EventArgsDragDrop aEventArgs);

  /// <summary>
  /// Делегат обработки события изменения значения бизнес-объекта в форме редактирования.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerEditFormBOValueChanged(EventArgsEditFormBOValueChanged aEventArgs);

  /// <summary>
  /// Делегат обработки события показа формы редактирования.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerEditFormShow(EventArgsEditFormShow aEventArgs);

  /// <summary>
  /// Делегат обработки события подготовки выборки.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerLookupPrepare(EventArgsLookupPrepare aEventArgs);

  /// <summary>
  /// Делегат обработки события вставки.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerPaste(EventArgsPaste aEventArgs);

  /// <summary>
  /// Делегат обработки события смены строки.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события.</param>
  public delegate void EventHandlerRowChanged(EventArgsRowChanged aEventArgs);

//namespace FormsFramework
}
