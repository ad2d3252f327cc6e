using System;

namespace FormsFramework.Utils.Hooks
{
  /// <summary>
  /// Делегат вызова функции (СОВМЕСТИМ С DELPHI),стандартная подпрограмма
  /// перехватчика (подключен к перехватчику через <see cref="SetWindowsHookEx"/>).
  /// </summary>
  /// <param name="ncode"></param>
  /// <param name="wParam"></param>
  /// <param name="lParam"></param>
  /// <returns></returns>
  public delegate IntPtr Hook(int ncode, IntPtr wParam, IntPtr lParam);

//namespace FormsFramework.Utils.Hooks
}
