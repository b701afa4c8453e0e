/*
 * Root of a main-row simulated input, serialized as the "simulated_input" element. It holds main
 * and preview sources, effects, a preload flag, a T-bar and a list of overlays. The constructor
 * hands this object to each child as Parent, so child changes come back through OnAttributeChanged
 * as dotted paths and are republished as AttributeChanged. The root's own setters reach the same
 * event through the subscription attached last. The _Silent properties change a value without any
 * report.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
  [XmlRoot("simulated_input")]
  public class SimulatedInputMain : ASimulatedInput, IMASimulatedInput, ISimulatedInput, INotifyPropertyChanged
  {
    private string _main_source;
    private string _preview_source;
    private string _effect;
    private string _default_effect;
    private bool _preload;

    public event System.EventHandler<AttributeChangedEventArgs> AttributeChanged;
    public SimulatedInputMain() { }

    public SimulatedInputMain(string main_source, string preview_source, string overlay_0_source, string overlay_1_source, string overlay_2_source, string overlay_3_source, string ftb_source)
    {
      // The parameters share the property names, so "this." is required here. All of these
      // assignments run before the subscription, so none is reported.
      this.main_source = main_source;
      this.preview_source = preview_source;
      effect = string.Empty;
      default_effect = string.Empty;
      preload = false;
      tbar = new MainTBar(this, "simulated_input", true);
      // The capacity is only a starting size. The loop adds iMain_num_dsks + 1 overlays, and the
      // list grows as needed.
      overlay = new List<Overlay>(Switcher.iMain_num_dsks);
      List<string> overlays = new List<string>()
      {
        overlay_0_source,
        overlay_1_source,
        overlay_2_source,
        overlay_3_source,
        ftb_source
      };
      // The last index always takes ftb_source and IsFTB true. With iMain_num_dsks equal to 3,
      // indices 0 to 2 take overlay_0_source to overlay_2_source, index 3 takes ftb_source, and
      // overlay_3_source goes unused.
      foreach (int i in Enumerable.Range(0, Switcher.iMain_num_dsks + 1))
      {
        // The other indices read the five-entry list by position, so iMain_num_dsks must not
        // exceed 4.
        string src = (i != Switcher.iMain_num_dsks) ? overlays.ElementAt(i) : overlays.Last();
        overlay.Add(new Overlay(src, i, this, "simulated_input", i == Switcher.iMain_num_dsks));
      }
      PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
      {
        PropertyChangedHandler(this, "simulated_input." + e.PropertyName, e);
      };
    }

    [XmlAttribute("main_source")]
    public string main_source
    {
      get
      {
        return _main_source;
      }
      set
      {
        string prevValue = _main_source;
        _main_source = value;
        OnPropertyChanged<string>("main_source", prevValue, value);
      }
    }

    [XmlIgnore]
    public string main_source_Silent
    {
      get { return _main_source; }
      set { _main_source = value; }
    }

    [XmlAttribute("preview_source")]
    public string preview_source
    {
      get
      {
        return _preview_source;
      }
      set
      {
        string prevValue = _preview_source;
        _preview_source = value;
        OnPropertyChanged<string>("preview_source", prevValue, value);
      }
    }

    [XmlIgnore]
    public string preview_source_Silent
    {
      get { return _preview_source; }
      set { _preview_source = value; }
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

    [XmlElement("overlay")]
    public List<Overlay> overlay { get; set; }

    [XmlElement("tbar")]
    public MainTBar tbar { get; set; }

    public void OnAttributeChanged(AttributeChangedEventArgs e)
    {
      if (AttributeChanged == null)
        return;
      // Republishes the change with the same path and values but with this object as the sender.
      AttributeChanged(this, new AttributeChangedEventArgs(e.attrChgd, e.NewValue, e.OldValue));
    }
  }
}
