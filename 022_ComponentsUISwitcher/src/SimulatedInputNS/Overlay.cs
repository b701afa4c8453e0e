/*
 * Holds one overlay layer of a simulated input: its source, effect, z-order, preview flag, and a
 * nested T-bar and position. Each notifying setter raises a typed PropertyChanged. The constructor
 * forwards those changes to Parent under "<ParentName>.overlay#<index>.<property>".
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
  public class Overlay : ASimulatedInput, INotifyPropertyChanged
  {
    private int _z_order_position;
    private string _source;
    private string _effect;
    private bool _show_on_preview;

    /// <summary>
    /// Creates an overlay with no subscription, so its changes reach no parent. tbar and position
    /// stay null unless something fills them in, as XML deserialization does.
    /// </summary>
    public Overlay() { }

    public Overlay(string src, int CollectionIndex, ISimulatedInput Parent = null, string ParentName = null, bool IsFTB = false)
    {
      // These assignments run before the handler is attached below, so the initial values are not
      // reported.
      source = src;
      // The lambda captures this parameter, so the extended name is used both by the children and
      // by the handler. For example, index 2 under "simulated_input" gives
      // "simulated_input.overlay#2".
      ParentName = ParentName + ".overlay#" + CollectionIndex;
      z_order_position = CollectionIndex;
      effect = string.Empty;
      tbar = new OverlayTBar(Parent, ParentName);
      position = new Position(Parent, ParentName, IsFTB);
      PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
      {
        PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e);
      };
    }

    [XmlAttribute("z_order_position")]
    public int z_order_position
    {
      get
      {
        return _z_order_position;
      }
      set
      {
        int prevValue = _z_order_position;
        _z_order_position = value;
        OnPropertyChanged<int>("z_order_position", prevValue, value);
      }
    }

    [XmlAttribute("source")]
    public string source
    {
      get
      {
        return _source;
      }
      set
      {
        string prevValue = _source;
        _source = value;
        OnPropertyChanged<string>("source", prevValue, value);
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

    [XmlAttribute("show_on_preview")]
    public bool show_on_preview
    {
      get
      {
        return _show_on_preview;
      }
      set
      {
        bool prevValue = _show_on_preview;
        _show_on_preview = value;
        OnPropertyChanged<bool>("show_on_preview", prevValue, value);
      }
    }

    [XmlElement("tbar")]
    public OverlayTBar tbar { get; set; }

    [XmlElement("position")]
    public Position position { get; set; }
  }
}
