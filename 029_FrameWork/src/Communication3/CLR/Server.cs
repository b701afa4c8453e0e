/*
 * Owns a native receive object and destroys it on dispose. Explicit Dispose goes through
 * DestructorCli, finalization calls DestructorCli_impl directly, and both end in the same
 * teardown.
 */
namespace FrameWork.Communication3.CLR;

using System;
using System.Runtime.ExceptionServices;
using FrameWork.Communication3.xml;

public partial class Server : IDisposable {
  private unsafe receive* m_pUnmanagedServer;

  private void DestructorCli() {
    this.DestructorCli_impl();
  }

  private unsafe void DestructorCli_impl() {
    receive* pUnmanagedServer = this.m_pUnmanagedServer;
    receive* deleteMe;
    if (pUnmanagedServer != null) {
      deleteMe = pUnmanagedServer;
      FrameWork_Communication3_xml_receive___dtor_xml(deleteMe);
      WRAP_delete(deleteMe);
      // Nulling the field makes a repeated teardown a no-op instead of destroying the same object
      // twice.
      this.m_pUnmanagedServer = deleteMe = null;
    }
  }
  
  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose(bool disposing) {
    if (disposing) {
      this.DestructorCli();
    }
    else {
      this.DestructorCli_impl();
    }
  }

  public void Dispose() {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }
}
