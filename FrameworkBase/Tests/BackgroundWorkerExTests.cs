/*
 * Tests BackgroundWorkerEx in a simple way. Each test starts the work, then pumps the test
 * thread's message queue until the completion event arrives. It then checks the completion
 * arguments against the worker's own Result, Exception and Join. The work delegate is expected to
 * run on another thread, while progress and completion arrive on the test thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using NUnit.Framework;

namespace FrameworkBase.Tests
{
	[TestFixture]
	public class BackgroundWorkerExTests
	{
		/// <summary>
		/// Subscribes before Work so the completion cannot be missed. aWhileRunning runs after the
		/// work has started, which lets a test cancel a running worker. The wait gives up after 10
		/// seconds, and the assert then fails.
		/// </summary>
		private static RunWorkerCompletedEventArgs Run(BackgroundWorkerEx aWorker, object aArgument, Action aWhileRunning)
		{
			RunWorkerCompletedEventArgs completed = null;
			aWorker.EventWorkCompleted += (s, e) => completed = e;
			aWorker.Work(aArgument);
			aWhileRunning?.Invoke();
			// Polls every 10 ms. Without the pumping, the completion would never be delivered and
			// the loop would run into its timeout.
			for (Stopwatch watch = Stopwatch.StartNew(); completed == null && watch.Elapsed.TotalSeconds < 10; Thread.Sleep(10))
				Application.DoEvents(); // the progress and completion are posted to this thread
			Assert.IsNotNull(completed, "the work did not complete");
			return completed;
		}

		[Test]
		public void Work_ReportsProgressOnCallerThread_ReturnsResult()
		{
			List<int> progress = new List<int>();
			int callerThread = Thread.CurrentThread.ManagedThreadId;
			BackgroundWorkerEx worker = new BackgroundWorkerEx((w, e) =>
			{
				Assert.AreNotEqual(callerThread, Thread.CurrentThread.ManagedThreadId);
				w.ProgressReport(50);
				w.ProgressReport(100);
				// Argument 21 doubled gives the Result 42 that is checked below, both in the event
				// arguments and on the worker.
				e.Result = (int)e.Argument * 2;
			}, false);
			worker.EventProgressChanged += (w, e) =>
			{
				Assert.AreEqual(callerThread, Thread.CurrentThread.ManagedThreadId);
				progress.Add(e.ProgressPercentage);
			};
			RunWorkerCompletedEventArgs completed = Run(worker, 21, null);
			Assert.IsNull(completed.Error);
			Assert.AreEqual(42, completed.Result);
			Assert.AreEqual(42, worker.Result);
			Assert.AreEqual(new[] { 50, 100 }, progress);
			// Once completion has been delivered, the worker no longer reports active work.
			Assert.IsFalse(worker.IsWorkActivated);
		}

		[Test]
		public void Cancel_AndException_ArePassedBack()
		{
			BackgroundWorkerEx looping = new BackgroundWorkerEx((w, e) =>
			{
				// The loop only ends once Run calls Cancel, which sets IsCancelling.
				while (!w.IsCancelling)
					Thread.Sleep(10);
				e.Result = "not kept";
			}, false);
			RunWorkerCompletedEventArgs cancelled = Run(looping, null, looping.Cancel);
			Assert.IsTrue(cancelled.Cancelled);
			// A cancelled run keeps no result, even though the delegate set one before returning.
			Assert.IsNull(looping.Result);

			int runs = 0;
			// runs counts the calls, so only the first run throws; the third Run below succeeds
			// with the same worker.
			BackgroundWorkerEx failing = new BackgroundWorkerEx((w, e) => { if (runs++ == 0) throw new InvalidOperationException("boom"); }, false);
			RunWorkerCompletedEventArgs failed = Run(failing, null, null);
			Assert.AreEqual("boom", failed.Error.Message);
			// Join rethrows the failure wrapped in ExceptionFramework, and its InnerException is
			// the very object held in failing.Exception.
			ExceptionFramework joined = Assert.Throws<ExceptionFramework>(() => failing.Join());
			Assert.AreSame(failing.Exception, joined.InnerException);
			// The overload with a timeout and true returns true here instead of throwing the
			// stored failure.
			Assert.IsTrue(failing.Join(TimeSpan.FromSeconds(1), true));

			Assert.IsNull(Run(failing, null, null).Error);
			Assert.IsTrue(failing.Join(), "a run that succeeds leaves no exception of the run before");
			Assert.IsNull(failing.Exception);
		}
	}
}
