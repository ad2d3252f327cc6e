using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// System utilities: files, streams, reflection and e-mail.
	/// </summary>
	public static class SystemUtils
	{
		#region Fields

		/// <summary>
		/// Holds one entry per scanned assembly, null included; shared by all threads, so only
		/// touched under its own lock.
		/// </summary>
		private static readonly Dictionary<Assembly, DefaultNamespaceAttribute> _DefaultNamespaces = new Dictionary<Assembly, DefaultNamespaceAttribute>();

		#endregion

		#region Reflection

		/// <summary>
		/// Returns "Type.Method" of the method.
		/// </summary>
		public static string MethodFullNameGet(MethodBase aMethod)
		{
			// For example "Customer.Save"; the type is the one the method was obtained through.
			return aMethod.ReflectedType.Name + "." + aMethod.Name;
		}

		/// <summary>
		/// Returns the "Type.Method: " prefix of an exception message.
		/// </summary>
		public static string ExceptionMethodNameGet(MethodBase aMethod)
		{
			return MethodFullNameGet(aMethod) + ": ";
		}

		/// <summary>
		/// Returns the DefaultNamespace attribute of the marker class of the assembly (cached); null when it has none.
		/// </summary>
		public static DefaultNamespaceAttribute DefaultNamespaceAttributeGet(Assembly aAssembly)
		{
			lock (_DefaultNamespaces)
			{
				DefaultNamespaceAttribute attribute;
				if (!_DefaultNamespaces.TryGetValue(aAssembly, out attribute))
				{
					Type[] types;
					// On a partial load, the types that failed come back as null entries, which
					// the loop skips.
					try { types = aAssembly.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type type in types)
						if (type != null && (attribute = (DefaultNamespaceAttribute)Attribute.GetCustomAttribute(type, typeof(DefaultNamespaceAttribute), false)) != null)
							break;
					// A null result is stored too, so an assembly without the attribute is scanned
					// only once.
					_DefaultNamespaces[aAssembly] = attribute;
				}
				return attribute;
			}
		}

		/// <summary>
		/// Checks that the assembly is signed with the same public key as FrameworkBase.
		/// </summary>
		public static bool StrongNameCheck(Assembly aAssembly)
		{
			byte[] own = typeof(SystemUtils).Assembly.GetName().GetPublicKeyToken();
			byte[] other = aAssembly.GetName().GetPublicKeyToken();
			// Compares the short public key tokens. An unsigned FrameworkBase yields an empty
			// token, so every assembly fails the check.
			return own != null && own.Length > 0 && other != null && own.SequenceEqual(other);
		}

		/// <summary>
		/// Collects the garbage, finalizers included.
		/// </summary>
		public static void AdvancedGarbageCollect()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			// The second pass frees the objects whose finalizers have just run.
			GC.Collect();
		}

		#endregion

		#region Files and streams

		/// <summary>
		/// Appends the text to the file; creates the file when it does not exist. A read-only file is refused.
		/// </summary>
		public static void FileAppend(string aFilePath, string aText)
		{
			// Turns the access error for a read-only file into an ExceptionFramework of kind
			// ekSystem.
			if (File.Exists(aFilePath) && (File.GetAttributes(aFilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				throw new ExceptionFramework(ExceptionMethodNameGet(MethodBase.GetCurrentMethod()) + "File is read-only: '" + aFilePath + "'", ExceptionKind.ekSystem);
			File.AppendAllText(aFilePath, aText);
		}

		/// <summary>
		/// Removes the attributes from the file.
		/// </summary>
		public static void FileAttributeRemove(string aFilePath, FileAttributes aAttributes)
		{
			// For example, Hidden|ReadOnly with ReadOnly removed leaves Hidden; flags not set are
			// ignored.
			File.SetAttributes(aFilePath, File.GetAttributes(aFilePath) & ~aAttributes);
		}

		/// <summary>
		/// Returns the whole text of the file.
		/// </summary>
		public static string FileToString(string aFilePath)
		{
			return File.ReadAllText(aFilePath);
		}

		/// <summary>
		/// Copies the rest of the source stream into the target stream; closes neither.
		/// </summary>
		public static void StreamCopy(Stream aSource, Stream aTarget)
		{
			byte[] buffer = new byte[65536];
			int count;
			// Starts at the source's current position and stops when Read returns 0.
			while ((count = aSource.Read(buffer, 0, buffer.Length)) > 0)
				aTarget.Write(buffer, 0, count);
		}

		#endregion

		#region E-mail

		/// <summary>
		/// Sends an e-mail through SMTP. Addresses may be separated by ';'. An empty server falls back to
		/// appSettings SmtpServer, port 0 to the configured one. Never throws: the exception is returned.
		/// </summary>
		public static bool EmailSend(string aFrom, string aTo, string aSubject, string aBody, string aSmtpServer, int aPort,
			string aUser, string aPassword, string aCc, string aBcc, Attachment[] aAttachments, out Exception aException)
		{
			aException = null;
			try
			{
				using (MailMessage message = new MailMessage())
				{
					message.From = new MailAddress(aFrom);
					AddressesAdd(message.To, aTo);
					AddressesAdd(message.CC, aCc);
					AddressesAdd(message.Bcc, aBcc);
					message.Subject = aSubject;
					message.Body = aBody;

					string server = string.IsNullOrEmpty(aSmtpServer) ? ConfigurationManager.AppSettings["SmtpServer"] : aSmtpServer;
					// With no server from either place, the parameterless client takes its host
					// from the mail settings configuration.
					SmtpClient client = string.IsNullOrEmpty(server) ? new SmtpClient() : new SmtpClient(server);
					// Zero or negative keeps the client's configured port.
					if (aPort > 0)
						client.Port = aPort;
					if (!string.IsNullOrEmpty(aUser))
						client.Credentials = new NetworkCredential(aUser, aPassword);
					try
					{
						if (aAttachments != null)
							foreach (Attachment attachment in aAttachments)
								message.Attachments.Add(attachment);
						client.Send(message);
					}
					finally
					{
						message.Attachments.Clear(); // the attachments are the caller's: disposing the message must not dispose them
						client.Dispose();
					}
				}
				// Reached only when Send finished without throwing.
				return true;
			}
			catch (Exception e)
			{
				aException = e;
				return false;
			}
		}

		private static void AddressesAdd(MailAddressCollection aCollection, string aAddresses)
		{
			// For example, "a@x; ;b@x" adds two addresses. An invalid address throws, and
			// EmailSend returns false.
			if (!string.IsNullOrEmpty(aAddresses))
				foreach (string address in aAddresses.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					if (address.Trim().Length > 0)
						aCollection.Add(address.Trim());
		}

		#endregion
	}
}
