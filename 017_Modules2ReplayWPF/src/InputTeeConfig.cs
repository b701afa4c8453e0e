/*
 * Reads a tee description from XML into lists of video and audio inputs and outputs, then routes
 * each output to an input on the same channel when the far end asks for it. A "refresh" message
 * arriving through the Server created in the constructor is queued on the WPF dispatcher. There,
 * Refresh sends the whole assignment to the tee named in the XML. An audio output of category
 * "ltc" takes the channel of a chosen LTC source input, and ChangeLTCSource can switch that input
 * with a remove-then-assign update. LTCInputIndex and LTCOutputIndex hold this shared choice.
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
  // This sets up the input to signal configuration.
  //  A wrapper for message classes w/ ch mods.
  //

  public class TeeEndpoint
  {
    public string Name { get; protected set; }
    public string Category { get; protected set; }
    /// <summary>
    /// Stays 0 when the channel attribute is absent, so such an endpoint is still routed on channel
    /// 0; only an explicit negative value leaves it unrouted.
    /// </summary>
    public int Channel { get; protected set; }

    public TeeEndpoint(XElement xml)
    {
      Name = (string)xml.Attribute("name");
      Category = (string)xml.Attribute("category");
      int? ch = (int?)xml.Attribute("channel");
      if (ch != null)
      {
        Channel = (int)ch;
      }
    }
  }

  public class InputTeeConfig : 
    CommunicationsServerInterface
  {
    public InputTeeConfig(XElement xml)
    {
      // -1 means no LTC output or source was found; with null xml both stay -1 and no receiver is
      // created.
      LTCInputIndex = LTCOutputIndex = -1;
      if (xml == null) return;      

      m_TeeName = (string)xml.Attribute("name");
      XElement inputs = xml.Element("inputs");
      XElement outputs;

      // The inputs and outputs elements, each with video and audio children, must exist; if one is
      // missing, Element returns null and the loop throws.
      foreach (XElement child in inputs.Element("video").Elements("input"))
      {
        m_VideoIns.Add(new TeeEndpoint(child));
      }

      foreach (XElement child in inputs.Element("audio").Elements("input"))
      {
        m_AudioIns.Add(new AudioInput(child));
      }

      outputs = xml.Element("outputs");
      foreach (XElement child in outputs.Element("video").Elements("output"))
      {
        m_VideoOuts.Add(new TeeEndpoint(child));
      }

      foreach (XElement child in outputs.Element("audio").Elements("output"))
      {
        TeeEndpoint tee = new TeeEndpoint(child);
        m_AudioOuts.Add(tee);

        // If several audio outputs have category ltc, the last one wins because the index is
        // overwritten on each match.
        if (tee.Category == "ltc")
        {
          LTCOutputIndex = m_AudioOuts.Count - 1;
        }
      }

      // The starting LTC source is the first ltc_source input whose channel equals the LTC
      // output's channel. For example, if the output is on channel 3 and sources are on 1 and 3,
      // the source on 3 is picked. With no match, the output keeps its own channel in Refresh.
      if (LTCOutputIndex > -1)
      {
        int ch = m_AudioOuts[LTCOutputIndex].Channel;
        for (int i = 0; i < m_AudioIns.Count; ++i)
        {
          if (m_AudioIns[i].IsLTCSource && m_AudioIns[i].Channel == ch)
          {
            LTCInputIndex = i;
            break;
          }
        }
      }

      string server = (string)xml.Attribute("response");
      CreateXmlReceiver(server);
    }

    private void Refresh()
    {
      XElement tee = new XElement("tee");
      XElement videoAssign = new XElement("video");
      XElement audioAssign = new XElement("audio");

      // Each output with a non-negative channel is assigned to the first input on the same
      // channel. For example, outputs on 1 and -1 with inputs on 0 and 1 give a single assign with
      // out 0 and in 1. An output with no matching input gets no element.
      for (int out_index = 0; out_index < m_VideoOuts.Count; ++out_index)
      {
        int ch = m_VideoOuts[out_index].Channel;

        if (ch > -1)
        {
          XElement assign = new XElement("assign");
          assign.Add(new XAttribute("out", out_index));

          for (int in_index = 0; in_index < m_VideoIns.Count; ++in_index)
          {
            if (m_VideoIns[in_index].Channel == ch)
            {
              assign.Add(new XAttribute("in", in_index));
              videoAssign.Add(assign);
              break;
            }
          }
        }
      }

      for (int out_index = 0; out_index < m_AudioOuts.Count; ++out_index)
      {
        int ch = m_AudioOuts[out_index].Channel;

        // The ltc output takes the channel of the input at LTCInputIndex.
        if (out_index == LTCOutputIndex &&
          LTCInputIndex > -1)
        {
          ch = m_AudioIns[LTCInputIndex].Channel;
        }

        if (ch > -1)
        {
          XElement assign = new XElement("assign");
          assign.Add(new XAttribute("out", out_index));

          for (int in_index = 0; in_index < m_AudioIns.Count; ++in_index)
          {
            if (m_AudioIns[in_index].Channel == ch)
            {
              assign.Add(new XAttribute("in", in_index));
              audioAssign.Add(assign);
              break;
            }
          }
        }
      }

      tee.Add(videoAssign);
      tee.Add(audioAssign);

      SendXml(tee.ToString());
    }

    /// <summary>
    /// Returns false and sends nothing when there is no LTC output or no ltc_source input of that
    /// category; a match on the current input still resends.
    /// </summary>
    public bool ChangeLTCSource(string category)
    {
      bool changed = false;
      if (LTCOutputIndex > -1)
      {
        for (int i = 0; i < m_AudioIns.Count; ++i)
        {
          if (m_AudioIns[i].IsLTCSource &&
            m_AudioIns[i].Category == category)
          {
            LTCInputIndex = i;
            changed = true;
            break;
          }
        }
      }

      if (changed)
      {
        XElement tee_update = new XElement("tee_update");
        XElement audioChanges = new XElement("audio");
        tee_update.Add(audioChanges);

        XElement audioRemove = new XElement("remove");
        audioRemove.Add(new XAttribute("out", LTCOutputIndex));
        audioChanges.Add(audioRemove);

        XElement audioAssign = new XElement("assign");
        audioAssign.Add(new XAttribute("in", LTCInputIndex),
          new XAttribute("out", LTCOutputIndex));
        audioChanges.Add(audioAssign);

        SendXml(tee_update.ToString());
      }

      return changed;
    }

    private int LTCInputIndex { get; set; }
    private int LTCOutputIndex { get; set; }

    #region communications

    /// <summary>
    /// Up to ten attempts 100 ms apart, so the caller can block for about a second; after the tenth
    /// failure the message is dropped without any report.
    /// </summary>
    private void SendXml(string msg)
    {
      Xml request = new Xml(msg);
      bool sent = true;
      int tries = 0;

      do
      {
        if (!request.Send(m_TeeName))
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
    /// Created once; passing this lets incoming messages reach ProcessXml.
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
      // Other root names are ignored; Refresh reads the endpoint lists and LTC indexes, so it runs
      // on the application's dispatcher rather than on the receiving thread.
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

    public class AudioInput : TeeEndpoint
    {
      public bool IsLTCSource { get; private set; }

      public AudioInput(XElement xml) :
        base(xml)
      {
        bool? ltc = (bool?)xml.Attribute("ltc_source");
        if (ltc != null)
        {
          IsLTCSource = (bool)ltc;
        }
      }
    }

    List<TeeEndpoint> m_VideoIns = new List<TeeEndpoint>();
    List<AudioInput> m_AudioIns = new List<AudioInput>();
    List<TeeEndpoint> m_VideoOuts = new List<TeeEndpoint>();
    List<TeeEndpoint> m_AudioOuts = new List<TeeEndpoint>();
  }
}
