/*
 * Runs a caller's function on a new STA background thread and reports its result through the
 * static FuncDelegateCompleted event, keyed by an ID made from hash codes. The worker stores the
 * result, registers an auto-reset event with the thread pool and signals it, so the pool callback
 * raises the event and removes the stored entries. DisposedOfResources closes pending handles and
 * sets an abort flag. Dispatcher timers poll that flag, but only if the function invokes the
 * "AbortAction" entry added to its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;

using Framework.UI;

namespace Components.UI.WindowedControls
{
	public static class WPFThreadedAppService
	{
		#region "CLASSES / ENUMERATIONS"
		/// <summary>
		/// Error stays null unless the three-argument constructor is used, which happens only when
		/// the worker catches an exception.
		/// </summary>
		public class RunWPFInThreadChangedEventArgs : EventArgs
		{
			public readonly object returnedData;
			public EventHandler<RunWPFInThreadChangedEventArgs> DelegateToUnSubscribe;
			public readonly string ID;
			public readonly string Error;
			public RunWPFInThreadChangedEventArgs(object data, string id)
			{
				this.returnedData = data;
				this.ID = id;
			}
			public RunWPFInThreadChangedEventArgs(object data, string id, string err)
			{
				this.returnedData = data;
				this.ID = id;
				this.Error = err;
			}
		}
		#endregion

		#region "PRIVATE MEMBERS"
		/// <summary>
		/// Volatile so timer ticks on dispatcher threads see the write made by DisposedOfResources.
		/// </summary>
		private static volatile bool bAbort = false;
		/// <summary>
		/// Dispatcher.CurrentDispatcher creates a dispatcher for the calling thread if it has none.
		/// The timer checks the flag every 100 ms and, once it is set, shuts that dispatcher down
		/// and stops itself.
		/// </summary>
		private static Action actionCheckIfAborting = new Action(() =>
		{
			var dp = Dispatcher.CurrentDispatcher;
			if (dp != null)
			{
				var actionTimer = new DispatcherTimer(DispatcherPriority.Normal, dp);
				actionTimer.Interval = TimeSpan.FromMilliseconds(100.0);
				actionTimer.Tick += delegate(object sender, EventArgs e)
				{
					if (bAbort)
					{
						dp.InvokeShutdown();
						((DispatcherTimer)sender).Stop();
					}
				};
				actionTimer.Start();
			}
			return;
		});
		#endregion

		#region "SHARED MEMBERS"
		internal static ThreadSafeDictionary<string, object> ReturnedData = new ThreadSafeDictionary<string, object>();
		internal static ThreadSafeDictionary<string, EventWaitHandle> FuncsAutoResetEvent = new ThreadSafeDictionary<string, EventWaitHandle>();
		private readonly static object m_eventLock = new object();
		/// <summary>
		/// Locking makes each combine or remove atomic. Because delegates are immutable, readers
		/// can take a snapshot without the lock.
		/// </summary>
		public static event EventHandler<RunWPFInThreadChangedEventArgs> FuncDelegateCompleted
		{
			add
			{
				lock (m_eventLock)
				{
					m_EventDelList = (EventHandler<RunWPFInThreadChangedEventArgs>)Delegate.Combine(m_EventDelList, value);
				}
			}
			remove
			{
				lock (m_eventLock)
				{
					m_EventDelList = (EventHandler<RunWPFInThreadChangedEventArgs>)Delegate.Remove(m_EventDelList, value);
				}
			}
		}
		private static EventHandler<RunWPFInThreadChangedEventArgs> m_EventDelList;
		#endregion

		#region Public Shared Methods

		public static void DisposedOfResources()
		{
			foreach (EventWaitHandle evH in FuncsAutoResetEvent.Values)
			{
				if (!evH.SafeWaitHandle.IsClosed)
					evH.Close();
			}
			FuncsAutoResetEvent.Clear();
			bAbort = true;
		}

		/// <summary>
		/// Returns a hash code for the passed Func / callback.
		/// This function is used for WPF elements like Windows.
		/// </summary>
		public static string RunWPFInThread(Func<object, object> func, object args)
		{
			var RunWPFData = new Dictionary<Func<object, object>, object>();
			RunWPFData.Add(func, args);
			var t = new Thread(((dataIn) =>
			{
				string FuncHashName = string.Empty;
				try
				{
					var FuncToRun = ((Dictionary<Func<object, object>, object>)dataIn).ElementAt(0).Key;
					// The "as" cast yields null unless args is a Dictionary<string, object>. The
					// Add then throws, and the catch reports the error with an empty ID.
					var FuncArgs = ((Dictionary<Func<object, object>, object>)dataIn).ElementAt(0).Value as Dictionary<string, object>;
					FuncArgs.Add("AbortAction", actionCheckIfAborting);
					// The key concatenates two hash codes: 1234 and 56 give "123456". Inside the
					// thread, the current thread is t, so this matches the ID that RunWPFInThread
					// returns.
					FuncHashName = FuncToRun.GetHashCode().ToString() + Thread.CurrentThread.GetHashCode().ToString();
					// The function runs synchronously, so if it runs a dispatcher loop, nothing
					// below executes until that loop ends.
					ReturnedData.Add(FuncHashName, FuncToRun.Invoke(FuncArgs));

					AutoResetEvent ev = new AutoResetEvent(false);

					FuncsAutoResetEvent.Add(FuncHashName, ev);

					// With timeout -1 and executeOnlyOnce true, the callback fires once on a pool
					// thread after the Set below.
					ThreadPool.RegisterWaitForSingleObject(ev, ((Data, bTimedOut) =>
					{
						OnFuncDelegateCompleted(((string)Data), new RunWPFInThreadChangedEventArgs(ReturnedData[((string)Data)], ((string)Data)));
					}), FuncHashName, -1, true);

					ev.Set();
				}
				catch (Exception ex)
				{
					OnFuncDelegateCompleted(FuncHashName, new RunWPFInThreadChangedEventArgs(new object(), FuncHashName, ex.Message));
				}
			}));
			t.Name = "UI.WindowedControls.RunWPFInThread";
			// WPF elements require a single-threaded apartment.
			t.SetApartmentState(ApartmentState.STA);
			t.IsBackground = true;

			#region "Localization"
			const string strZennoNiaRegUserPath = @"Software\ZennoNia\Version\";
			// Reads the locale under LocalMachine before the thread starts. If the key exists but
			// its value is missing or empty, "en-US" is used.
			var regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strZennoNiaRegUserPath);
			if (regKey != null)
			{
				var locale = regKey.GetValue("locale") as string;
				if (string.IsNullOrEmpty(locale))
					locale = "en-US";

				NetUtilities.SetApplicationLocale(locale);
			}
			#endregion

			t.Start(RunWPFData);

			return func.GetHashCode().ToString() + t.GetHashCode().ToString();
		}

		/// <summary>
		/// Returns a unique ID built from the passed function's hash code
		/// and a generated unique ID.
		/// </summary>
		public static string RunCodeInThreadPool(Func<object, object> func, object args)
		{
			// Does not run func; it only builds an ID from func's hash code and a generated
			// suffix.
			return func.GetHashCode().ToString() + GenerateUniqueID.ReturnUniqueID(eUniqueIDFormat.Short_With_Space_Between);
		}
		#endregion

		#region "PRIVATE ROUTINES"
		/// <summary>
		/// Aggregate the added event handlers
		/// </summary>
		private static void OnFuncDelegateCompleted(string FuncHashName, RunWPFInThreadChangedEventArgs e)
		{
			// Stored entries are removed before handlers run, so handlers see the result only
			// through e.
			if (FuncsAutoResetEvent.ContainsKey(FuncHashName))
			{
				FuncsAutoResetEvent[FuncHashName].Close();
				FuncsAutoResetEvent.Remove(FuncHashName);
			}
			if (ReturnedData.ContainsKey(FuncHashName))
			{
				ReturnedData.Remove(FuncHashName);
			}

			var handler = m_EventDelList;

			if (handler != null)
			{
				foreach (EventHandler<RunWPFInThreadChangedEventArgs> del in handler.GetInvocationList())
				{
					// The same args object is reused, so DelegateToUnSubscribe names whichever
					// handler is currently being invoked. Sender is null.
					e.DelegateToUnSubscribe = del;
					del.Invoke(null, e);
				}
			}
		}
		#endregion
	}
}
