/*
 * Routes a tee's video and audio outputs to inputs by channel, preferring an input whose clocking
 * flag matches the output's. Outputs configured with a negative channel follow
 * ActiveOutputChannel. While RenderPlaylistToggle is set, the sdi and ndi video outputs and the
 * sdi, ndi and analog audio outputs are left unrouted. Refresh runs on the WPF dispatcher when a
 * "refresh" message arrives and sends the full assignment built from these two values.
 * SetActiveOutput and SetRenderPlaylist change one value each and send only the affected outputs
 * as a tee_update. Every message goes through SendXml's retry loop to the tee named in the XML.
 */
namespace Modules2.Replay.WPF
{
  using System.Collections.Generic;
  using System.Xml.Linq;
  using System.Windows;
  using System.Windows.Threading;
  using System.Threading;

  using FrameWork.Communication3.CLR;

  //
  // This sets up the output tee configuration.
  //  A wrapper for message classes w/ ch mods.
  //

  public class OutputTeeConfig : CommunicationsServerInterface
  {
    /// <summary>
    /// The inputs and outputs elements must exist, each with video and audio children. With null
    /// xml the lists stay empty and no receiver is created.
    /// </summary>
    public OutputTeeConfig(XElement xml)
    {
      if (xml == null) 
        return;

      m_TeeName = (string)xml.Attribute("name");
      XElement inputs = xml.Element("inputs");
      XElement outputs;

      foreach ( XElement child in inputs.Element("video").Elements("input"))
      {
        m_VideoIns.Add(new Endpoint(child));
      }

      foreach (XElement child in inputs.Element("audio").Elements("input"))
      {
        m_AudioIns.Add(new Endpoint(child));
      }

      outputs = xml.Element("outputs");
      foreach (XElement child in outputs.Element("video").Elements("output"))
      {
        m_VideoOuts.Add(new Endpoint(child));
      }

      foreach (XElement child in outputs.Element("audio").Elements("output"))
      {
        m_AudioOuts.Add(new Endpoint(child));
      }

      string server = (string)xml.Attribute("response");
      CreateXmlReceiver(server);
    } 

    private void Refresh()
    {
      XElement tee = new XElement("tee");
      XElement videoAssign = new XElement("video");
      XElement audioAssign = new XElement("audio");

      // A negative configured channel means the output follows the active channel, which starts at
      // 0.
      for (int i = 0; i < m_VideoOuts.Count; ++i )
      {
        int ch = m_VideoOuts[i].Channel;
        if (ch < 0)
        {
          ch = ActiveOutputChannel;
        }
        string cat = m_VideoOuts[i].Category;
        // Outputs of these categories are skipped while the playlist render toggle is on.
        if (ch > -1 && !(RenderPlaylistToggle && (cat == "sdi" || cat == "ndi")))
        {
          XElement assign = new XElement("assign");
          assign.Add(new XAttribute("out", i));
          int j = -1;
          // The search keeps the last input on the channel unless one has the same Clocking as the
          // output, which stops it. For example, with inputs on channel 2 whose Clocking is false,
          // true, false and an output with Clocking true, j is 1. If the output's Clocking matched
          // none of them, j would be 2.
          for (int c = 0; c < m_VideoIns.Count; ++c)
          {
            if (m_VideoIns[c].Channel == ch)
            {
              j = c;
              if (m_VideoIns[c].Clocking == m_VideoOuts[i].Clocking)
              {
                break;
              }
            }
          }
          // An output with no input on its channel gets no assign element.
          if (j > -1)
          {
            assign.Add(new XAttribute("in", j));
            videoAssign.Add(assign);
          }
        }
      }

      for (int i = 0; i < m_AudioOuts.Count; ++i)
      {
        int ch = m_AudioOuts[i].Channel;
        if (ch < 0)
        {
          ch = ActiveOutputChannel;
        }
        string cat = m_AudioOuts[i].Category;
        // Unlike video, audio also drops analog outputs while the toggle is on.
        if (ch > -1 && !(RenderPlaylistToggle && (cat == "sdi" || cat == "ndi" || cat == "analog")))
        {
          XElement assign = new XElement("assign");
          assign.Add(new XAttribute("out", i));
          int j = -1;
          for (int c = 0; c < m_AudioIns.Count; ++c)
          {
            if (m_AudioIns[c].Channel == ch)
            {
              j = c;
              if (m_AudioIns[c].Clocking == m_AudioOuts[i].Clocking)
              {
                break;
              }
            }
          }
          if (j > -1)
          {
            assign.Add(new XAttribute("in", j));
            audioAssign.Add(assign);
          }
        }
      }

      tee.Add(videoAssign);
      tee.Add(audioAssign);

      SendXml(tee.ToString());
    }

    /// <summary>
    /// Acts only when the flag changes. Turning it on sends a remove for each held-back output.
    /// Turning it off sends assign elements for just those outputs, chosen as Refresh chooses them,
    /// so other outputs are left untouched.
    /// </summary>
    public void SetRenderPlaylist(bool flag)
    {
      if (RenderPlaylistToggle != flag )
      {
        RenderPlaylistToggle = flag;
        XElement tee_update = new XElement("tee_update"); 
 
        // These containers hold remove elements when the flag is set and assign elements when it
        // is cleared.
        XElement videoRemove = new XElement("video");
        XElement audioRemove = new XElement("audio");

        if (flag)
        {
          for (int i = 0; i < m_VideoOuts.Count; ++i)
          {
            string cat = m_VideoOuts[i].Category;
            if (cat == "sdi" || cat == "ndi")
            {
              videoRemove.Add(new XElement("remove",
                new XAttribute("out", i)));
            }
          }

          for (int i = 0; i < m_AudioOuts.Count; ++i)
          {
            string cat = m_AudioOuts[i].Category;

            if (cat == "sdi" || cat == "ndi" || cat == "analog")
            {
              audioRemove.Add(new XElement("remove",
                new XAttribute("out", i)));
            }
          }
        }
        else
        {
          for (int i = 0; i < m_VideoOuts.Count; ++i)
          {
            int ch = m_VideoOuts[i].Channel;
            if (ch < 0)
            {
              ch = ActiveOutputChannel;
            }
            string cat = m_VideoOuts[i].Category;
            if ( cat == "sdi" || cat == "ndi")
            {
              if (ch > -1)
              {
                XElement assign = new XElement("assign");
                assign.Add(new XAttribute("out", i));
                int j = -1;
                for (int c = 0; c < m_VideoIns.Count; ++c)
                {
                  if (m_VideoIns[c].Channel == ch)
                  {
                    j = c;
                    if ( m_VideoIns[c].Clocking == m_VideoOuts[i].Clocking)
                    {
                      break;
                    }
                  }
                }
                if (j > -1)
                {
                  assign.Add(new XAttribute("in", j));
                  videoRemove.Add(assign);
                }
              }
            }
          }

          for (int i = 0; i < m_AudioOuts.Count; ++i)
          {
            int ch = m_AudioOuts[i].Channel;
            if (ch < 0)
            {
              ch = ActiveOutputChannel;
            }
            string cat = m_AudioOuts[i].Category;
            if (cat == "sdi" || cat == "ndi" || cat == "analog")
            {
              if (ch > -1)
              {
                XElement assign = new XElement("assign");
                assign.Add(new XAttribute("out", i));
                int j = -1;
                for (int c = 0; c < m_AudioIns.Count; ++c)
                {
                  if (m_AudioIns[c].Channel == ch)
                  {
                    j = c;
                    if ( m_AudioIns[c].Clocking == m_AudioOuts[i].Clocking )
                    {
                      break;
                    }
                  }
                }
                if ( j > -1)
                {
                  assign.Add(new XAttribute("in", j));
                  audioRemove.Add(assign);
                }
              }
            }
          }
        }

        tee_update.Add(videoRemove); 
        tee_update.Add(audioRemove);

        SendXml(tee_update.ToString()); 
      }
    }
    
    /// <summary>
    /// Acts only when the channel changes, and stores it so a later Refresh uses it too. Only
    /// outputs with a negative configured channel are touched. Each one that finds an input on the
    /// new channel gets a remove and then an assign for the same out. One that finds none gets no
    /// element.
    /// </summary>
    public void SetActiveOutput(int activeChannel)
    {
      if ( ActiveOutputChannel != activeChannel)
      {
        XElement tee_update = new XElement("tee_update");
        XElement videoAssign = new XElement("video");
        XElement audioAssign = new XElement("audio");

        ActiveOutputChannel = activeChannel;

        for (int i = 0; i < m_VideoOuts.Count; ++i)
        {
          int ch = m_VideoOuts[i].Channel;
          if (ch < 0)
          {
            ch = activeChannel;
            XElement assign = new XElement("assign");
            assign.Add(new XAttribute("out", i));

            int j = -1;
            for (int c = 0; c < m_VideoIns.Count; ++c)
            {
              if (m_VideoIns[c].Channel == ch)
              {
                j = c;
                if ( m_VideoIns[c].Clocking == m_VideoOuts[i].Clocking)
                {
                  break;
                }
              }
            }
            if (j > -1)
            {
              assign.Add(new XAttribute("in", j));
              XElement remove = new XElement("remove");
              remove.Add(new XAttribute("out", i));
              videoAssign.Add(remove);
              videoAssign.Add(assign);
            }
          }
        }

        for (int i = 0; i < m_AudioOuts.Count; ++i)
        {
          int ch = m_AudioOuts[i].Channel;
          if (ch < 0)
          {
            ch = activeChannel;
            XElement assign = new XElement("assign");
            assign.Add(new XAttribute("out", i));
            int j = -1;
            for (int c = 0; c < m_AudioIns.Count; ++c)
            {
              if (m_AudioIns[c].Channel == ch)
              {
                j = c;
                if ( m_AudioIns[c].Clocking == m_AudioOuts[i].Clocking )
                {
                  break;
                }
              }
            }
            if (j > -1)
            {
              assign.Add(new XAttribute("in", j));
              XElement remove = new XElement("remove");
              remove.Add(new XAttribute("out", i));
              audioAssign.Add(remove);
              audioAssign.Add(assign);
            }
          }
        }

        tee_update.Add(videoAssign);
        tee_update.Add(audioAssign);

        SendXml(tee_update.ToString());
      }
    }

    /// <summary>
    /// These start as 0 and false, so before any call negative-channel outputs follow channel 0 and
    /// no category is held back.
    /// </summary>
    private int ActiveOutputChannel { get; set; }
    private bool RenderPlaylistToggle { get; set; }

    #region communications

    /// <summary>
    /// Up to ten attempts with 100 ms between failures; after that the message is dropped without
    /// any report.
    /// </summary>
    private void SendXml(string msg)
    {
      Xml request = new Xml(msg);
      bool sent = true;
      int tries = 0;

      do
      {
        if (!request.Send( m_TeeName) )
        {
          sent = false;
          tries++;
          Thread.Sleep(100);
        }
        else
        {
          sent = true;
        }
      } while (!sent && tries < 10);
    }

    /// <summary>
    /// Only one Server is made; it hands incoming messages to ProcessXml.
    /// </summary>
    private void CreateXmlReceiver(string name)
    {
      if (m_FC3Server == null)
      {
        m_FC3Server = new Server(name, this);
      }
    }


    public override void ProcessXml(Xml p_msg)
    {
      //this is an incoming message
      XElement xml = XElement.Parse(p_msg.GetDataString());
      // Other root names are ignored; a refresh is queued on the application's dispatcher, so the
      // routing state is read there.
      if (xml.Name == "refresh")
      {
        System.Windows.Application.Current.Dispatcher.BeginInvoke(
           DispatcherPriority.Normal,
           new System.Action(
              () =>
              {
                Refresh();
              }));
      }
    }

    private string m_TeeName;
    private Server m_FC3Server;
    #endregion

    public class Endpoint : TeeEndpoint
    {
      /// <summary>
      /// Read from clocked, or from clock when clocked is absent; false when neither is present.
      /// </summary>
      public bool Clocking { get; private set;}

      public Endpoint(XElement xml) :
        base(xml)
      {
        bool? srcClock = (bool?)xml.Attribute("clocked");
        bool? addrClock = (bool?)xml.Attribute("clock");

        if (srcClock != null)
        {
          Clocking = (bool)srcClock;
        }
        else
        if ( addrClock != null )
        {
          Clocking = (bool)addrClock;
        }
      }
    }

    List<Endpoint> m_VideoIns = new List<Endpoint>();
    List<Endpoint> m_AudioIns = new List<Endpoint>();
    List<Endpoint> m_VideoOuts = new List<Endpoint>();
    List<Endpoint> m_AudioOuts = new List<Endpoint>();
  }
}
