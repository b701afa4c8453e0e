/*
 * Managed wrapper over a native XML message. A constructor either adopts an existing pointer
 * without ownership or allocates and constructs a new native message that the wrapper owns.
 * m_ownsUnmanagedXml decides whether Dispose destroys the message. The other methods forward to
 * native calls on the held pointer, including reference counting through AddRef and Release.
 */
namespace FrameWork.Communication3.CLR;

using System;
using System.Runtime.ExceptionServices;
using FrameWork.Communication3.xml;

public partial class Xml : IDisposable {
  private unsafe message* m_pUnmanagedXml = null;
  /// <summary>
  /// Only an owning wrapper runs the native destructor and frees the block; a borrowed pointer is
  /// never freed here.
  /// </summary>
  private bool m_ownsUnmanagedXml = false;

  public unsafe Xml(message* ux) {
    this.m_ownsUnmanagedXml = false;
    this.m_pUnmanagedXml = ux;
  }

  /// <summary>
  /// The native constructor takes a 32-bit size, so max_size is narrowed before the call.
  /// </summary>
  public unsafe Xml(UInt64 max_size)
  {
      m_ownsUnmanagedXml = true;

      // A null allocation leaves m_pUnmanagedXml null. If the native constructor throws, the block
      // is freed and the exception is rethrown.
      void* memory = WRAP_NEW(0x38);//56
      message* constructed;
      try
      {
          if (memory != null)
              constructed = FrameWork_Communication3_xml_message___ctor_xml_1(memory, (UInt32)max_size);
          else
              constructed = null;
          m_pUnmanagedXml = constructed;
      }
      catch
      {
          WRAP_DELETE(memory);
          throw;
      }
  }

  public unsafe Xml(SByte* xml_data)
  {
      m_ownsUnmanagedXml = true;

      void* memory = WRAP_NEW(0x38);//56
      message* constructed;
      try
      {
          if (memory != null)
              constructed = FrameWork_Communication3_xml_message___ctor_xml_2(memory, xml_data, 0);
          else
              constructed = null;
          m_pUnmanagedXml = constructed;
      }
      catch
      {
          WRAP_DELETE(memory);
          throw;
      }
  }

  public unsafe Xml(Char* xml_data)
  {
      m_ownsUnmanagedXml = true;

      void* memory = WRAP_NEW(0x38);//56
      message* constructed;
      try
      {
          if (memory != null)
              constructed = FrameWork_Communication3_xml_message___ctor_xml_2(memory, xml_data, 0);
          else
              constructed = null;
          m_pUnmanagedXml = constructed;
      }
      catch
      {
          WRAP_DELETE(memory);
          throw;
      }
      
  }

  private void DestructorCli() {
    this.DestructorCli_impl();
  }

  private unsafe void DestructorCli_impl() {
    if (this.m_ownsUnmanagedXml) {
      if (this.m_pUnmanagedXml != null) {
        FrameWork_Communication3_xml_message___dtor_xml(this.m_pUnmanagedXml);
        WRAP_DELETE(this.m_pUnmanagedXml);
        this.m_pUnmanagedXml = null;
      }
    }
  }

  public Int32 Broadcast(bool async) {
    return 0;
  }

  public unsafe SByte* GetDataA()
  {
      // Returns the narrow form of the message text; GetDataW and GetDataString read the wide
      // form.
      return FrameWork_Communication3_xml_message_get_narrow_data_xml(m_pUnmanagedXml);
  }

  public unsafe Char* GetDataW()
  {
      return FrameWork_Communication3_xml_message_c_str_xml(m_pUnmanagedXml);
  }

  public unsafe String GetDataString()
  {
      // String(char*) copies the wide text, up to its terminating null, into managed memory.
      return new String(FrameWork_Communication3_xml_message_c_str_xml(m_pUnmanagedXml));
  }

  public UInt64 Size() {
    return 0;
  }

  public Int32 NoOutstandingPendingProcessings() {
    return 0;
  }
  
  public unsafe bool Parse(FrameWork.xml.node* p_node)
  {
      return FrameWork_Communication3_xml_message_parse_xml(m_pUnmanagedXml, p_node);
  }

  public unsafe Int32 AddRef()
  {
      // Returns whatever count the native AddRef reports; Release does the same for the native
      // Release.
      return FrameWork_Communication3_xml_message_AddRef_xml(this.m_pUnmanagedXml);
  }

  public unsafe Int32 Release()
  {
      return FrameWork_Communication3_xml_message_Release_xml(this.m_pUnmanagedXml);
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
