/*
 * Shared base for configurations that reads three optional bar sections, Menu, Popup and ToolBar,
 * from an XML node into arrays of bar-item descriptions, and later binds each item to the Actions
 * collection. Load runs the base load first and then calls BarLoad for each section that is
 * present. ActionAssign walks the same arrays in menu, popup, toolbar order. BOConfiguration
 * extends both methods and calls these versions first.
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
	public abstract class ConfigurationBase : ActionConfigurationBase
	{
		#region Instance Variables
		//---------------------------------------------------------------------
		private BarItemDescription[] _Menu  = null;
		/// <summary>
		/// Each section array stays null when its element is absent, and becomes an empty array
		/// when the element is present but has no BarItem children.
		/// </summary>
		private BarItemDescription[] _Popup = null;
		private BarItemDescription[] _ToolBar = null;
		#endregion

		#region Constructors
		//---------------------------------------------------------------------
		public ConfigurationBase(string aConfigurationFile, Assembly aResourceAssembly) 
			: base(aConfigurationFile, aResourceAssembly)
		{
		}
		//---------------------------------------------------------------------
		public ConfigurationBase(XmlNode aXmlNode, NameValueCollectionEx aActions) 
			: base(aXmlNode, aActions)
		{
		}
		#endregion

		#region Private Methods
		//---------------------------------------------------------------------
		private BarItemDescription[] BarLoad(XmlNode aXmlNode)
		{
			// Items are built in document order; comments and whitespace are skipped, and any
			// other child not named BarItem throws, so a single stray element fails the whole
			// load.
			ArrayList rArrayList = new ArrayList();
			foreach (XmlNode rChildNode in aXmlNode.ChildNodes)
			{
				if (rChildNode is XmlComment || 
					rChildNode is XmlWhitespace)
				{
					continue;
				}

				if (StringUtils.Equals(rChildNode.Name, "BarItem", true))
				{
					BarItemDescription rBarItem = new BarItemDescription((XmlElement)rChildNode);
					rArrayList.Add(rBarItem);
				}
				else
				{
					throw new ExceptionFramework(SystemUtils.ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "Invalid child node name '" + rChildNode.Name + "'", ExceptionKind.Detail);
				}
			}
			return (BarItemDescription[])rArrayList.ToArray(typeof(BarItemDescription));
		}
		#endregion

		#region Public Property
		//---------------------------------------------------------------------
		public BarItemDescription[] Menu
		{
			get {return _Menu;}
		}
		//---------------------------------------------------------------------
		public BarItemDescription[] Popup
		{
			get {return _Popup;}
		}
		#endregion

		#region Public Property
		//---------------------------------------------------------------------
		public BarItemDescription[] ToolBar
		{
			get {return _ToolBar;}
		}
		#endregion

		#region Load
		//---------------------------------------------------------------------
		protected override void Load(XmlNode aXmlNode)
		{
			base.Load(aXmlNode);

			// Menu
			XmlNode rMenu = XmlUtils.ChildNodeFind(aXmlNode, "Menu");
			// Each section is loaded on its own; a missing section keeps its current value, which
			// is null on the first load.
			if (rMenu != null)_Menu = BarLoad(rMenu);


			// Popup
			XmlNode rPopup = XmlUtils.ChildNodeFind(aXmlNode, "Popup");
			if (rPopup != null)_Popup = BarLoad(rPopup);
			
			// ToolBar
			XmlNode rToolBar = XmlUtils.ChildNodeFind(aXmlNode, "ToolBar");
			if (rToolBar != null)_ToolBar = BarLoad(rToolBar);
		}
		#endregion
		
		#region Actions
		//---------------------------------------------------------------------
		protected override void ActionAssign()
		{
			base.ActionAssign();

			// These null checks cover sections absent from the XML and calls made before Load.
			if (Menu != null)
			{
				foreach (BarItemDescription rItem in Menu)
				{
					rItem.ActionAssign(Actions);
				}
			}
			
			if (Popup != null)
			{
				foreach (BarItemDescription rItem in Popup)
				{
					rItem.ActionAssign(Actions);
				}
			}
			
			if (ToolBar != null)
			{
				foreach (BarItemDescription rItem in ToolBar)
				{
					rItem.ActionAssign(Actions);
				}
			}
		}
		#endregion
		
	}
}
