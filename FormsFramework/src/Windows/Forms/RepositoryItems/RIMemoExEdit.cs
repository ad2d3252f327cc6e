using FormsFramework.Windows.Forms.Editors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;

namespace FormsFramework.Windows.Forms.RepositoryItems {

  /// <summary>
  /// Специализированный редактор текста.
  /// </summary>
  public class RIMemoExEdit : RepositoryItemMemoExEdit
  {

    /// <summary>
    /// No images are returned unless ImageUse is set, so the editor's state appears in the corner
    /// only when ImageUse is turned on.
    /// </summary>
    protected override object DefaultImages
    {
      get
      {
        return (ImageUse ? base.DefaultImages : null);
      }
    }

    /// <summary>
    /// Определяет конкретный класс, который обеспечивает повторное использование предварительно настроенного пользовательского редактора.
    /// </summary>
    protected override EditorClassInfo EditorClassInfo
    {
      get
      {
        // The editor is looked up by EditorTypeName, so an editor must be registered under that
        // exact name in EditorRegistrationInfo.Default.
        return EditorRegistrationInfo.Default.Editors[EditorTypeName];
      }
    }

    /// <summary>
    /// Имя типа редактора.
    /// </summary>
    [
    Browsable(false)
    ]
    public override string EditorTypeName
    {
      get
      {
        // This must match the name of the registered editor, because EditorClassInfo looks it up
        // by this name.
        return ("AdvancedMemoExEdit");
      }
    }

    private bool _ImageUse = false;

    /// <summary>
    /// Значение, показывающее, отображается ли состояние редактора в правом нижнем углу редактора текста.
    /// </summary>
    [
    DefaultValue(false)
    ]
    public bool ImageUse
    {
      get
      {
        return (_ImageUse);
      }
      set
      {
        _ImageUse = value;
      }
    }

    /// <summary>
    /// Для вызова диалога редактирования текста программным способом.
    /// </summary>
    [
    EditorBrowsable(EditorBrowsableState.Never),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Browsable(false)
    ]
    public new RIMemoExEdit Properties
    {
      // Returns this item itself, typed as RIMemoExEdit, in place of the base Properties member.
      get
      {
        return (this);
      }
    }

  //RIMemoExEdit
  }

//namespace FormsFramework.Windows.Forms.RepositoryItems
}
