/*
 * Configuration that, besides the Menu, Popup and ToolBar sections read by ConfigurationBase,
 * reads an AllowRefresh flag and a list of column descriptions from XML. Load fills both from the
 * configuration node after the base sections are loaded. ActionAssign passes the shared Actions
 * collection to each column after the base bar items have been bound.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Collections;

using FrameworkBase.Utils;
using FrameworkBase.Collections;
using FormsFramework.Windows.Forms.RENVAREL.Configuration.Description;
using FrameworkBase.Exceptions;

namespace FormsFramework.Windows.Forms.RENVAREL.Configuration
{
	/// <summary>
	/// Summary description for Configuration.
	/// </summary>
	[Serializable]
	public class BOConfiguration : ConfigurationBase
	{
		#region Instance Variables
		//---------------------------------------------------------------------
		private bool _AllowRefresh;
		/// <summary>
		/// Null until Load runs; after that it is an array, empty when the Columns element has no
		/// Column children.
		/// </summary>
		private BOColumnDescription[] _Columns = null;
		#endregion

		#region Constructors
		//---------------------------------------------------------------------
		public BOConfiguration(string aConfigurationFile, Assembly aResourceAssembly) 
			: base(aConfigurationFile, aResourceAssembly)
		{
		}
		//---------------------------------------------------------------------
		public BOConfiguration(XmlNode aXmlNode, NameValueCollectionEx aActions) 
			: base(aXmlNode, aActions)
		{
		}
		#endregion

		#region Public Properties
		//---------------------------------------------------------------------
		public bool AllowRefresh
		{
			get { return _AllowRefresh; }
		}
		//---------------------------------------------------------------------
		public BOColumnDescription[] Columns
		{
			get { return _Columns; }
		}
		#endregion

		#region Load
		//---------------------------------------------------------------------
		protected override void Load(XmlNode aXmlNode)
		{
			base.Load(aXmlNode);

			// Defaults to true when the attribute is missing.
			_AllowRefresh = XmlUtils.AttributeBoolGet(aXmlNode, "AllowRefresh", true);

			// Columns node
			XmlNode rColumnsNode = XmlUtils.ChildNodeFind(aXmlNode, "Columns");
			ArrayList rArrayList = new ArrayList();
			// rColumnsNode is used without a null check, so the node passed to Load must contain a
			// Columns element.
			foreach (XmlNode rChildNode in rColumnsNode.ChildNodes)
			{
				// Comments and whitespace between elements are ignored; any other child not named
				// Column stops the load with an exception that names it.
				if (rChildNode is XmlComment || 
					rChildNode is XmlWhitespace)
				{
					continue;
				}

				if (StringUtils.Equals(rChildNode.Name, "Column", true))
				{
					BOColumnDescription rColumn = new BOColumnDescription(rChildNode);
					rArrayList.Add(rColumn);
				}
				else
				{
					throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Invalid child node name '" + rChildNode.Name + "'", ExceptionKind.Detail);
				}
			}
			this._Columns = (BOColumnDescription[])rArrayList.ToArray(typeof(BOColumnDescription));
		}
		#endregion

		#region Actions
		//---------------------------------------------------------------------
		protected override void ActionAssign()
		{
			base.ActionAssign();

			// This check covers the case where ActionAssign runs before Load has set Columns.
			if (Columns != null)
			{
				foreach (BOColumnDescription rColumn in Columns)
				{
					rColumn.ActionAssign(Actions);
				}
			}
		}
		#endregion
		
	}
}
