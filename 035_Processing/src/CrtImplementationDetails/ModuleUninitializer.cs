/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor builds the single instance, and its private
 * constructor hooks SingletonDomainUnload to both DomainUnload and ProcessExit. AddHandler pushes
 * under the shared static lock, and the unload handler walks the stack under the same lock, so a
 * registration cannot interleave with the callbacks. Because Stack enumerates from the top,
 * handlers run in reverse order of registration.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails {
	internal class ModuleUninitializer : Stack {
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler) {
			// lockTaken records whether the lock was really taken, so the finally block exits the
			// monitor only in that case.
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try {
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// Prepares the delegate ahead of time so that it can be called inside the
				// constrained region at unload.
				RuntimeHelpers.PrepareDelegate(handler);
				base.Push(handler);
			} finally {
				if (lockTaken) {
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		[SecurityCritical]
		static ModuleUninitializer() {
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer() {
			EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
			AppDomain.CurrentDomain.DomainUnload += eventHandler;
			AppDomain.CurrentDomain.ProcessExit += eventHandler;
		}

		[SecurityCritical]
		[PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments) {
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try {
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// The enumerator only reads the stack, so every handler stays in it after it has
				// been called.
				IEnumerator enumerator = base.GetEnumerator();
				try {
					while (enumerator.MoveNext()) {
						((EventHandler)enumerator.Current)(source, arguments);
					}
				} finally {
					// Stack's enumerator is typed only as IEnumerator, so disposal happens only if
					// the runtime object also implements IDisposable.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null) {
						disposable.Dispose();
					}
				}
			} finally {
				if (lockTaken) {
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		/// <summary>
		/// Static, so AddHandler and the unload callback lock the same object.
		/// </summary>
		private static object @lock = new object();

		internal static ModuleUninitializer _ModuleUninitializer;
	}
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception {
		/// <summary>
		/// Serialization constructor that rebuilds the exception from SerializationInfo.
		/// </summary>
		protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public OpenMPWithMultipleAppdomainsException() {
		}
	}
}
