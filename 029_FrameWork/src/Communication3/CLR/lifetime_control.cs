/*
 * Runs a background loop that sleeps until shutdown is requested. shutdown sets the flag, waits
 * for the thread to finish and forgets it, so a second call skips the join.
 */
namespace FrameWork.Communication3.CLR;

using System;
using System.Threading;
using FrameWork.Communication3.implementation;

public partial class lifetime_control : IDisposable {
  private Int64 m_dead_at;
  private Thread m_thread;
  private bool m_b_shutdown;

  private void DestructorCli() {
    this.shutdown();
  }

  public void shutdown() {
    this.m_b_shutdown = true;
    // Join can wait up to one sleep period while the loop notices the flag.
    this.m_thread?.Join();
    this.m_thread = null;
  }
  
  private void thread_proc() {
    if (!this.m_b_shutdown) {
      do {
        WRAP_call_Sleep(1000);
      }
      while (!this.m_b_shutdown);
    }
  }
  
  protected virtual void Dispose(bool disposing) {
    if (disposing) {
      this.DestructorCli();
    }
  }

  public void Dispose() {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}
