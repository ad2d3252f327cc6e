/*
 * Reads one column's settings from an XML node's attributes and later binds the column, and any
 * buttons it has, to named actions. Load first runs the base loader for the caption resource ID,
 * then reads the column attributes with defaults and rejects a lookup column that has no source.
 * ActionAssign must run after Load, because it resolves the action name that Load stored.
 */
using System;
using System.Reflection;
using System.Xml;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration.Description
{
    /// <summary>
    /// Column description base.
    /// </summary>
    [Serializable]
    [System.Reflection.Obfuscation(Exclude = true)]
    public abstract class ColumnDescriptionBase : DescriptionBase
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aXmlNode">Xml node.</param>
        protected ColumnDescriptionBase(XmlNode aXmlNode) :
            base(aXmlNode)
        {}
        #endregion

        #region Data Members
        /// <summary>
        /// Resolved by ActionAssign from _actionCommand; stays null before that or when
        /// ActionCommand is empty.
        /// </summary>
        private ActionDescription _Action;
        private string _actionCommand;
        private string _Align;
        /// <summary>
        /// Loaded only for Buttons columns and left null for other kinds.
        /// </summary>
        private ButtonDescription[] _Buttons;
        private EditorType _Editor;
        private string _Format;
        private string _LookupField;
        private string _LookupFile;
        private string _LookupType;
        private bool _LookupUpdateOnLanguageChange;
        private ColumnKind _Kind;
        private string _Name;
        private bool _ReadOnly;
        private bool _Sorted;
        #endregion

        #region Properties
        internal EditorType Editor
        {
            get { return _Editor; }
        }

        internal string LookupType
        {
            get { return _LookupType; }
        }

        internal ColumnKind Kind
        {
            get { return _Kind; }
        }

        public ActionDescription Action
        {
            get { return _Action; }
        }

        public string Align
        {
            get { return _Align; }
        }

        public ButtonDescription[] Buttons
        {
            get { return _Buttons; }
        }

        public string Format
        {
            get { return _Format; }
        }

        public string LookupField
        {
            get { return _LookupField; }
        }


        public bool LookupUpdateOnLanguageChange
        {
            get { return _LookupUpdateOnLanguageChange; }
        }

        public string LookupFile
        {
            get { return _LookupFile; }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Read only.
        /// </summary>
        public bool ReadOnly
        {
            get { return _ReadOnly; }
        }

        /// <summary>
        /// Sorted.
        /// </summary>
        public bool Sorted
        {
            get { return _Sorted; }
        }
        #endregion

        #region Methods
        protected override void Load(XmlNode aXmlNode)
        {
            base.Load(aXmlNode);
            // Kind defaults to Data when the attribute is absent, and it is read first because it
            // decides whether buttons are loaded.
            _Kind = (ColumnKind) XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(ColumnKind), ColumnKind.Data);
            if (Kind == ColumnKind.Buttons)
                _Buttons = ButtonsLoad(aXmlNode);
            _Name = XmlUtils.AttributeStringGet(aXmlNode, "Name", string.Empty);            
            _LookupField = XmlUtils.AttributeStringGet(aXmlNode, "LookupField", string.Empty);
            _LookupUpdateOnLanguageChange = XmlUtils.AttributeBoolGet(aXmlNode, "LookupUpdateOnLanguageChange", false);            
            _LookupFile = XmlUtils.AttributeStringGet(aXmlNode, "LookupFile", String.Empty);
            _LookupType = XmlUtils.AttributeStringGet(aXmlNode, "LookupType", String.Empty);            
            // A LookupField needs a lookup source. A set LookupField with both LookupFile and
            // LookupType empty throws, while either one being non-empty passes. When it throws,
            // the attributes after this point are not read.
            if (LookupField.Length != 0 && _LookupFile.Length == 0 && LookupType.Length == 0)
                throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) +
                        "Column " + Name + " should have 'LookupFile' or 'LookupType' specified", ExceptionKind.Error);
            _ReadOnly = XmlUtils.AttributeBoolGet(aXmlNode, "ReadOnly", false);
            // Columns are sorted unless the attribute says otherwise, whereas ReadOnly defaults to
            // false.
            _Sorted = XmlUtils.AttributeBoolGet(aXmlNode, "Sorted", true);

            // Absent attributes default to the Edit editor and to the Align text Default.
            _Editor = (EditorType)
                    XmlUtils.AttributeEnumGet(aXmlNode, "Editor", typeof(EditorType), EditorType.Edit);
            _Format = XmlUtils.AttributeStringGet(aXmlNode, "Format", String.Empty);
            _Align = XmlUtils.AttributeStringGet(aXmlNode, "Align", "Default");

            // Only the name is kept here; ActionAssign turns it into an ActionDescription once the
            // action collection is available.
            _actionCommand = XmlUtils.AttributeStringGet(aXmlNode, "ActionCommand", string.Empty);
        }

        /// <summary>
        /// Assigns actions.
        /// </summary>
        /// <param name="aActions">Actions.</param>
        public override void ActionAssign(NameValueCollectionEx aActions)
        {
            // The base call runs first, then the column's own action and each button's action are
            // resolved from the same collection.
            base.ActionAssign(aActions);
            if (_actionCommand.Length != 0)
                _Action = (ActionDescription) aActions[_actionCommand];
            // Buttons is null for non-button columns, so the loop is skipped for them.
            if (Buttons != null)
                foreach (ButtonDescription lButtonDescription in Buttons)
                    lButtonDescription.ActionAssign(aActions);
        }
        #endregion
    }
}
