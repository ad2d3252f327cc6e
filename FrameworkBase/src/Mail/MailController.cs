using System.Collections.Generic;
using System.Threading;

namespace FrameworkBase.Mail
{
	/// <summary>
	/// Queues e-mails and sends them one by one on a background thread.
	/// </summary>
	public static class MailController
	{
		#region Fields

		private static readonly Queue<MailEntry> _Queue = new Queue<MailEntry>();
		private static Thread _Thread;

		#endregion

		#region Methods

		/// <summary>
		/// Queues the entry; the background thread sends it through EmailNotificationBase.
		/// </summary>
		public static void EmailEntryRegister(MailEntry aMailEntry)
		{
			lock (_Queue)
			{
				_Queue.Enqueue(aMailEntry);
				// The single worker thread starts with the first entry and then lives for the
				// process. As a background thread it does not keep the process alive, so entries
				// still queued at exit are not sent.
				if (_Thread == null)
				{
					_Thread = new Thread(QueueProcess);
					_Thread.IsBackground = true;
					_Thread.Name = "MailController";
					_Thread.Start();
				}
				Monitor.Pulse(_Queue);
			}
		}

		private static void QueueProcess()
		{
			while (true)
			{
				MailEntry entry;
				lock (_Queue)
				{
					// Loops because Wait can return while the queue is still empty.
					while (_Queue.Count == 0)
						Monitor.Wait(_Queue);
					entry = _Queue.Dequeue();
				}
				// Sent outside the lock, so callers can enqueue while a send is in progress.
				EmailNotificationBase.Send(entry);
			}
		}

		#endregion
	}
}
