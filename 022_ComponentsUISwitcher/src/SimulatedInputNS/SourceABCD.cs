/*
 * Holds one of the four sources of an ME or DDR simulated input: a source name and a position.
 * Changes are forwarded to Parent under "<ParentName>.<name>.<property>", for example
 * "simulated_input.source_a.source".
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
  public class SourceABCD : ASimulatedInput, INotifyPropertyChanged
  {
    private string _source;

    public SourceABCD() { }

    public SourceABCD(string src, string name, IMESimulatedInput Parent = null, string ParentName = null)
    {
      // The source is assigned before the handler is attached, so the initial value is not
      // reported.
      source = src;
      ParentName = ParentName + "." + name;
      PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
      {
        PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e);
      };
      // The position gets the extended name, so its path is nested under this source's name.
      position = new Position(Parent, ParentName, false);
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

    [XmlIgnore]
    public string sourceSilent
    {
      get { return _source; }
      set { _source = value; }
    }

    [XmlElement("position")]
    public Position position { get; set; }
  }
}
