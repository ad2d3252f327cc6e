namespace FormsFramework.Utils.Hooks
{
  /// <summary>
  /// Делегат вызова процедуры обработки перехвата
  /// стандартной процедуры обработки перехватчика,(подключен к перехватчику
  /// через <see cref="FormsFramework.Utils.Hooks.SetWindowsHook(WindowHookAction,WindowHookProc)"/>).
  /// </summary>
  /// <param name="aAction"></param>
  public delegate void WindowHookProc(WindowHookAction aAction);

//namespace FormsFramework.Utils.Hooks
}
