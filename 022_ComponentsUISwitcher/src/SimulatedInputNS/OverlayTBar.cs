/*
 * Holds the position, speed, barrier and smoothing of an overlay T-bar, each raising a typed
 * double change when set. The constructor forwards those changes to Parent under
 * "<ParentName>.tbar.<property>".
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Components.UI.Switcher.SimulatedInputNS
{
  public class OverlayTBar : ASimulatedInput, INotifyPropertyChanged
  {
    private double _position;
    private double _speed;
    private double _barrier;
    private double _smooth;

    /// <summary>
    /// Nothing subscribes here, so changes made on an instance built this way reach no parent.
    /// </summary>
    public OverlayTBar() { }

    public OverlayTBar(ISimulatedInput Parent = null, string ParentName = null)
    {
      ParentName = ParentName + ".tbar";
      // These are set before the handler is attached, so the starting values 0, 0, -1 and -1 raise
      // no report.
      position = 0.0;
      speed = 0.0;
      barrier = -1.0;
      smooth = -1.0;
      PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
      {
        PropertyChangedHandler(Parent, ParentName + "." + e.PropertyName, e);
      };
    }

    [XmlAttribute("position")]
    public double position
    {
      get
      {
        return _position;
      }
      set
      {
        double prevValue = _position;
        _position = value;
        OnPropertyChanged<double>("position", prevValue, value);
      }
    }

    [XmlIgnore]
    public double positionSilent
    {
      get { return _position; }
      set { _position = value; }
    }

    [XmlAttribute("speed")]
    public double speed
    {
      get
      {
        return _speed;
      }
      set
      {
        double prevValue = _speed;
        _speed = value;
        OnPropertyChanged<double>("speed", prevValue, value);
      }
    }

    [XmlIgnore]
    public double speedSilent
    {
      get { return _speed; }
      set { _speed = value; }
    }

    [XmlAttribute("barrier")]
    public double barrier
    {
      get
      {
        return _barrier;
      }
      set
      {
        double prevValue = _barrier;
        _barrier = value;
        OnPropertyChanged<double>("barrier", prevValue, value);
      }
    }

    [XmlAttribute("smooth")]
    public double smooth
    {
      get
      {
        return _smooth;
      }
      set
      {
        double prevValue = _smooth;
        _smooth = value;
        OnPropertyChanged<double>("smooth", prevValue, value);
      }
    }
  }
}
