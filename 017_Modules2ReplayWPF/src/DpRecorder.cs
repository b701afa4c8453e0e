/*
 * Extends DpSerializer so that each change to a recorded dependency property is also sent to the
 * macro system as a shortcut carrying the property name and its value as text. Incoming shortcuts
 * of the same name are applied back through SetProperty. Flags stop recording while values come
 * from the session, from replayed macros, from shortcut syncing or through the Converter.
 * Properties marked with DpNotRecordedAttribute are never sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;

using Framework.Data;
using Framework.UI;

using Components.UI.Config;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
    public class DpRecorder : DpSerializer
    {
        /// <summary>
        /// Marks when a value passes through Convert; while DataModelChange is true the next
        /// property change is not recorded, and both ConvertBack and OnPropertyChanged clear the
        /// flag. Values pass through unchanged in both directions.
        /// </summary>
        public class ViewModelDataModelConverter : IValueConverter
        {
            public bool DataModelChange { get; set; }

            public ViewModelDataModelConverter()
            {

            }
            #region IValueConverter Members

            public object Convert(object value, System.Type TargetType, object param, System.Globalization.CultureInfo Culture)
            {
                this.DataModelChange = true;
                return value;
            }

            public object ConvertBack(object value, System.Type TargetType, object param, System.Globalization.CultureInfo Culture)
            {
                this.DataModelChange = false;
                return value;
            }

            #endregion
        }
        
        private List<DependencyProperty> m_doNotRecord;
        private ViewModelDataModelConverter m_converter = new ViewModelDataModelConverter();
        /// <summary>
        /// The base constructor calls the virtual Initialize before this body runs, so
        /// m_doNotRecord is still null then. OnPropertyChanged does not reach it during that call,
        /// because SuppressShortcuts is true inside Initialize and the &amp;&amp; chain stops
        /// before Contains.
        /// </summary>
        public DpRecorder(string saveName) : base(saveName)
        {
            m_doNotRecord = this.GetDependencyPropertiesRequiring(typeof(DpNotRecordedAttribute));
        }
        public DpRecorder()
        {
            m_doNotRecord = this.GetDependencyPropertiesRequiring(typeof(DpNotRecordedAttribute));
        }
        public bool SuppressShortcuts { get; set; }
        public bool SuppressMacrosSpoofing { get; set; }
        /// <summary>
        /// SuppressShortcuts is true only across base.Initialize, so values loaded from the session
        /// are not sent as macros. The replay handler is attached under saveName as passed, and not
        /// in design mode.
        /// </summary>
        public override bool Initialize(string saveName)
        {
            SuppressShortcuts = true;
            bool ret = base.Initialize(saveName);
            SuppressShortcuts = false;
            SuppressMacrosSpoofing = false;
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return ret;
            }
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut
                            (saveName, new EventHandler<ShortcutEventArgs>(HandleDpData));

            return ret;

        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Do not record Data Model property sets triggered by syncing with the View
            if ( !String.IsNullOrEmpty(this.m_serializationName) && 
                 !SuppressShortcuts && !SuppressMacrosSpoofing && 
                 ShortcutHandlerPair.SyncCount == 0 &&
                 Converter.DataModelChange == false && !this.m_doNotRecord.Contains(e.Property) )
            {
                ShortcutEventArgs args = new ShortcutEventArgs();
                args.ShortcutName = this.m_serializationName;
                args.SetValue("property_name", e.Property.Name);
                // The value becomes text with FixedConvert.Cult; a null value is sent as null.
                args.SetValue("property_value", e.NewValue == null ? null : Convert.ToString(e.NewValue, FixedConvert.Cult));
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(this.m_serializationName, args);
            }
            
            base.OnPropertyChanged(e);

            // Cleared after each change, so one Convert call suppresses at most the change that
            // follows it.
            Converter.DataModelChange = false;
        }

        /// <summary>
        /// Sets every dependency property whose Name matches exactly. Color values go through
        /// ColorConverter and others through FixedConvert.ChangeType; a conversion or set failure
        /// only posts a notification message.
        /// </summary>
        public void SetProperty(string propertyName, string propertyValue)
        {
            foreach (DependencyProperty dp in this.GetDependencyProperties())
            {
                if (dp.Name == propertyName)
                {
                    try
                    {
                        if (dp.PropertyType == typeof(Color))
                            base.SetValue(dp, ColorConverter.ConvertFromString(propertyValue));
                        else
                            base.SetValue(dp, FixedConvert.ChangeType(propertyValue, dp.PropertyType));
                    }
                    catch
                    {
                        NotificationSystem.Instance.AddMessage("Property Value for  " + dp.Name +
                             " property is wrong type, should be " + dp.PropertyType.ToString());
                    }
                }
            }

        }
        private void HandleDpData(object sender, ShortcutEventArgs e)
        {
            // Raised around the replay so the resulting OnPropertyChanged does not send the value
            // back out as a new macro.
            SuppressMacrosSpoofing = true;
            this.SetProperty(e.GetValue("property_name") as string, e.GetValue("property_value") as string);
            SuppressMacrosSpoofing = false;
        }

        public ViewModelDataModelConverter Converter
        {
            get { return m_converter; }
        }
        
    }
}
