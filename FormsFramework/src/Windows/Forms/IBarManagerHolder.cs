using DevExpress.XtraBars;

namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Интерфейс обёртки которая содержит BarManager и формирует
  /// экземпляры объектов BarItem.
  /// </summary>
  public interface IBarManagerHolder
  {
    /// <summary>
    /// См. <see cref="DevExpress.XtraBars.BarManager"/>.
    /// </summary>
    BarManager BarManager
    {
      // Only a getter is exposed, so callers reach the BarManager through the holder. The Create
      // methods below let each holder return its own subclasses of the AdvancedBar items. Item
      // types then follow the assembly that builds the form rather than this one. BarItemDispose
      // is the counterpart for clearing the references of items made this way.
      get;
    }

    /// <summary>
    /// Создание экземпляра типизированного подменю указанного класса.
    /// См. <see cref="FormsFramework.Windows.Forms.AdvancedBarSubItem"/>.
    /// </summary>
    /// <returns>
    /// Созданный экземпляр типизированного подменю.
    /// </returns>
    /// <remarks>
    /// <para>
    /// Автоматически вызывается из <see cref="FormsFramework.Windows.Forms.BarManagerHolder.AdvancedBarSubItemCreate"/>
    /// для переназначения реализации объекта <see cref="FormsFramework.Windows.Forms.AdvancedBarSubItem"/> в соответсвтвии
    /// со сборкой создающего объект (при создании форму обращаются к текущему IBarManagerHolder-у).
    /// </para>
    /// </remarks>
    AdvancedBarSubItem AdvancedBarSubItemCreate();

    /// <summary>
    /// Создание экземпляра типизированного пункта меню указанного класса.
    /// См. <see cref="FormsFramework.Windows.Forms.AdvancedBarButtonItem"/>.
    /// </summary>
    /// <returns>
    /// Созданный экземпляр типизированного подменю.
    /// </returns>
    /// <remarks>
    /// <para>
    /// Автоматически вызывается из <see cref="FormsFramework.Windows.Forms.BarManagerHolder.AdvancedBarButtonItemCreate"/>
    /// для переназначения реализации объекта <see cref="FormsFramework.Windows.Forms.AdvancedBarButtonItem"/> в соответсвтвии
    /// со сборкой создающего объект (при создании форму обращаются к текущему IBarManagerHolder-у).
    /// </para>
    /// </remarks>
    AdvancedBarButtonItem AdvancedBarButtonItemCreate();

    /// <summary>
    /// Создание экземпляра типизированного пункта меню указанного класса.
    /// См. <see cref="FormsFramework.Windows.Forms.AdvancedBarEditItem"/>.
    /// </summary>
    /// <returns>
    /// Созданный экземпляр типизированного подменю.
    /// </returns>
    /// <remarks>
    /// <para>
    /// Автоматически вызывается из <see cref="FormsFramework.Windows.Forms.BarManagerHolder.AdvancedBarEditItemCreate"/>
    /// для переназначения реализации объекта <see cref="FormsFramework.Windows.Forms.AdvancedBarEditItem"/> в соответсвтвии
    /// со сборкой создающего объект (при создании форму обращаются к текущему IBarManagerHolder-у).
    /// </para>
    /// </remarks>
    AdvancedBarEditItem AdvancedBarEditItemCreate();

    /// <summary>
    /// Метод вызывается при необходимости "вычистить" ссылки созданного экземпляра BarItem.
    /// См. <see cref="DevExpress.XtraBars.BarItem"/>.
    /// </summary>
    /// <param name="aBarItem"></param>
    void BarItemDispose(BarItem aBarItem);
  
  //IBarManagerHolder
  }

//namespace FormsFramework.Windows.Forms
}
