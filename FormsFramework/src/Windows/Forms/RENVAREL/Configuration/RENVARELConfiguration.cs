/*
 * Reads a module group configuration from XML through the Load override, exposing the results as
 * read-only properties. Load fills the actions collection first, because the grid, the four
 * record-mode sections (Edit, Clone, New, View) and the forms section all receive that collection
 * when built. The Grid section is required. Forms is required only when at least one record-mode
 * section exists.
 */
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using System;
using System.Reflection;
using System.Xml;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration
{
  /// <summary>
  /// Конфигурация группы модуля.
  /// </summary>
  [Serializable]
  public class RENVARELConfiguration : XmlConfigurationBase
  {

    #region Закрытые

    private NameValueCollectionEx _Actions;

    /// <summary>
    /// Returns null when the named child section is absent, so Edit, Clone, New and View each stay
    /// null unless configured. Otherwise it builds the section with the actions already loaded.
    /// </summary>
    private BOConfiguration BOConfigurationLoad(XmlNode aXmlNode, string aName)
    {
      XmlNode lXmlNode = XmlUtils.ChildNodeFind(aXmlNode, aName);
      if (lXmlNode == null)
        return(null);
      else
        return(new BOConfiguration(lXmlNode, Actions));
    }

    /// <summary>
    /// Загрузка.
    /// </summary>
    /// <param name="aXmlNode">Узел структуры Xml.</param>
    protected override void Load(XmlNode aXmlNode)
    {
      XmlNode lXmlNode;
      // This must run before any section is built, since each one is passed the Actions property.
      // A missing Actions section gives an empty collection, not null.
      lXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Actions");
      if (lXmlNode != null)
        _Actions = ActionsLoad(lXmlNode);
      else
        _Actions = new NameValueCollectionEx(0);
      // A missing Grid section throws a hard framework exception, so a loaded configuration always
      // has Grid set.
      lXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Grid");
      if (lXmlNode == null)
        throw (new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Missing 'Grid' configuration section in configuration file.", ExceptionKind.Hard));
      _Grid = new BCConfiguration(lXmlNode, Actions);
      _Edit = BOConfigurationLoad(aXmlNode, "Edit");
      _Clone = BOConfigurationLoad(aXmlNode, "Clone");
      _New = BOConfigurationLoad(aXmlNode, "New");
      _View = BOConfigurationLoad(aXmlNode, "View");
      // A file with Grid and Edit but no Forms throws. A file with only Grid (and optionally
      // Actions) loads with Forms left null.
      lXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Forms");
      if (lXmlNode != null)
        _Forms = new FormConfiguration(lXmlNode, Actions);
      else
        if ((_Edit != null)||(_New != null)||(_View != null)||(_Clone != null))
          throw (new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Missing 'Forms' configuration section in configuration file.", ExceptionKind.Hard));
    }

    #endregion

    #region Конструкторы

    /// <summary>
    /// Конструктор класса.
    /// </summary>
    /// <param name="aConfigurationFile">Имя файла конфигурации.</param>
    /// <param name="aResourceAssembly">Сборка с ресурсами.</param>
    public RENVARELConfiguration(
      string aConfigurationFile,
      Assembly aResourceAssembly
    )
      : base(aConfigurationFile, aResourceAssembly )
    {
    }

    #endregion
    
    #region Свойства

    /// <summary>
    /// Действия.
    /// </summary>
    public NameValueCollectionEx Actions
    {
      get
      {
        return(_Actions);
      }//get
    }

    private BOConfiguration _Clone;

    /// <summary>
    /// Конфигурация режима клонирования.
    /// </summary>
    public BOConfiguration Clone
    {
      get
      {
        return(_Clone);
      }
    }

    private BOConfiguration _Edit;

    /// <summary>
    /// Конфигурация режима редактирования.
    /// </summary>
    public BOConfiguration Edit
    {
      get
      {
        return(_Edit);
      }
    }

    private FormConfiguration _Forms;

    /// <summary>
    /// Формы.
    /// </summary>
    public FormConfiguration Forms
    {
      get
      {
        return(_Forms);
      }
    }

    private BCConfiguration _Grid;

    /// <summary>
    /// Конфигурация управляющего элемента-грида.
    /// </summary>
    public BCConfiguration Grid
    {
      get
      {
        return(_Grid);
      }
    }

    private BOConfiguration _New;

    /// <summary>
    /// Конфигурация режима создания.
    /// </summary>
    public BOConfiguration New
    {
      get
      {
        return(_New);
      }
    }

    private BOConfiguration _View;

    /// <summary>
    /// Конфигурация режима просмотра.
    /// </summary>
    public BOConfiguration View
    {
      get
      {
        return(_View);
      }
    }

    #endregion
  
  //RENVARELConfiguration
  }

//namespace FormsFramework.Windows.Forms.RENVAREL.Configuration
}
