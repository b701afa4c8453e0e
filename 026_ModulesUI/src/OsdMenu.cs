/*
 * Drives a camera's on-screen display from the control surface. The menu shows the OSD of the
 * selected camera on entry and hides it on exit, and the submenu turns button presses into OSD
 * cursor moves and selection. Both classes track the selected camera separately from the
 * "ptzs_delegate_flags" state. While it is active, the menu retreats from its submenu when
 * delegation changes or a session is saved for exit.
 */
using System;
using Components.UI.Shortcuts;
using Components.UI.PTZ.Models;
using Components.UI.Config;

namespace Modules.UI
{
    public class OsdMenu : SurfaceMenu.Menu
    {
        public const int NumCameraInputs = 8;

        public OsdMenu(SurfaceMenu.Mode mode, params object[] subMenus)
                : base(mode, subMenus)
        {
            Shortcuts.GetShortcuts().AttachToStateChange("ptzs_delegate_flags", (sender, args) =>
            {
                // Retreats only while the menu is entered, and does so before the camera index
                // changes.
                if (_IsActive)
                {
                    RetreatToPreviousSubMenu();
                }

                int flags = Convert.ToInt32(args.Value);
                // The camera index is the base-2 log of the flag mask, truncated. Flags 4 give
                // camera 2, and flags 6 also give 2, the highest set bit.
                SelectedCameraIndex = (int)Math.Log(flags, 2);
            });

            SessionHandler.GetSessionHandler().SaveForExit += (sender, args) =>
            {
                if (_IsActive)
                {
                    RetreatToPreviousSubMenu();
                }
            };
        }

        /// <summary>
        /// Set by EnterMenu and cleared by ExitMenu, in both cases before the base call.
        /// </summary>
        protected bool _IsActive = false;
        public int SelectedCameraIndex { get; set; }

        public override void EnterMenu()
        {
            _IsActive = true;
            var config = Config.Singleton;

            // An out-of-range index skips the OSD call, but the menu is still entered.
            if (SelectedCameraIndex >= 0 && SelectedCameraIndex < config.Cameras.Count)
                config.Cameras[SelectedCameraIndex].SetOSDVisibility(true);

            base.EnterMenu();
        }

        public override void ExitMenu()
        {
            _IsActive = false;
            var config = Config.Singleton;

            if (SelectedCameraIndex >= 0 && SelectedCameraIndex < config.Cameras.Count)
                config.Cameras[SelectedCameraIndex].SetOSDVisibility(false);

            base.ExitMenu();
        }
    }

    public class OsdSubMenu : SurfaceMenu.SubMenu
    {
        public OsdSubMenu(int selectedIndexFlags, SurfaceMenu.ButtonType buttonType,
                            params object[] options)
                : base(selectedIndexFlags, buttonType, options)
        {
            Shortcuts.GetShortcuts().AttachToStateChange("ptzs_delegate_flags", (sender, args) =>
            {
                int flags = Convert.ToInt32(args.Value);
                SelectedCameraIndex = (int)Math.Log(flags, 2);
            });

            // All six options share value 0 and are told apart by their Id.
            Options.Add(new SurfaceMenu.Option(0, "UP", "up"));
            Options.Add(new SurfaceMenu.Option(0, "DOWN", "down"));
            Options.Add(new SurfaceMenu.Option(0, "LEFT", "left"));
            Options.Add(new SurfaceMenu.Option(0, "RGHT", "right"));
            Options.Add(new SurfaceMenu.Option(0, "BACK", "back"));
            Options.Add(new SurfaceMenu.Option(0, "SEL", "select"));
        }

        public int SelectedCameraIndex { get; set; }

        public override bool HandleOptionPressed(int optionIndex)
        {
            var config = Config.Singleton;
            if (SelectedCameraIndex < 0 || SelectedCameraIndex >= config.Cameras.Count)
                return false;

            if (optionIndex >= 0 & optionIndex < Options.Count)
            {
                var opt = Options[optionIndex];

                if (string.Equals("up", opt.Id))
                {
                    config.Cameras[SelectedCameraIndex].MoveOSDCursor(Camera.OSDCursorMoveEnum.Up);
                }
                else if (string.Equals("down", opt.Id))
                {
                    config.Cameras[SelectedCameraIndex].MoveOSDCursor(Camera.OSDCursorMoveEnum.Down);
                }
                else if (string.Equals("left", opt.Id))
                {
                    config.Cameras[SelectedCameraIndex].MoveOSDCursor(Camera.OSDCursorMoveEnum.Left);
                }
                else if (string.Equals("right", opt.Id))
                {
                    config.Cameras[SelectedCameraIndex].MoveOSDCursor(Camera.OSDCursorMoveEnum.Right);
                }
                else if (string.Equals("select", opt.Id))
                {
                    // "back" has no branch, so pressing it does nothing here.
                    config.Cameras[SelectedCameraIndex].OSDCursorSelect();
                }
            }

            // Returns false in every case, including after a cursor move.
            return false;
        }
    }
}
