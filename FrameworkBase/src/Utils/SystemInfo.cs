/*
 * Captures process, machine, user, OS, CLR, memory, culture and loaded-assembly details once, in
 * the constructor, and keeps them in private fields. Every later ToString or ToStringXml call
 * therefore reports that moment rather than the current state. Both renderers read the same
 * fields: one writes labelled text lines, the other an indented XML fragment. Because the class is
 * marked Serializable and holds only strings, numbers and a date, a serialized snapshot still
 * renders the values of the process that took it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Snapshot of the process and machine state, taken when the object is created.
	/// </summary>
	[Serializable]
	public class SystemInfo
	{
		#region Fields

		/// <summary>
		/// Kept as an invariant-culture string, so both renderers print the same digits.
		/// </summary>
		private string _ProcessId;
		private string _MachineName;
		private string _UserName;
		private string _OSVersion;
		private string _ClrVersion;
		/// <summary>
		/// Bytes of physical memory mapped to the process when the snapshot was taken.
		/// </summary>
		private long _WorkingSet;
		private string _Culture;
		/// <summary>
		/// Local time of the snapshot; both renderers print it in the sortable "s" format, with no
		/// fraction or offset.
		/// </summary>
		private DateTime _Created;
		/// <summary>
		/// Full display names of the assemblies loaded in the current AppDomain at construction;
		/// assemblies loaded later are not listed.
		/// </summary>
		private string[] _Assemblies;

		#endregion

		#region Constructor

		public SystemInfo()
		{
			Process process = Process.GetCurrentProcess();
			_ProcessId = process.Id.ToString(CultureInfo.InvariantCulture);
			_MachineName = Environment.MachineName;
			_UserName = Environment.UserName;
			_OSVersion = Environment.OSVersion.ToString();
			_ClrVersion = Environment.Version.ToString();
			// Read once here, so the value does not follow later memory use.
			_WorkingSet = Environment.WorkingSet;
			_Culture = Thread.CurrentThread.CurrentCulture.Name;
			_Created = DateTime.Now;
			// Only the names are copied, so the snapshot holds strings rather than Assembly
			// objects.
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			_Assemblies = new string[assemblies.Length];
			for (int i = 0; i < assemblies.Length; i++)
				_Assemblies[i] = assemblies[i].FullName;
		}

		#endregion

		#region Properties

		public string ProcessId { get { return _ProcessId; } }

		#endregion

		#region Methods

		/// <summary>
		/// Plain-text form: a heading, one "Label: value" line per field, then one line per
		/// assembly name.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("System Info:");
			// AppendFormat adds no newline, so {1} ends each line explicitly.
			sb.AppendFormat("Created: {0:s}{1}", _Created, Environment.NewLine);
			sb.AppendFormat("Process Id: {0}{1}", _ProcessId, Environment.NewLine);
			sb.AppendFormat("Machine: {0}{1}", _MachineName, Environment.NewLine);
			sb.AppendFormat("User: {0}{1}", _UserName, Environment.NewLine);
			sb.AppendFormat("OS: {0}{1}", _OSVersion, Environment.NewLine);
			sb.AppendFormat("CLR: {0}{1}", _ClrVersion, Environment.NewLine);
			// Formatted with the current culture here, while ToStringXml uses the invariant
			// culture for the same value.
			sb.AppendFormat("Working Set: {0}{1}", _WorkingSet, Environment.NewLine);
			sb.AppendFormat("Culture: {0}{1}", _Culture, Environment.NewLine);
			sb.AppendLine("Assemblies:");
			foreach (string assembly in _Assemblies)
				sb.AppendLine(assembly);
			return sb.ToString();
		}

		/// <summary>
		/// Builds an XML fragment with a SystemInfo root, one child element per field, and an
		/// Assemblies element holding one Assembly element per name.
		/// </summary>
		public string ToStringXml()
		{
			StringBuilder sb = new StringBuilder();
			// Disposing the writer flushes it into sb, so the string is read only after the using
			// block ends.
			using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
			{
				writer.WriteStartElement("SystemInfo");
				writer.WriteElementString("Created", _Created.ToString("s"));
				writer.WriteElementString("ProcessId", _ProcessId);
				writer.WriteElementString("MachineName", _MachineName);
				writer.WriteElementString("UserName", _UserName);
				writer.WriteElementString("OSVersion", _OSVersion);
				writer.WriteElementString("ClrVersion", _ClrVersion);
				writer.WriteElementString("WorkingSet", _WorkingSet.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("Culture", _Culture);
				writer.WriteStartElement("Assemblies");
				foreach (string assembly in _Assemblies)
					writer.WriteElementString("Assembly", assembly);
				// Closes Assemblies; the next line closes SystemInfo, matching the two start
				// elements in reverse order.
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			return sb.ToString();
		}

		#endregion
	}
}
