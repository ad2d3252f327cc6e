/*
 * Sends notification emails either at once through SystemUtils.EmailSend or by queuing a MailEntry
 * with MailController. The public Send overloads fill in defaults (no callback, no attachments,
 * null SMTP server, port 0, null credentials) and all end in the full overload, which chooses the
 * path from its asynchronous flag. The default sender address and the template path are read once
 * from app settings. The template overload builds the body from named constants before sending.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Text;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace FrameworkBase.Mail
{
    public class EmailNotificationBase
    {

        private static string _emailNotificationFrom;
        private static string _templateFileName;

        /// <summary>
        /// Runs once before the class is first used; a missing app setting leaves its field null,
        /// which selects the template-free body and gives no sender fallback.
        /// </summary>
        static EmailNotificationBase()
        {
            _templateFileName = System.Configuration.ConfigurationManager.AppSettings["EmailTemplatePath"];
            _emailNotificationFrom = System.Configuration.ConfigurationManager.AppSettings["EmailNotificationFrom"];
        }


        /// <summary>
        /// With a template "Hi [Name]" and Name=Bob the result is "Hi Bob"; every occurrence of
        /// each bracketed key is replaced. Without a configured template, entries A=1 and B=2 give
        /// "1\n2\n" and the keys are dropped.
        /// </summary>
        private static string EmailMessageBodyGet(NameValueCollectionEx aTemplateConstants)
        {
            StringBuilder sb;
            if (_templateFileName != null)
            {
                // A configured but absent file is an error rather than a fall back to the plain
                // listing.
                if (!File.Exists(_templateFileName))
                    throw new ExceptionFramework("Template file does not exists!");

                sb = new StringBuilder(SystemUtils.FileToString(_templateFileName));

                foreach (System.Collections.DictionaryEntry de in aTemplateConstants)
                    sb.Replace(string.Concat("[", de.Key, "]"), de.Value.ToString());

                return sb.ToString();
            }
            else
            {
                sb = new StringBuilder();
                foreach (System.Collections.DictionaryEntry de in aTemplateConstants)
                {
                    sb.Append(de.Value.ToString());
                    sb.Append("\n");
                }

                return sb.ToString();
            } 
        }

        /// <summary>
        /// Passes false for the asynchronous flag, so an entry that was queued is delivered
        /// directly instead of being queued again.
        /// </summary>
        internal static void Send(MailEntry aMailEntry)
        {
            Send(aMailEntry.From, aMailEntry.To,
                 aMailEntry.Subject, aMailEntry.MessageBody, aMailEntry.SmtpServer, aMailEntry.Port,
                 aMailEntry.Username, aMailEntry.Password, aMailEntry.Attachments, false,
                 aMailEntry.Send_After_Callback);

        }
        public static void Send(string aFrom, string aTo, string aSubject, string aMessageBody,
            string aSmtpServer, int aPort, string aUsername, string aPassword,
            Attachment[] aAttachments, bool aSendAsynchronly, EmailSendAfterEventHandler aEmailSendAfterCallback)
        {
            if (aSendAsynchronly)
                MailController.EmailEntryRegister(new MailEntry(string.IsNullOrEmpty(aFrom) ? _emailNotificationFrom : aFrom,
                                                                aTo, aSubject, aMessageBody, aSmtpServer, aPort, aUsername, aPassword,
                                                                aAttachments, aEmailSendAfterCallback));
            else
            {
                Exception exception;
                // A null or empty sender falls back to the configured default on both paths.
                bool success = SystemUtils.EmailSend(string.IsNullOrEmpty(aFrom) ? _emailNotificationFrom : aFrom, 
                                                    aTo, aSubject, aMessageBody,
                                                    aSmtpServer, aPort, aUsername, aPassword, null,
                                                    null, aAttachments, out exception);

                // Receives the success flag and any exception reported by EmailSend.
                if (aEmailSendAfterCallback != null)
                    aEmailSendAfterCallback(success, exception, aTo, aAttachments);
            }

        }



        public static void Send(string aFrom, string aTo, string aSubject, string aMessageBody, Attachment[] aAttachments, bool aSendAsynchronly, EmailSendAfterEventHandler aEmailSendAfterCallback)
        {
            // Uses a null SMTP server, port 0 and null credentials.
            Send(aFrom, aTo, aSubject, aMessageBody, null, 0, null, null, aAttachments, aSendAsynchronly, aEmailSendAfterCallback);
        }


        public static void Send(string aFrom, string aTo, string aSubject, string aMessageBody,
           bool aSendAsynchronly, EmailSendAfterEventHandler aEventEmailSendAfter, Attachment[] aAttachments)
        {
            Send(aFrom, aTo, aSubject, aMessageBody, aAttachments, aSendAsynchronly, aEventEmailSendAfter);
        }


        public static void Send(string aFrom, string aTo, string aSubject, string aMessageBody,
            bool aSendAsynchronly, EmailSendAfterEventHandler aEventEmailSendAfter)
        {
            Send(aFrom, aTo, aSubject, aMessageBody, aSendAsynchronly, aEventEmailSendAfter, null);
        }

        public static void Send(string aFrom, string aTo, string aSubject, string aMessageBody,
            bool aSendAsynchronly)
        {
            Send(aFrom, aTo, aSubject, aMessageBody, aSendAsynchronly, null);
        }

        public static void Send(string aFrom, string aTo, string aSubject, NameValueCollectionEx aTemplateConstants, bool aSendAsynchronly)
        {

            // The body is built before the send path is chosen; this overload passes no callback
            // and no attachments.
            Send(aFrom, aTo, aSubject, EmailMessageBodyGet(aTemplateConstants), aSendAsynchronly, null);
        }

    }
}
