/*
 * Holds two float settings, Tolerance and Smoothness, for a view model under a RootViewModel. Each
 * one has a default declared by attribute (0.269 and 0.2) and its own shortcut and state suffixes,
 * and each setter raises NotifyPropertyChanged only when the value differs.
 */
using Components.UI.Macros;

using FrameWork.FcDefaults;

namespace Framework.UI.Video
{
  public class SpillSuppression : ViewModel
  {
    private float _Tolerance;
    private float _Smoothness;

    public SpillSuppression(RootViewModel owner, ViewModel parent)
      : base(owner, parent)
    {
    }

    [VmBinding]
    [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.269f)]
    [ShortcutsSuffix("_spill_tolerance")]
    [ShortcutsStateSuffix("_spill_tolerance")]
    public float Tolerance
    {
      get
      {
        return _Tolerance;
      }
      set
      {
        // Floats are compared exactly, so any different value, however close, is stored and
        // notified.
        if (value == _Tolerance)
          return;
        _Tolerance = value;
        NotifyPropertyChanged("Tolerance");
      }
    }

    [VmBinding]
    [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.2f)]
    [ShortcutsSuffix("_spill_smoothness")]
    [ShortcutsStateSuffix("_spill_smoothness")]
    public float Smoothness
    {
      get
      {
        return _Smoothness;
      }
      set
      {
        if (value == _Smoothness)
          return;
        _Smoothness = value;
        NotifyPropertyChanged("Smoothness");
      }
    }
  }
}
