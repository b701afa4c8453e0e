/*
 * Links a dependency-property serializer to the shortcut system in both directions. Initialize
 * registers a dynamic shortcut under the save name and handles it with HandleDpData, which assigns
 * the named property from the incoming text. Local changes go the other way: OnPropertyChanged
 * sends the property name and its text value to the macro system under the same name.
 * SuppressShortcuts is set during base initialization and SuppressMacrosSpoofing while a received
 * value is applied, so a received value is not sent back.
 */
using Components.UI.Config;
using Framework.UI;
using System.Windows;
using System.Windows.Media;

namespace Components.UI.Shortcuts
{
    /// <summary>
    /// Saves and restores session data from dependency properties and exposes them as shortcuts
    /// </summary>
    public class DpRecorder : DpSerializer
    {
        public DpRecorder(string saveName) : base(saveName) { }
        public DpRecorder() : base() { }

        ///<summary>Suppresses sending property changes to the Shortcut system.</summary>
        public bool SuppressShortcuts { set; get; }

        ///<summary>Suppresses execution of Macros for the local DpRecorder</summary>
        public bool SuppressMacrosSpoofing { set; get; }

        public override bool Initialize(string saveName)
        {
            // Property changes raised during base.Initialize are not reported to the shortcut
            // system.
            SuppressShortcuts = true;
            var result = base.Initialize(saveName);
            SuppressShortcuts = false;
            SuppressMacrosSpoofing = false;

            // The shortcut is registered and handled even when base.Initialize returns false.
            Shortcuts.GetShortcuts().AddDynamicShortcut(saveName);
            Shortcuts.GetShortcuts().AttachToShortcut(saveName, HandleDpData);

            return result;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            //Sends shortcut info to Shortcut system

            if (string.IsNullOrEmpty(m_serializationName) == false && SuppressShortcuts == false)
            {
                var args = new ShortcutEventArgs();
                args.ShortcutName = m_serializationName;
                args.SetValue("property_name", e.Property.Name);
                // The value is sent as text formatted with FixedConvert.Cult; a null value stays
                // null.
                args.SetValue("property_value", e.NewValue == null ? null : System.Convert.ToString(e.NewValue, FixedConvert.Cult));

                if (SuppressMacrosSpoofing == false)
                {
                    Shortcuts.GetShortcuts().SendShortcutToMacro(m_serializationName, args);
                }
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Delegate for property changes. Does type checking and conversions.
        /// </summary>
        public void SetProperty(string propertyName, string propertyValue, bool asDelta)
        {
            // Matches properties by name, so an unknown or null name changes nothing.
            foreach (DependencyProperty dp in GetDependencyProperties())
            {
                if (dp.Name == propertyName)
                {
                    try
                    {
                        // Color text goes through ColorConverter. With asDelta, int, double and
                        // float values are added to the current value, so "5" on a current 10
                        // gives 15. Every other type is replaced.
                        if (dp.PropertyType == typeof(System.Windows.Media.Color))
                        {
                            SetValue(dp, System.Windows.Media.ColorConverter.ConvertFromString(propertyValue));
                        }
                        else if (asDelta && dp.PropertyType == typeof(System.Int32))
                            this.SetValue(dp, (int)FixedConvert.ChangeType(propertyValue, dp.PropertyType) + (int)base.GetValue(dp));
                        else if (asDelta && (dp.PropertyType == typeof(System.Double) || dp.PropertyType == typeof(System.Single)))
                            this.SetValue(dp, System.Convert.ChangeType(System.Convert.ToDouble(FixedConvert.ChangeType(propertyValue, dp.PropertyType)) + System.Convert.ToDouble(base.GetValue(dp)), dp.PropertyType));
                        else
                            this.SetValue(dp, FixedConvert.ChangeType(propertyValue, dp.PropertyType));
                    }
                    catch
                    {
                        // A failed conversion is reported through the notification system and not
                        // rethrown.
                        NotificationSystem.Instance.AddMessage("Property Value for  " + dp.Name + " property is wrong type, should be " + dp.PropertyType.ToString());
                    }
                }
            }
        }

        private void HandleDpData(object sender, ShortcutEventArgs e)
        {
            // Set while the value is applied, so the resulting OnPropertyChanged does not pass it
            // on to the macro system.
            SuppressMacrosSpoofing = true;

            // as_delta counts only as bool true or the text "true" in any case; a missing or other
            // value means replace.
            bool asDelta = (e.GetValue("as_delta") != null &&
                ((e.GetValue("as_delta") is bool && (bool)e.GetValue("as_delta")) ||
                (e.GetValue("as_delta") is string && ((string)e.GetValue("as_delta")).Equals("true", System.StringComparison.OrdinalIgnoreCase))));

            SetProperty(e.GetValue("property_name") as string, e.GetValue("property_value") as string, asDelta);

            SuppressMacrosSpoofing = false;
        }
    }
}
