using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils.Drawing;

namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Предоставляет размеры и параметры композиции различных частей редактора группового выбора переключателей.
  /// </summary>
  public class AdvancedRadioGroupViewInfo : RadioGroupViewInfo
  {
    /// <summary>
    /// Defaults to 1, so MinItemHeight equals the base value until a count is set.
    /// </summary>
    private int _CaptionLinesCount = 1;
    /// <summary>
    /// Количество строк.
    /// </summary>
    public int CaptionLinesCount 
    { 
      get
      {
        return _CaptionLinesCount;
      }
      set
      {
        _CaptionLinesCount = value;
      }
    }
    
    /// <summary>
    /// Задает минимальную высоту переключателя элемента списка.
    /// </summary>
    protected override int MinItemHeight
    { 
      get
      {
        // Scales the base item height by line count. For example, a base of 16 with 3 lines gives
        // 48. A count of 0 yields 0.
        return base.MinItemHeight * _CaptionLinesCount;
      }
    }

    /// <summary>
    /// Инициализирует новый экземпляр класса.
    /// </summary>
    /// <param name="item"></param>

    public AdvancedRadioGroupViewInfo(RepositoryItem item)
      : base(item)
    {
    }
  
  //AdvancedRadioGroupViewInfo
  }

//namespace FormsFramework.Windows.Forms
}
