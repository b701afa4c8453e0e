/*
 * Managed front end for sending and receiving XML messages. NetSend and Broadcast put each request
 * into a SendData and hand it to the thread pool. Send retries on the caller's thread. All three
 * refuse work once m_IsShutdown is set. Incoming messages reach Process_Xml, which wraps a copy in
 * CommunicationsMessageEventArgs and raises CommunicationsReceived. Dispose calls Shutdown whether
 * it runs explicitly or from finalization.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace FrameWork.Communication3.CLR.Experimental
{
  public sealed partial class CommunicationsServer : IDisposable{
    
    /// <summary>
    /// Endpoint used by the one-argument Send overload.
    /// </summary>
    const String UI_SENDPOINT = "UI|shortcuts:response";

    /// <summary>
    /// Maximum number of delivery attempts Send makes; zero or a negative value means Send makes no
    /// attempt and returns false.
    /// </summary>
    int m_Retries;

    double m_NetSendTimeOut;

    bool m_IsShutdown;
    
    String m_AppName;

    unsafe client *m_pUnmanagedClient;

    unsafe xml.receive *m_pUnmanagedServer;

    event CommunicationsMessageEventHandler _CommunicationsReceived;

    public event CommunicationsMessageEventHandler CommunicationsReceived
    {
      // The synchronized add and remove lock on the instance, so concurrent subscribers cannot
      // lose each other's combine or remove.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add{
        this._CommunicationsReceived = (CommunicationsMessageEventHandler) Delegate.Combine(this._CommunicationsReceived, value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove{
        this._CommunicationsReceived = (CommunicationsMessageEventHandler) Delegate.Remove(this._CommunicationsReceived, value);
      }
    }

    protected void raise_CommunicationsReceived(Object sender, CommunicationsMessageEventArgs e)
    {
      CommunicationsMessageEventHandler eh;
      // Copying the delegate to a local keeps a concurrent unsubscribe from turning it null
      // between the check and the call.
      eh = this._CommunicationsReceived;
      if (eh != null){
        eh(sender, e);
      }
    }

    public string AppName
    {
      get{return m_AppName;}
      private set{m_AppName = value;}
    }
    
    public int Retries{
      get{
        return this.m_Retries;
      }
      set{
        this.m_Retries = value;
      }
    }

    public double NetSendTimeout{
      get{ 
        return this.m_NetSendTimeOut; 
      }
      set{
        this.m_NetSendTimeOut = value;
      }
    }

    public void NetSend(String xmlData, String sendPoint, CommunicationsCallback callback)
    {
        SendData args;

        // After shutdown the callback is still told that the send did not complete. It is invoked
        // asynchronously through BeginInvoke, with EndInvoke as the completion.
        if ( this.m_IsShutdown )
        {
            if (null != callback)
            {
              AsyncCallback lcall = new AsyncCallback(callback.EndInvoke);
              CommunicationsCallbackEventArgs args_new = new CommunicationsCallbackEventArgs(false,xmlData,sendPoint);
              callback.BeginInvoke(this,args_new,lcall,null);
            }
            return; 
        }

        args = new SendData();
        args.m_Data = xmlData;
        args.m_Endpoint = sendPoint;
        args.m_Server = this;
        args.m_Callback = callback;

        // The caller returns at once; the work item receives the data, the endpoint, this server
        // and the callback.
        ThreadPool.QueueUserWorkItem(new WaitCallback(NetsendThread), args);
    }

    public void Broadcast(String xmlData, List<String> clients)
    {
        if ( this.m_IsShutdown )
        {
          return; 
        }

        SendData args;

        int i = 0;

        // An empty list queues nothing, and a null list throws on Count. Each client gets its own
        // SendData and its own work item, with no callback.
        if (0 < clients.Count)
        {
          do {
            args = new SendData();
            args.m_Data = xmlData;
            args.m_Endpoint = clients[i];
            args.m_Server = this;
            ThreadPool.QueueUserWorkItem(new WaitCallback(BroadcastThread), args);
              ++i;
          } while(i < clients.Count);
        }
    }

    /// <summary>
    /// Deliver an XML message to a specified endpoint
    /// </summary>
    /// <param name="xmlData">The complete XML message</param>
    /// <param name="sendPoint">The endpoint definition</param>
    /// <returns>success or failure</returns>
    public bool Send(String xmlData, String sendPoint)
    {
      if (this.m_IsShutdown) {
        return false;
      }

      int retries = this.m_Retries;
      int i = 0;

      Xml message = new Xml(xmlData);

      // Example: with m_Retries at 3, Send tries up to three times. It returns true on the first
      // success and false after the third failure.
      if (0 < retries)
      {
        do
        {
          if(message.Send(sendPoint))
            return true;
          ++i;
        }while(i < retries);
      }
      return false;
    }

    /// <summary>
    /// Deliver an XML message to a specified endpoint
    /// </summary>
    /// <param name="xmlData">The complete XML message</param>
    /// <returns>success or failure</returns>
    public bool Send(String xmlData)
    {
      return Send(xmlData, UI_SENDPOINT);
    }
   
    internal void Process_Xml(Xml message){
      // A null message is ignored and no event is raised.
      if (message != null)
      {

        Xml Processed_Xml = new Xml(message.GetDataString());

        CommunicationsMessageEventHandler eh;
        // Handlers receive a copy of the incoming message in the event args.
        CommunicationsMessageEventArgs args = new CommunicationsMessageEventArgs(Processed_Xml); 
        eh = this._CommunicationsReceived;
        if (eh != null){
          eh(this, args);
        } 
      }
    }

    void DestructorCli(){
      this.Shutdown();
    }

    [HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing) {
      if (disposing) {
        this.Shutdown();
      }
      else {
        this.Shutdown();
      }
    }

    public void Dispose(){
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
