namespace FormsFramework
{
  /// <summary>
  /// Действия по управлению формой.
  /// </summary>
  internal enum ActionKind
  {
    /// <summary>
    /// Действие из репертуара.
    /// </summary>
    FixedCommand,
    /// <summary>
    /// Действие, определяемое пользователем.
    /// </summary>
    CustomCommand,
    /// <summary>
    /// Действия над мастером.
    /// </summary>
    WizardCommand
  }


  /// <summary>
  /// Кнопки действий.
  /// </summary>
  [System.Flags]
  internal enum ActionButtonKind
  {
    /// <summary>
    /// Нет.
    /// </summary>
    Default = 0,
    /// <summary>
    /// Кнопка подтверждения.
    /// </summary>
    Accept = 1,
    /// <summary>
    /// Кнопка отмены.
    /// </summary>
    Cancel = 2,
  }

  /// <summary>
  /// Типы кнопок.
  /// </summary>
  public enum ButtonType
  {
    /// <summary>
    /// Кнопка не определена.
    /// </summary>
    Unknown,
    
    /// <summary>
    /// Просмотр записи.
    /// </summary>
    RecordView,
    
    /// <summary>
    /// Редактирование записи.
    /// </summary>
    RecordEdit,
    
    /// <summary>
    /// Удаление записи.
    /// </summary>
    RecordDelete,

    /// <summary>
    /// Создание новой записи.
    /// </summary>
    RecordNew,

    /// <summary>
    /// Клонирование записи.
    /// </summary>
    RecordClone,

    /// <summary>
    /// Обновление списка записей.
    /// </summary>
    GrigRefresh,

    /// <summary>
    /// Реадктирование записей в таблице - начало.
    /// </summary>
    GridEditBegin,

    /// <summary>
    /// Реадктирование записей в таблице - сохранение.
    /// </summary>
    GridEditEnd,
    
    /// <summary>
    /// Реадктирование записей в таблице - отмена.
    /// </summary>
    GridEditCancel,
    
    /// <summary>
    /// Перемещение на первую запись.
    /// </summary>
    MoveFirst,
    
    /// <summary>
    /// Перемещение на предыдущую страницу.
    /// </summary>
    MovePrevPage,
    
    /// <summary>
    /// Перемещение на предыдущую запись.
    /// </summary>
    MovePrev,
    
    /// <summary>
    /// Перемещение на последующую запись.
    /// </summary>
    MoveNext,
    
    /// <summary>
    /// Перемещение на последующую страницу.
    /// </summary>
    MoveNextPage,
    
    /// <summary>
    /// Перемещение на последнюю запись.
    /// </summary>
    MoveLast
  }

  /// <summary>
  /// Физическое расположение панелей в управляющем элементе - форме редактирования.
  /// </summary>
  public enum FixedPanelSplit
  {
    /// <summary>
    /// Нет фиксированной панели.
    /// </summary>
    None,

    /// <summary>
    /// Фиксирована первая панель.
    /// </summary>
    Panel1,

    /// <summary>
    /// Фиксирована вторая панель.
    /// </summary>
    Panel2,
  }

  /// <summary>
  /// Действия мастера.
  /// </summary>
  public enum WizardCommand
  {
    /// <summary>
    /// Подтверждение действий.
    /// </summary>
    Accept,

    /// <summary>
    /// Перемещение на предыдущую страницу.
    /// </summary>
    Back,

    /// <summary>
    /// Отмена действий.
    /// </summary>
    Cancel,
  }

  /// <summary>
  /// Действия по управлению формой.
  /// </summary>
  public enum FixedCommand
  {
    /// <summary>
    /// First member, so the default value 0 reads as Unknown.
    /// </summary>
    Unknown,
    /// <summary>
    /// Values follow declaration order, 0 to 8; inserting a member renumbers all the members after
    /// it.
    /// </summary>
    View,
    Edit,
    Delete,
    New,
    Clone,
    Refresh,
    /// <summary>
    /// Save and Cancel have no member of the same name in ButtonType.
    /// </summary>
    Save,
    Cancel,
  }

  /// <summary>
  /// Типы столбцов.
  /// </summary>
  internal enum ColumnKind
  {
    /// <summary>
    /// Отображение данных.
    /// </summary>
    Data,

    /// <summary>
    /// Отображение управляющих элементов.
    /// </summary>
    Buttons,

    /// <summary>
    /// Отображение описания данных.
    /// </summary>
    Description
  }

  /// <summary>
  /// Типы редакторов.
  /// </summary>
  internal enum EditorType
  {
    /// <summary>
    /// Простой текст.
    /// </summary>
    Edit,

    /// <summary>
    /// Переключатель.
    /// </summary>
    CheckBox,
    
    /// <summary>
    /// Дата.
    /// </summary>
    Calendar,

    /// <summary>
    /// Специализированный текст.
    /// </summary>
    MemoEx,

    /// <summary>
    /// Обычный текст.
    /// </summary>
    Memo,

    /// <summary>
    /// Пароль.
    /// </summary>
    Password,

    /// <summary>
    /// Простая выборка.
    /// </summary>
    ComboBox,

    /// <summary>
    /// Древовидная выборка.
    /// </summary>
    ComboBoxTree,

    /// <summary>
    /// Время.
    /// </summary>
    Time,

    /// <summary>
    /// Кнопки + текст.
    /// </summary>
    ButtonEdit,

    /// <summary>
    /// Редактируемая выборка
    /// </summary>
    ComboBoxEditable,

    /// <summary>
    /// Радио-кнопка
    /// </summary>
    RadioGroup,

    /// <summary>
    /// Отображение цвета текста
    /// </summary>
    Color,

    /// <summary>
    /// Спинер
    /// </summary>
    Spin,

    /// <summary>
    /// Спинер с возможностью ввода
    /// </summary>
    SpinEditable,

    /// <summary>
    /// Файл
    /// </summary>
    FilePicker
   }

  /// <summary>
  /// Вид управляющей панели формы заголовок закладки.
  /// </summary>
  public enum TabHeaderShow
  {
    /// <summary>
    /// Показывать заголовок.
    /// </summary>
    True,
    /// <summary>
    /// Не показывать заголовок.
    /// </summary>
    False,
    /// <summary>
    /// Уточняется в дочерних.
    /// </summary>
    Default,
  }

  /// <summary>
  /// Скины DevExpress (связаны с цифровым значением!).
  /// </summary>
  public enum SkinStyle
  {
    /// <summary>
    /// Caramel.
    /// </summary>
   Caramel = 0,

   /// <summary>
   /// MoneyTwins.
   /// </summary>
   MoneyTwins = 1,

   /// <summary>
   /// Lilian.
   /// </summary>
   Lilian = 2,

   /// <summary>
   /// TheAsphaltWorld.
   /// </summary>
   TheAsphaltWorld = 3,

   /// <summary>
   /// iMaginary.
   /// </summary>
   iMaginary = 4,

   /// <summary>
   /// Black.
   /// </summary>
   Black = 5,

   /// <summary>
   /// Blue.
   /// </summary>
   Blue = 6,

   /// <summary>
   /// Coffee.
   /// </summary>
   Coffee = 64,

   /// <summary>
   /// LiquidSky.
   /// </summary>
   LiquidSky = 65,

   /// <summary>
   /// LondonLiquidSky.
   /// </summary>
   LondonLiquidSky = 66,

   /// <summary>
   /// GlassOceans.
   /// </summary>
   GlassOceans = 67,

   /// <summary>
   /// Stardust.
   /// </summary>
   Stardust = 68,

   /// <summary>
   /// Office2007Blue.
   /// </summary>
   Office2007Blue = 96,

   /// <summary>
   /// Office2007Black.
   /// </summary>
   Office2007Black = 97,

   /// <summary>
   /// Office2007Silver.
   /// </summary>
   Office2007Silver = 98,
  
   /// <summary>
   /// Office2000.
   /// </summary>
   Office2000 = 128,

   /// <summary>
   /// Office2003.
   /// </summary>
   Office2003 = 129,

   /// <summary>
   /// OfficeXP.
   /// </summary>
   OfficeXP = 130,

   /// <summary>
   /// Windows.
   /// </summary>
   Windows = 131,

   /// <summary>
   /// WindowsXP.
   /// </summary>
   WindowsXP = 132,

   /// <summary>
   /// Envy8.
   /// </summary>
   Envy8 = 160
  }

  /// <summary>
  /// Стандартные скины предоставляемые DevExpress.
  /// </summary>
  public enum StandartSkinStyle
  {
    /// <summary>
    /// Caramel.
    /// </summary>
    Caramel = 0,

    /// <summary>
    /// MoneyTwins.
    /// </summary>
    MoneyTwins = 1,

    /// <summary>
    /// Lilian.
    /// </summary>
    Lilian = 2,

    /// <summary>
    /// TheAsphaltWorld.
    /// </summary>
    TheAsphaltWorld = 3,

    /// <summary>
    /// iMaginary.
    /// </summary>
    iMaginary = 4,

    /// <summary>
    /// Black.
    /// </summary>
    Black = 5,

    /// <summary>
    /// Blue.
    /// </summary>
    Blue = 6
  }

  /// <summary>
  /// Bonus skins предоставляемые DevExpress.
  /// </summary>
  public enum BonusSkinStyle
  {
    /// <summary>
    /// Coffee.
    /// </summary>
    Coffee = 64,
   
    /// <summary>
    /// LiquidSky.
    /// </summary>
    LiquidSky = 65,

    /// <summary>
    /// LondonLiquidSky.
    /// </summary>
    LondonLiquidSky = 66,

    /// <summary>
    /// GlassOceans.
    /// </summary>
    GlassOceans = 67,

    /// <summary>
    /// Stardust.
    /// </summary>
    Stardust = 68,
  }

  /// <summary>
  /// Office скины предоставляемые DevExpress.
  /// </summary>
  public enum OfficeSkinStyle
  {
    /// <summary>
    /// Office2007Blue.
    /// </summary>
    Office2007Blue = 96,

    /// <summary>
    /// Office2007Black.
    /// </summary>
    Office2007Black = 97,

    /// <summary>
    /// Office2007Silver.
    /// </summary>
    Office2007Silver = 98,
  
    /// <summary>
    /// Office2000.
    /// </summary>
    Office2000 = 128,

    /// <summary>
    /// Office2003.
    /// </summary>
    Office2003 = 129,

    /// <summary>
    /// OfficeXP.
    /// </summary>
    OfficeXP = 130,
  }

  /// <summary>
  /// Windows скины предоставляемые DevExpress.
  /// </summary>
  public enum WindowsSkinStyle
  {
    /// <summary>
    /// Windows.
    /// </summary>
    Windows = 131,

    /// <summary>
    /// WindowsXP.
    /// </summary>
    WindowsXP = 132
  }

  /// <summary>
  /// Отображение картинки.
  /// </summary>
  public enum SizeMode
  {
    /// <summary>
    /// True - Позиционирование картинки по диагонали.
    /// </summary>
    Normal,

    /// <summary>
    /// False - Показ в левом верхнем углу.
    /// </summary>
    Auto,

    /// <summary>
    /// Strech - Растягивание.
    /// </summary>
    Strech,

    /// <summary>
    /// Center - По центру.
    /// </summary>
    Center
  }

  /// <summary>
  /// Стиль линии обрамления.
  /// </summary>
  public enum AdvancedBorderStyle
  {
    /// <summary>
    /// Без видимой линии обрамления.
    /// </summary>
    NoBorder,
    
    /// <summary>
    /// Одинарная линия обрамления.
    /// </summary>
    Simple,
    
    /// <summary>
    /// Одинарная линия обрамления с эффектом выпячивания.
    /// </summary>
    Flat,
    
    /// <summary>
    /// Одинарная линии обрамления с эффектом выпячивания и раскраской
    /// подпункта отображения заголовка в текущем цвете системы.
    /// </summary>
    HotFlat,
    
    /// <summary>
    /// Одна сплошная линия в цвет системы.
    /// </summary>
    UltraFlat,
    
    /// <summary>
    /// Тени.
    /// </summary>
    Style3D,

    /// <summary>
    /// Стиль Office 2003.
    /// </summary>
    Office2003,

    /// <summary>
    /// Использование настройки в дочерних.
    /// </summary>
    Default
  }

}
