/*
 * Holds one queued e-mail: sender, recipient, subject, body, SMTP server and port, credentials,
 * attachments, and a callback run after the send attempt. The callback receives success, any
 * exception, the recipient and the attachments. The constructor copies each argument into its
 * public field without checks.
 */
using System;
using System.Net.Mail;

namespace FrameworkBase.Mail
{
	/// <summary>
	/// Called after an e-mail was sent, or failed to be.
	/// </summary>
	public delegate void EmailSendAfterEventHandler(bool aSuccess, Exception aException, string aTo, Attachment[] aAttachments);

	/// <summary>
	/// An e-mail waiting in the MailController queue.
	/// </summary>
	public class MailEntry
	{
		public string From;
		public string To;
		public string Subject;
		public string MessageBody;
		public string SmtpServer;
		public int Port;
		public string Username;
		public string Password;
		public Attachment[] Attachments;
		public EmailSendAfterEventHandler Send_After_Callback;

		public MailEntry(string aFrom, string aTo, string aSubject, string aMessageBody, string aSmtpServer, int aPort,
			string aUsername, string aPassword, Attachment[] aAttachments, EmailSendAfterEventHandler aSendAfterCallback)
		{
			From = aFrom;
			To = aTo;
			Subject = aSubject;
			MessageBody = aMessageBody;
			SmtpServer = aSmtpServer;
			Port = aPort;
			Username = aUsername;
			Password = aPassword;
			Attachments = aAttachments;
			Send_After_Callback = aSendAfterCallback;
		}
	}
}
