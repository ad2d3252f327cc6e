/*
 * Sends mail through the Simple MAPI MAPISendMail function in MAPI32.DLL. Callers queue recipients
 * and attachment paths in two lists, then call MailSendPopup or MailSendDirect. MailSend copies
 * both lists into unmanaged arrays of sequential structs, passes them inside a MapiMessage, and
 * always releases them through Cleanup afterwards. Cleanup also empties both lists, so every send
 * attempt, whether it succeeds or fails, uses up what was queued. The numeric result of the last
 * attempt is kept so LastErrorGet can return it as text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FrameworkBase.Mail.MAPI
{
    public class MAPI32MailSender
    {
        /// <summary>
        /// MapiMessage is a class, so it is marshalled as a pointer to the struct, and [In] copies
        /// it to native memory only; MailSend passes zero for the session, the window handle and
        /// the reserved argument.
        /// </summary>
        [DllImport("MAPI32.DLL")]
        static extern int MAPISendMail(IntPtr sess, IntPtr hwnd, [In] MapiMessage
       message, int flg, int rsv);
        private const int NULL = 0;
        private const int SUCCESS_SUCCESS = 0;
        private const int MAPI_E_NOT_SUPPORTED = 26;
        private const int MAPI_E_TOO_MANY_FILES = 9;
        private const int MAPI_LOGON_UI = 1;
        private const int MAPI_DIALOG = 8;
        /// <summary>
        /// Indexed directly by a MAPI return code, with 27 entries for codes 0 through 26;
        /// MAPI_E_NOT_SUPPORTED (26) is the last valid index and MAPI_E_TOO_MANY_FILES (9) maps to
        /// "Too many files were specified".
        /// </summary>
        private readonly string[] ERRORS = new string[]{"OK", "User abort", "General MAPI failure", "MAPI login failure", "Disk full", "Insufficient memory", "Access denied", "-unknown-", "Too many sessions", "Too many files were specified", "Too many recipients were specified", "A specified attachment was not found", "Attachment open failure", "Attachment write failure", "Unknown recipient", "Bad recipient type", "No messages", "Invalid message", "Text too large", "Invalid session", "Type not supported", "A recipient was specified ambiguously", "Message in use", "Network failure", "Invalid edit fields", "Invalid recipients", "Not supported" };
        /// <summary>
        /// Attachment paths queued by AttachmentAdd until the next send attempt, after which
        /// Cleanup empties the list.
        /// </summary>
        private readonly List<string> _attachments = new List<string>();
        private int _lastError = NULL;
        /// <summary>
        /// Per-message limit on attachments: above it AttachmentsGet builds no array and MailSend
        /// records MAPI_E_TOO_MANY_FILES without calling MAPI.
        /// </summary>
        private const int MAX_ATTACHMENTS = 20;
        /// <summary>
        /// The values become recipClass: MAPI_TO = 1, MAPI_CC = 2 and MAPI_BCC = 3, each one more
        /// than the member before it, starting from MAPI_ORIG = 0.
        /// </summary>
        enum RecipientType
        {
            MAPI_ORIG = 0,
            MAPI_TO, MAPI_CC, MAPI_BCC
        }
        private readonly List<MapiRecipDesc> _recipients = new List<MapiRecipDesc>();
        /// <summary>
        /// Builds one unmanaged block holding a MapiFileDesc for each queued path, placed back to
        /// back, and returns it with the count. It returns a zero pointer and a count of 0 when
        /// nothing is queued or more than MAX_ATTACHMENTS are queued. The caller owns the block and
        /// must release it through Cleanup.
        /// </summary>
        private IntPtr AttachmentsGet(out int aFileCount)
        {
            aFileCount = 0;
            if (_attachments == null) return IntPtr.Zero;
            if ((_attachments.Count <= 0) || (_attachments.Count > MAX_ATTACHMENTS))
                return IntPtr.Zero;
            // With 3 attachments the block is 3 * Size bytes, and the cursor moves on by Size for
            // each entry.
            int Size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr intPtr = Marshal.AllocHGlobal(_attachments.Count * Size);

            // A single managed instance is reused because StructureToPtr copies its current field
            // values on each pass. A position of -1 tells MAPI not to place the attachment at a
            // character position in the note text.
            MapiFileDesc mapiFileDesc = new MapiFileDesc();
            mapiFileDesc.position = -1;
            IntPtr cur = intPtr;
            foreach (string strAttachment in _attachments)
            {
                // name is only the file-name part, used for display, while path keeps the full
                // path MAPI reads the file from.
                mapiFileDesc.name = System.IO.Path.GetFileName(strAttachment);
                mapiFileDesc.path = strAttachment;
                // fDeleteOld is false because the target memory comes fresh from AllocHGlobal and
                // holds no earlier structure whose strings would need freeing.
                Marshal.StructureToPtr(mapiFileDesc, cur, false);
                cur = new IntPtr(cur.ToInt64() + Size);
            }
            aFileCount = _attachments.Count;
            return intPtr;
        }
        /// <summary>
        /// Releases the arrays MailSend built. DestroyStructure frees the ANSI strings that
        /// StructureToPtr allocated for each element, and then FreeHGlobal frees the block. The
        /// walk relies on recipCount and fileCount matching the number of elements written.
        /// </summary>
        private void Cleanup(ref MapiMessage aMsg)
        {
            int size = Marshal.SizeOf(typeof(MapiRecipDesc));
            IntPtr ptr = IntPtr.Zero;

            if (aMsg.recips != IntPtr.Zero)
            {
                ptr = aMsg.recips;
                for (int i = 0; i < aMsg.recipCount; i++)
                {
                    Marshal.DestroyStructure(ptr, typeof(MapiRecipDesc));
                    ptr = new IntPtr(ptr.ToInt64() + size);
                }
                Marshal.FreeHGlobal(aMsg.recips);
            }
            if (aMsg.files != IntPtr.Zero)
            {
                size = Marshal.SizeOf(typeof(MapiFileDesc));

                ptr = aMsg.files;
                for (int i = 0; i < aMsg.fileCount; i++)
                {
                    Marshal.DestroyStructure(ptr, typeof(MapiFileDesc));
                    ptr = new IntPtr(ptr.ToInt64() + size);
                }
                Marshal.FreeHGlobal(aMsg.files);
            }
            // Clearing the queues here resets them after every attempt, including when
            // MAPISendMail fails or throws.
            _recipients.Clear();
            _attachments.Clear();
        }
        /// <summary>
        /// Sets only the display name and recipient class, leaving address null; it always returns
        /// true.
        /// </summary>
        private bool RecipientAdd(string aEmail, RecipientType aRecipientType)
        {
            MapiRecipDesc mapiRecipDesc = new MapiRecipDesc();
            mapiRecipDesc.recipClass = (int)aRecipientType;
            mapiRecipDesc.name = aEmail;
            _recipients.Add(mapiRecipDesc);
            return true;
        }
        /// <summary>
        /// Uses the same layout as AttachmentsGet but has no upper limit on the count.
        /// </summary>
        private IntPtr RecipientsGet(out int aRecipCount)
        {
            aRecipCount = 0;
            if (_recipients.Count == 0) return IntPtr.Zero;

            int size = Marshal.SizeOf(typeof(MapiRecipDesc));
            IntPtr intPtr = Marshal.AllocHGlobal(_recipients.Count * size);

            IntPtr ptr = intPtr;
            foreach (MapiRecipDesc mapiDesc in _recipients)
            {
                Marshal.StructureToPtr(mapiDesc, ptr, false);
                ptr = new IntPtr(ptr.ToInt64() + size);
            }
            aRecipCount = _recipients.Count;
            return intPtr;
        }
        public void AttachmentAdd(string aAttachmentFileName)
        {
            _attachments.Add(aAttachmentFileName);
        }
        /// <summary>
        /// Codes 0 through 26 map to the ERRORS text; a larger code such as 30 gives "MAPI error
        /// [30]".
        /// </summary>
        public string LastErrorGet()
        {
            if (_lastError <= MAPI_E_NOT_SUPPORTED)
                return ERRORS[_lastError];
            return "MAPI error [" + _lastError.ToString() + "]";
        }
        /// <summary>
        /// aHow is passed to MAPISendMail as its flags. The arrays are built before the try, and
        /// the finally block frees them even if the call throws, for example when MAPI32.DLL cannot
        /// be loaded.
        /// </summary>
        public bool MailSend(string aSubject, string aBody, int aHow)
        {
            MapiMessage mapiMSG = new MapiMessage();
            mapiMSG.subject = aSubject;
            mapiMSG.noteText = aBody;
            mapiMSG.recips = RecipientsGet(out mapiMSG.recipCount);
            mapiMSG.files = AttachmentsGet(out mapiMSG.fileCount);
            try
            {
                // AttachmentsGet has already returned no array in this case, so this branch
                // records error 9 instead of sending the message without its files.
                if (_attachments.Count > MAX_ATTACHMENTS)
                    _lastError = MAPI_E_TOO_MANY_FILES;
                else
                    _lastError = MAPISendMail(new IntPtr(NULL), new IntPtr(NULL), mapiMSG, aHow, NULL);
            }
            finally
            {
                Cleanup(ref mapiMSG);
            }

            // A result of zero (SUCCESS_SUCCESS) or less counts as sent.
            return (_lastError <= SUCCESS_SUCCESS);

        }
        /// <summary>
        /// Flags 1 | 8 = 9: MAPI may show a logon prompt and opens its compose dialog so the user
        /// can edit the message before sending.
        /// </summary>
        public bool MailSendPopup(string aSubject, string aBody)
        {
            return MailSend(aSubject, aBody, MAPI_LOGON_UI | MAPI_DIALOG);
        }
        /// <summary>
        /// Passes only MAPI_LOGON_UI, so the message is sent without the compose dialog.
        /// </summary>
        public bool MailSendDirect(string aSubject, string aBody)
        {
            return MailSend(aSubject, aBody, MAPI_LOGON_UI);
        }
        public bool RecipientToAdd(string aEmail)
        {
            return RecipientAdd(aEmail, RecipientType.MAPI_TO);
        }
        public bool RecipientCCAdd(string aEmail)
        {
            return RecipientAdd(aEmail, RecipientType.MAPI_CC);
        }
        public bool RecipientBCCAdd(string aEmail)
        {
            return RecipientAdd(aEmail, RecipientType.MAPI_BCC);
        }
        /// <summary>
        /// The field order and the ANSI charset follow the native Simple MAPI message struct, so
        /// reordering fields breaks marshalling; string fields left null are passed as null
        /// pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,
            CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        /// <summary>
        /// Follows the native file descriptor layout; flags and type are left at zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,
            CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        /// <summary>
        /// Follows the native recipient descriptor layout; address, eIDSize and entryID are left
        /// unset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,
            CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }
    }
}
