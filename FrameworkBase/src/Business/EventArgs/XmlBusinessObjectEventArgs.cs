namespace FrameworkBase.Business.EventArgs
{
	using System;

	/// <summary>
	/// Defaultní třída předávaná k šabloně události.
	/// </summary>
	public class XmlBusinessObjectEventArgs : EventArgs
	{

		/// <summary>
		/// Vlastnost zda objekt byl načten ze souboru.
		/// </summary>
		public bool UseFile
		{
			get
			{
				return _UseFile;
			}
			set
			{
				_UseFile = value;
			}
		}
		/// <summary>
		/// Defaults to true, so a handler must set it to false explicitly to change it.
		/// </summary>
		private bool _UseFile = true;

		public XmlBusinessObjectEventArgs()
		{
		}
	}
}
