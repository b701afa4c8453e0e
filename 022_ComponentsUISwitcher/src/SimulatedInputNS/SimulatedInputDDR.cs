/*
 * Root of a DDR simulated input, serialized as the "simulated_input" element. It owns four
 * sources, a list of overlays, a T-bar, and matte, crop and proc-amp settings. The constructor
 * passes this object as Parent to each of them, so children that report a change call
 * OnAttributeChanged with a dotted path. OnAttributeChanged then republishes it as
 * AttributeChanged. The root's own properties reach the same event through the subscription
 * attached at the end of the constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
  [XmlRoot("simulated_input")]
  public class SimulatedInputDDR : ASimulatedInput, IMESimulatedInput, ISimulatedInput, IDDRSimulatedInput, INotifyPropertyChanged
  {
    private int _simulated_input_number;
    private string _effect;
    private bool _preload;
    private string _default_effect;

    public event System.EventHandler<AttributeChangedEventArgs> AttributeChanged;
    public SimulatedInputDDR() { }

    public SimulatedInputDDR(int SimulatedInputNumber, string DDRSourceA, string DDRSourceB, string c_source, string d_source, string overlay_0_source, string overlay_1_source, string overlay_2_source, string overlay_3_source, string ftb_source)
    {
      // These values are set before that subscription exists, so neither the number nor the empty
      // effects is reported.
      simulated_input_number = SimulatedInputNumber;
      effect = string.Empty;
      default_effect = string.Empty;
      source_a = new SourceABCD(DDRSourceA, "source_a", this, "simulated_input");
      source_b = new SourceABCD(DDRSourceB, "source_b", this, "simulated_input");
      source_c = new SourceABCD(c_source, "source_c", this, "simulated_input");
      source_d = new SourceABCD(d_source, "source_d", this, "simulated_input");
      // Builds one overlay for each index from 0 to iME_num_dsks. The source list has five
      // entries, so iME_num_dsks must not exceed 4.
      overlay = new List<Overlay>(Switcher.iME_num_dsks + 1);
      List<string> overlays = new List<string>()
      {
        overlay_0_source,
        overlay_1_source,
        overlay_2_source,
        overlay_3_source,
        ftb_source
      };
      foreach (int i in Enumerable.Range(0, Switcher.iME_num_dsks + 1))
        overlay.Add(new Overlay(overlays.ElementAt(i), i, this, "simulated_input", false));
      // The T-bar gets false as its third argument here, where the ME and Main variants pass true.
      tbar = new MainTBar(this, "simulated_input", false);
      matte = new Matte(this, "simulated_input");
      crop = new Crop(this, "simulated_input");
      procamp = new ProcAmp(this, "simulated_input");
      PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
      {
        // The root passes itself as Parent, so its own changes report as
        // "simulated_input.<property>", for example "simulated_input.effect".
        PropertyChangedHandler(this, "simulated_input." + e.PropertyName, e);
      };
    }

    [XmlAttribute("simulated_input_number")]
    public int simulated_input_number
    {
      get
      {
        return _simulated_input_number;
      }
      set
      {
        int prevValue = _simulated_input_number;
        _simulated_input_number = value;
        OnPropertyChanged<int>("simulated_input_number", prevValue, value);
      }
    }

    [XmlAttribute("effect")]
    public string effect
    {
      get
      {
        return _effect;
      }
      set
      {
        string prevValue = _effect;
        _effect = value;
        OnPropertyChanged<string>("effect", prevValue, value);
      }
    }

    [XmlIgnore]
    public string effect_Silent
    {
      get { return _effect; }
      set { _effect = value; }
    }

    [XmlAttribute("preload")]
    public bool preload
    {
      get
      {
        return _preload;
      }
      set
      {
        bool prevValue = _preload;
        _preload = value;
        OnPropertyChanged<bool>("preload", prevValue, value);
      }
    }

    [XmlAttribute("default_effect")]
    public string default_effect
    {
      get
      {
        return _default_effect;
      }
      set
      {
        string prevValue = _default_effect;
        _default_effect = value;
        OnPropertyChanged<string>("default_effect", prevValue, value);
      }
    }

    [XmlElement("source_a")]
    public SourceABCD source_a { get; set; }

    [XmlElement("source_b")]
    public SourceABCD source_b { get; set; }

    [XmlElement("source_c")]
    public SourceABCD source_c { get; set; }

    [XmlElement("source_d")]
    public SourceABCD source_d { get; set; }

    [XmlElement("overlay")]
    public List<Overlay> overlay { get; set; }

    [XmlElement("tbar")]
    public MainTBar tbar { get; set; }

    [XmlElement("matte")]
    public Matte matte { get; set; }

    [XmlElement("crop")]
    public Crop crop { get; set; }

    [XmlElement("procamp")]
    public ProcAmp procamp { get; set; }

    public void OnAttributeChanged(AttributeChangedEventArgs e)
    {
      if (AttributeChanged == null)
        return;
      // Republishes the change with the same path and values but with this object as the sender.
      AttributeChanged(this, new AttributeChangedEventArgs(e.attrChgd, e.NewValue, e.OldValue));
    }
  }
}
