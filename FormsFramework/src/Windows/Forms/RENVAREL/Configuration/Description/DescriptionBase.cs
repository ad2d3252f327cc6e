/*
 * Base for XML-configured descriptions, carrying a caption resource ID and a hook for binding
 * named actions. Load reads CaptionResourceID, and a derived loader calls it before reading its
 * own attributes.
 */
using System;
using System.Xml;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FrameworkBase.Collections;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration.Description
{
    /// <summary>
    /// Description base.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public abstract class DescriptionBase : XmlConfigurationBase
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aXmlNode">Xml node.</param>
        protected DescriptionBase(XmlNode aXmlNode) :
            base(aXmlNode)
        {
        }
        #endregion

        #region Data Members
        private string _CaptionResourceID;
        #endregion

        #region Properties
        /// <summary>
        /// Caption ResourceID.
        /// </summary>
        public string CaptionResourceID
        {
            get { return _CaptionResourceID; }
        }
        #endregion

        #region Methods
        protected override void Load(XmlNode aXmlNode)
        {
            // Does not call the base loader; an absent attribute yields an empty ID, not null.
            _CaptionResourceID = XmlUtils.AttributeStringGet(aXmlNode, "CaptionResourceID", String.Empty);
        }

        /// <summary>
        /// Caption ResourceID.
        /// </summary>
        /// <param name="aCaptionResourceID">Caption ResourceID.</param>
        protected internal void CaptionResourceIDSet(string aCaptionResourceID)
        {
            // Lets derived classes or code in this assembly replace the loaded caption ID after
            // construction.
            _CaptionResourceID = aCaptionResourceID;
        }
        #endregion

        #region Virtual Methods
        /// <summary>
        /// Assigns actions.
        /// </summary>
        /// <param name="aActions">Actions.</param>
        public virtual void ActionAssign(NameValueCollectionEx aActions)
        {}
        #endregion
    }
}
