/*
 * Holds one launcher, switcher and media controller for the UI. The default constructor creates
 * all three. The other constructor takes a switcher and a media controller and creates a new
 * instance for either one that is null, while the launcher is always new. Creating a
 * SwitcherController sends a switcher update at once, so constructing Controllers does too.
 */
namespace Components.UI.Ext
{
    public class Controllers
    {
        private LauncherController _launcherController;
        private SwitcherController _switcherController;
        private MediaController _mediaController;

        public LauncherController Launcher { get { return _launcherController; } }
        public SwitcherController Switcher { get { return _switcherController; } set { if (_switcherController != value) { _switcherController = value; } }}
        public MediaController MediaController { get { return _mediaController; } }


        public Controllers()
        {
            _launcherController = new LauncherController();
            _switcherController = new SwitcherController();
            _mediaController = new MediaController();
        }

        public Controllers(SwitcherController switcherController, MediaController mediaController)
        {
            _launcherController = new LauncherController();
            _switcherController = (switcherController != null) ? switcherController : new SwitcherController();
            _mediaController = (mediaController != null) ? mediaController : new MediaController();
        }
    }
}
