namespace FrameWork.Data.AutoColor {
  /// <summary>
  /// Holders of the files' descriptors that the generated static constructors touch, written like
  /// the others (DDR, SwitcherInputSettings, ...): no file descriptor is kept, so Descriptor is null.
  /// Internal, so that they clash with no class of the same name in the parts that use this one.
  /// </summary>
  internal static class AutoColorConfiguration {
    internal static readonly object Descriptor = null;
  }
}
namespace FrameWork.Data.Launcher {
  internal static class LauncherConfiguration {
    internal static readonly object Descriptor = null;
  }
}
namespace FrameWork.Data.Switcher {
  internal static class SwitcherDisplaySettings {
    internal static readonly object Descriptor = null;
  }
  internal static class SwitcherInputPriority {
    internal static readonly object Descriptor = null;
  }
  internal static class SwitcherTeeSettings {
    internal static readonly object Descriptor = null;
  }
}
namespace FrameWork.Data.WDM.Settings {
  internal static class WDMSettings {
    internal static readonly object Descriptor = null;
  }
}
