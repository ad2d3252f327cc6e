/*
 * Hint settings read from an XML node: a Format attribute that defaults to "{0}", and an ordered
 * array of parameter descriptions built from the node's Parameter children.
 */
using System.Collections;
using System.Reflection;
using System.Xml;
using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration
{
    public class HintConfiguration : XmlConfigurationBase
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aXmlNode">Xml node.</param>
        public HintConfiguration(XmlNode aXmlNode) :
                base(aXmlNode)
        {
        }
        #endregion

        #region Data Members
        private string _Format;
        private HintParameterDescription[] _Parameters;
        #endregion

        #region Properties
        public string Format
        {
            get { return _Format; }
        }

        public HintParameterDescription[] Parameters
        {
            get { return _Parameters; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds one HintParameterDescription per Parameter child, collecting them in an ArrayList
        /// before converting to a typed array.
        /// </summary>
        private HintParameterDescription[] HintParametersLoad(XmlNode aXmlNode)
        {
            ArrayList lParameters = new ArrayList();

            // Comments and whitespace are skipped. Any other child not named Parameter throws,
            // including a text node, so a node with only ignorable children yields an empty array.
            foreach (XmlNode lNode in aXmlNode.ChildNodes)
                if (lNode is XmlComment || lNode is XmlWhitespace)
                    continue;
                else if (StringUtils.Equals(lNode.Name, "Parameter", true))
                    lParameters.Add(new HintParameterDescription(lNode));
                else
                    throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodInfo.GetCurrentMethod()) +
                            "Invalid child node name '" + lNode.Name + "'", ExceptionKind.Error);

            // Parameters keep their document order.
            return (HintParameterDescription[]) lParameters.ToArray(typeof(HintParameterDescription));
        }

        protected override void Load(XmlNode aXmlNode)
        {
            _Format = XmlUtils.AttributeStringGet(aXmlNode, "Format", "{0}");
            _Parameters = HintParametersLoad(aXmlNode);
        }
        #endregion
    }
}
