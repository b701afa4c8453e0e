/*
 * Read-only event data for the outcome of a queued send: whether it completed, the XML text that
 * was sent and the endpoint it was addressed to.
 */
using System;

namespace FrameWork.Communication3.CLR.Experimental
{
    public sealed class CommunicationsCallbackEventArgs : EventArgs
    {
        bool _Completed;

        /// <summary>
        /// The value is set once by the constructor and cannot change afterwards.
        /// </summary>
        public bool Competed
        {
          get{
            return _Completed;
          }
        }

        String _XmlData;

        public String XmlData{
          get{
            return _XmlData;
          }
        }

        String _Endpoint;

        public String EndPoint{
          get{
          return _Endpoint;
          }
        }

        public CommunicationsCallbackEventArgs(bool completed, String xmlData, String endPoint){
          this._Completed = completed;
          this._XmlData = xmlData;
          this._Endpoint = endPoint;
        }
    }
}
