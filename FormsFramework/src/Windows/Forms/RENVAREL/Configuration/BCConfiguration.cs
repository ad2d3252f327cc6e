using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration
{
  /// <summary>
  /// Конфигурация управляющего элемента-грида.
  /// </summary>
  [Serializable]
  public class BCConfiguration : ConfigurationBase
  {
    #region Закрытые

    private bool _AllowColumnMoving;

    private bool _AllowDrag;

    private bool _AllowDrop;

    private bool _AllowFilter;

    private bool _AllowGridEdit;

    private bool _AllowGridNew;

    private bool _AllowSort;

    private BCColumnDescription[] _Columns;

    private bool _ColumnsAutoWidth;

    private bool _EditingButtonsVisible;

    private bool _EvenOddRowsShow;

    private bool _FocusedCellVisible;

    private bool _HeaderVisible;

    private HintConfiguration _Hint;

    private bool _IndicatorVisible;

    private bool _NavigatorVisible;

    private bool _MovingButtonsVisible;

    /// <summary>
    /// Привязка действий.
    /// </summary>
    protected override void ActionAssign()
    {
      // Base actions are bound first. Each column then binds its own actions against the same
      // Actions collection.
      base.ActionAssign();
      // _Columns is null until Load has filled it, so this check covers a call made before
      // loading.
      if(_Columns != null)
        foreach (ColumnDescriptionBase lColumn in _Columns)
          lColumn.ActionAssign(Actions);
    }

    /// <summary>
    /// Загрузка.
    /// </summary>
    /// <param name="aXmlNode">Узел структуры Xml.</param>
    protected override void Load(XmlNode aXmlNode)
    {
      XmlNode lXmlNode;
      // Base attributes are read before the grid-specific ones below.
      base.Load(aXmlNode);
      // Each flag falls back to its default when the attribute is absent. Editing, sorting, column
      // auto width, headers, navigator, indicator and both button sets default to on. Filtering,
      // column moving, drag, drop, Insert, even/odd rows and the focused cell default to off.
      _AllowFilter = XmlUtils.AttributeBoolGet(aXmlNode, "AllowFilter", false);
      _AllowColumnMoving = XmlUtils.AttributeBoolGet(aXmlNode, "AllowColumnMoving", false);
      _AllowDrag = XmlUtils.AttributeBoolGet(aXmlNode, "AllowDrag", false);
      _AllowDrop = XmlUtils.AttributeBoolGet(aXmlNode, "AllowDrop", false);
      _AllowGridEdit = XmlUtils.AttributeBoolGet(aXmlNode, "AllowGridEdit", true);
      _AllowGridNew = XmlUtils.AttributeBoolGet(aXmlNode, "AllowGridNew", false);
      _AllowSort = XmlUtils.AttributeBoolGet(aXmlNode, "AllowSort", true);
      _ColumnsAutoWidth = XmlUtils.AttributeBoolGet(aXmlNode, "ColumnsAutoWidth", true);
      _EditingButtonsVisible = XmlUtils.AttributeBoolGet(aXmlNode, "EditingButtonsVisible", true);
      _EvenOddRowsShow = XmlUtils.AttributeBoolGet(aXmlNode, "EvenOddRowsShow", false);
      _FocusedCellVisible = XmlUtils.AttributeBoolGet(aXmlNode, "FocusedCellVisible", false);
      _HeaderVisible = XmlUtils.AttributeBoolGet(aXmlNode, "HeaderVisible", true);
      _NavigatorVisible = XmlUtils.AttributeBoolGet(aXmlNode, "NavigatorVisible", true);
      _IndicatorVisible = XmlUtils.AttributeBoolGet(aXmlNode, "IndicatorVisible", true);
      _MovingButtonsVisible = XmlUtils.AttributeBoolGet(aXmlNode, "MovingButtonsVisible", true);
      ArrayList lArrayList = new ArrayList();
      // Columns keep document order. An empty 'Columns' element yields a zero-length array rather
      // than null.
      lXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Columns");
      foreach (XmlNode lXmlChildNode in lXmlNode.ChildNodes)
      {//foreach
        // XML comments are allowed between columns and are skipped.
        if (lXmlChildNode is XmlComment) continue;
        // Any other child element aborts the load with a hard exception. _Columns is assigned only
        // after the loop, so no partial list is stored.
        if (!StringUtils.Equals(lXmlChildNode.Name, "Column", true))
          throw (new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Invalid child node name '" + lXmlChildNode.Name + "'", ExceptionKind.Hard));
        lArrayList.Add(new BCColumnDescription(lXmlChildNode));
      }//foreach (lXmlChildNode in lXmlNode.ChildNodes
      // This typed array is what the Columns property returns.
      _Columns = (BCColumnDescription[])(lArrayList.ToArray(typeof(BCColumnDescription)));
      // The 'Hint' section is optional; without it Hint stays null.
      XmlNode lXmlHint = XmlUtils.ChildNodeFind(aXmlNode, "Hint");
      if (lXmlHint != null)
        _Hint = new HintConfiguration(lXmlHint);
    }

    #endregion

    #region Конструкторы

    /// <summary>
    /// Конструктор класса.
    /// </summary>
    /// <param name="aXmlNode">Узел структуры XML.</param>
    /// <param name="aActions">Действия.</param>
    public BCConfiguration(
      XmlNode aXmlNode,
      NameValueCollectionEx aActions
    )
      : base(aXmlNode, aActions)
    {
      // This runs after the base constructor, so a grid starts left-aligned whatever the base
      // constructor set.
      Align = HorizontalAlignment.Left;
    }

    #endregion
    
    #region Свойства

    /// <summary>
    /// Разрешено ли перемещения столбцов.
    /// </summary>
    public bool AllowColumnMoving
    {
      get
      {
        return(_AllowColumnMoving);
      }//get
    }

    /// <summary>
    /// Разрешено ли начало перетаскивания.
    /// </summary>
    public bool AllowDrag
    {
      get
      {
        return(_AllowDrag);
      }//get
    }

    /// <summary>
    /// Разрешено ли перетягивание.
    /// </summary>
    public bool AllowDrop
    {
      get
      {
        return(_AllowDrop);
      }//get
    }

    /// <summary>
    /// Разрешена ли индивидуальная фильтрация.
    /// </summary>
    public bool AllowFilter
    {
      get
      {
        return(_AllowFilter);
      }//get
    }

    /// <summary>
    /// Разрешено ли редактирование записей на месте.
    /// </summary>
    public bool AllowGridEdit
    {
      get
      {
        return(_AllowGridEdit);
      }//get
    }

    /// <summary>
    /// Разрешено нажатие на клавишу {Insert}.
    /// </summary>
    public bool AllowGridNew
    {
      get
      {
        return(_AllowGridNew);
      }//get
    }

    /// <summary>
    /// Разрешена ли сортировка.
    /// </summary>
    public bool AllowSort
    {
      get
      {
        return(_AllowSort);
      }//get
    }

    /// <summary>
    /// Столбцы.
    /// </summary>
    public BCColumnDescription[] Columns
    {
      get
      {
        // The stored array itself is returned, so changes to its elements affect this
        // configuration.
        return(_Columns);
      }//get
    }

    /// <summary>
    /// Подгонять ли ширину столбцов под ширину элемента.
    /// </summary>
    public bool ColumnsAutoWidth
    {
      get
      {
        return(_ColumnsAutoWidth);
      }//get
    }

    /// <summary>
    /// Показывать кнопки на месте редактирования записей.
    /// </summary>
    public bool EditingButtonsVisible
    {
      get
      {
        return(_EditingButtonsVisible);
      }//get
    }

    /// <summary>
    /// Чередовать цвет фона четных/нечетных строк.
    /// </summary>
    public bool EvenOddRowsShow
    {
      get
      {
        return(_EvenOddRowsShow);
      }//get
    }

    /// <summary>
    /// Подсвечивать активную ячейку.
    /// </summary>
    public bool FocusedCellVisible
    {
      get
      {
        return(_FocusedCellVisible);
      }//get
    }

    /// <summary>
    /// Видимость заголовков.
    /// </summary>
    public bool HeaderVisible
    {
      get
      {
        return(_HeaderVisible);
      }//get
    }

    /// <summary>
    /// Конфигурация подсказок.
    /// </summary>
    public HintConfiguration Hint
    {
      get
      {
        return(_Hint);
      }//get
    }

    /// <summary>
    /// Видимость индикации активной записи.
    /// </summary>
    public bool IndicatorVisible
    {
      get
      {
        return(_IndicatorVisible);
      }//get
    }

   /// <summary>
   /// NavigatorVisible
   /// </summary>
    public bool NavigatorVisible
    {
      get
      {
        return(_NavigatorVisible);
      }//get
    }

   /// <summary>
   /// MovingButtonsVisible
   /// </summary>
   public bool MovingButtonsVisible
   {
     get
     {
       return (_MovingButtonsVisible);
     }//get
   }

    #endregion
  
  //BCConfiguration
  }
//namespace FormsFramework.Windows.Forms.RENVAREL.Configuration
}
