/*
 * Event data that carries an Xml message to CommunicationsReceived handlers, built from text or
 * taken as given, and drops the message's native reference on Dispose.
 */
using System;

namespace FrameWork.Communication3.CLR.Experimental;

public sealed class CommunicationsMessageEventArgs : EventArgs, IDisposable
{

    Xml _Message;

    public Xml XmlData
    {
        get{
          return _Message;
        }
        private set{
          _Message = value;
        }
    }


    public String Message{
      get{ 
        // Returns an empty string rather than null once Dispose has cleared the message, or when
        // it was null from the start.
        if ( null != _Message)
          return _Message.GetDataString();
        else
          return "";
      }
    }
    
    public CommunicationsMessageEventArgs(String message){
      _Message = new Xml(message);
    }

    public CommunicationsMessageEventArgs(Xml message){
      _Message = message;
    }

    /// <summary>
    /// Drops the native reference on the message once and does not free the wrapper's storage.
    /// </summary>
    void DestructorCli(){
      Xml msg = this._Message;
      // The field is cleared before Release, so a second Dispose finds null and does not release
      // again.
      this._Message = null;
      if (msg != null)
        msg.Release();
    }

    protected void Dispose(bool disposing){
      if (disposing){
        this.DestructorCli();
      }
    }

    public void Dispose(){
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
}
