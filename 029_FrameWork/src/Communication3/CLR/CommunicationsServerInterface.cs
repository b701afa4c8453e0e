/*
 * Abstract base for objects that receive XML messages through ProcessXml and hold a native
 * interface pointer in m_uxi; explicit Dispose and finalization both end in DestructorCli_impl.
 */
namespace FrameWork.Communication3.CLR;

using System;
using System.Runtime.ExceptionServices;
using FrameWork.Communication3.experimental;

public abstract partial class CommunicationsServerInterface : IDisposable {
  public unsafe unmanagedXmlInterface* m_uxi;

  public abstract void ProcessXml(Xml p_msg);

  private void DestructorCli() {
    this.DestructorCli_impl();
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
