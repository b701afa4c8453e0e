namespace Components.UI.PTZ.Constants
{
    /// <summary>
    /// A static class which contains commands as string contants.
    /// </summary>
    public static class Commands
    {
        #region Config

        /// <summary>
        /// Config commands are sent to macros when a camera's connection settings change.
        /// </summary>
        public static string SetEnabled = "set_config_enabled";
        public static string SetInput = "set_config_input_index";
        public static string SetProtocol = "set_config_protocol";
        public static string SetSerialPort = "set_config_serial_port";
        public static string SetSerialBaudrate = "set_config_serial_baudrate";
        public static string SetIPAddress = "set_config_ip_address";
        public static string SetIPPort = "set_config_ip_port";
        public static string SetChainIndex = "set_config_chain_index";
        public static string SetFlipped = "set_config_flipped";

        #endregion

        #region Control.Connection

        /// <summary>
        /// Tells the PTZ process to attempt to establish a connection with the PTZ camera.
        /// </summary>
        public static string Connect = "connect";
        public static string Disconnect = "disconnect";

        #endregion

        #region Control.Movement

        /// <summary>
        /// Sets the post-conversion tilt value of the ptz camera. 
        /// </summary>
        public static string SetTiltValue = "set_tilt_value";
        /// <summary>
        /// Sets the post-converstion pan value of the ptz camera.
        /// </summary>
        public static string SetPanValue = "set_pan_value";

        /// <summary>
        /// These command names are the strings passed as shortcut and macro identifiers, so the
        /// values must stay unchanged.
        /// </summary>
        public static string SetPanAndTiltValue = "set_pan_and_tilt_value";
        /// <summary>
        /// Sets the post-conversion zoom value of the ptz camera.
        /// </summary>
        public static string SetZoomValue = "set_zoom_value";
        
        #endregion
        
        #region Control.Lenses
        /// <summary>
        /// Sets the post-conversion focus value of the ptz camera.
        /// </summary>
        public static string SetFocusValue = "set_focus_value";

        public static string SetFocusDelta = "set_focus_delta";

        public static string SetFocusValueDelta = "set_focus_value_delta";

        public static string SetAutoFocus = "set_auto_focus";
        public static string ToggleAutoFocus = "toggle_auto_focus";

        /// <summary>
        /// Sets the post-conversion iris value of the ptz camera.
        /// </summary>
        public static string SetIrisValue = "set_iris_value";

        public static string SetIrisValueDelta = "set_iris_value_delta";
        public static string SetAutoIris = "set_auto_iris";
        public static string SetWhiteBalance = "set_white_balance";
        #endregion
        
        #region Control.Presets
        
        /// <summary>
        /// Has a ptz camera move to a preset issued to a ptz camera. A preset has move infomation such as pan, tilt, 
        /// zoom, focus values.
        /// </summary>
        public static string SelectPreset = "select_preset";
        
        #endregion

        #region Control.Speeds
        
        public static string SetSpeedValue = "set_speed_value";
        public static string SetSpeedDeltaValue = "set_speed_delta_value";

        public static string SetPanSpeed = "set_pan_speed";
        public static string SetTiltSpeed = "set_tilt_speed";
        public static string SetZoomSpeed = "set_zoom_speed";
        /// <summary>
        /// The name differs from the value; macros match on the string value "set_ptz_value".
        /// </summary>
        public static string SetPanTiltZoomFocusSpeed = "set_ptz_value";

        public static string SetResetSpeeds = "reset_speeds";
        #endregion


        //Presets
        public static string SavePreset = "save_preset";
        public static string SetPresetSpeed = "set_preset_speed";

        /// <summary>
        /// This command is used both as a shortcut state name and as a shortcut that toggles or
        /// sets follow preview.
        /// </summary>
        public static string FollowPreview = "ptz_follow_preview";

        // calling
        public static string CycleThroughPresetByIndex = "preset_focus_select";
        public static string CallCallingPreset = "preset_select";
    }
}
