using System;
using System.Reflection;
using System.Windows.Forms;

using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms.RENVAREL.Configuration;
using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using FrameworkBase.Business;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.RENVAREL
{
  /// <summary>
  /// Formulář pro editaci
  /// </summary>
  [System.Reflection.Obfuscation(Exclude=true)]
  internal sealed partial class RENVARELEditForm : AdvancedForm
  {
    private BusinessObjectRENVAREL _businessObjectRENVAREL;

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing)
      {
        // Removes only the two handlers the constructor attached to the form's own methods.
        // Handlers supplied by the caller stay on the control.
        _businessObjectRENVAREL.EventAfterSave -= new EventHandlerBOAfter(BODMCSaveAndClose);
        _businessObjectRENVAREL.EventClose -= new EventHandlerBOAfter(BODMCClose);
      }

      base.Dispose(aDisposing);
    }

//----------------------------------------------------------------------------------------------

    #region private BODMCClose

    private void BODMCClose(EventArgsBOAfter aEventArgs)
    {
      Close();
    }

    #endregion private BODMCClose

    #region private BODMCSaveAndClose

    private void BODMCSaveAndClose(EventArgsBOAfter aEventArgs)
    {
      // Lets a ShowDialog caller tell a successful save from a plain close. BODMCClose leaves
      // DialogResult unset.
      DialogResult = DialogResult.OK;
      Close();
    }

    #endregion private BODMCSaveAndClose

//----------------------------------------------------------------------------------------------
#region Konstruktor & Dispose

    /// <summary>
    /// Konstruktor formuláře pro editaci
    /// </summary>
    /// <param name="aBusinessObject">Datová instance poskytující data pro editovaný formulář</param>
    /// <param name="aBOConfiguration">Konfigurace běhu nad objektem</param>
    /// <param name="aFormDescription">Popis formulářů</param>
    /// <param name="aNewObject">=True - je objekt pro aDataRow právě vytvořen</param>
    /// <param name="aReadOnly">Editační formulář pouze pro čtení</param>
    /// <param name="aSaveEnabled">Editační formulář s povoleným ukládáním</param>
    /// <param name="aEventBeforeSave">Obsluha událostí před uložením</param>
    /// <param name="aEventAfterSave">Obsluha událostí po uložení</param>
    /// <param name="aEventButtonClick">Obsluha událostí kliknuti na tlačítko</param>
    /// <param name="aEventLookupPrepare">Obsluha událostí připravy lookup tabulky</param>
    /// <param name="aEventEditFormShow">Událost nastávající při zobrazení EditFormu</param>
    /// <param name="aEventEditFormBOValueChanged">Událost nastávající při ValueChanged BusinessObjectRENVAREL v EditFormu</param>
    /// <param name="aResourceAssembly">Assembly s pokládanými prostředky dynamického formuláře</param>
    public RENVARELEditForm(
      IBusinessObject aBusinessObject, BOConfiguration aBOConfiguration, FormDescription aFormDescription, 
      bool aNewObject, bool aReadOnly, bool aSaveEnabled, 
      EventHandlerBOBefore aEventBeforeSave, EventHandlerBOAfter aEventAfterSave, EventHandlerBOButtonClick aEventButtonClick, EventHandlerLookupPrepare aEventLookupPrepare, EventHandlerEditFormShow aEventEditFormShow, EventHandlerEditFormBOValueChanged aEventEditFormBOValueChanged,
      Assembly aResourceAssembly)
    {
      InitializeComponent();

      this.Shown += 
        delegate(object sender, EventArgs e) 
          {
            // The handler is optional. The control is passed so the caller can act on it once the
            // form is visible.
            if (aEventEditFormShow != null) aEventEditFormShow(new EventArgsEditFormShow(_businessObjectRENVAREL));
          };
      
      // The caption is looked up by resource ID in the given assembly.
      Text = ResourceUtils.StringGet((aFormDescription.CaptionResourceID), aResourceAssembly);

      _businessObjectRENVAREL = new BusinessObjectRENVAREL(aBOConfiguration, aResourceAssembly);
      Controls.Add(_businessObjectRENVAREL);
      _businessObjectRENVAREL.SizeMode = SizeMode.Auto;
      _businessObjectRENVAREL.Location = new System.Drawing.Point(0, 0);
      _businessObjectRENVAREL.TabIndex = 0;
      // Attached ahead of the caller's aEventAfterSave handler.
      _businessObjectRENVAREL.EventAfterSave += new EventHandlerBOAfter(BODMCSaveAndClose);
      _businessObjectRENVAREL.EventClose += new EventHandlerBOAfter(BODMCClose);

      _businessObjectRENVAREL.DataSource = aBusinessObject;
      _businessObjectRENVAREL.ReadOnly = aReadOnly;
      _businessObjectRENVAREL.NewObjectEditing = aNewObject;
      _businessObjectRENVAREL.RaiseValueChangedOnDataBind = true;

      //Nastavení tlačítek panelu
      aBOConfiguration.PanelButtonsSet(aFormDescription.PanelButtons);

      //Události
      if (aEventBeforeSave != null) _businessObjectRENVAREL.EventBeforeSave += aEventBeforeSave;
      if (aEventAfterSave != null) _businessObjectRENVAREL.EventAfterSave += aEventAfterSave;
      if (aEventButtonClick != null) _businessObjectRENVAREL.EventButtonClick += aEventButtonClick;
      if (aEventLookupPrepare != null) _businessObjectRENVAREL.EventLookupPrepare += aEventLookupPrepare;
      if (aEventEditFormBOValueChanged != null) _businessObjectRENVAREL.EventValueChanged += aEventEditFormBOValueChanged;
      
      // Binds only after every caller handler is attached; moving this earlier would bind without
      // those handlers seeing it.
      _businessObjectRENVAREL.DataBind();

      //Stav tlačítka uložit
      _businessObjectRENVAREL.Actions.Enable(FixedCommand.Save, aSaveEnabled);

      SuspendLayout();
      try
      {
        this.AcceptButton = _businessObjectRENVAREL.AcceptButton;
        this.CancelButton = _businessObjectRENVAREL.CancelButton;
        // The control sizes itself in SizeMode.Auto after binding, so the form takes its client
        // size from it and replaces the designer's 194x175.
        this.ClientSize = _businessObjectRENVAREL.Size;
      }
      finally
      {
        // The false argument means no layout pass is forced here. Sizes were set directly.
        ResumeLayout(false);
      }
    }

    #endregion Konstruktor & Dispose

    /// <summary>
    /// Indikuje, zdali v průběhu editace byl objekt smazán.
    /// </summary>
    public bool ObjectWasDeletedDuringEdit
    {
      get { return _businessObjectRENVAREL.ObjectWasDeletedDuringEdit; }
    }
  }
}
