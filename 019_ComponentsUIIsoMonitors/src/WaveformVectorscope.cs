/*
 * Turns the waveform and vectorscope display settings into an XML element and sends it, wrapped in
 * a switcher_update element, to the command server named at construction. Two ScopeDataSet objects
 * hold colour, brightness and monochrome values as dependency properties and raise
 * ScopeDataChanged when one changes, and WaveformVectorscope listens and resends. SourceName and
 * OutputFollowing also resend on change and save themselves through the session handler. Every
 * change rebuilds WFM_Element, but nothing is sent until SendXmlReady is true, and setting it true
 * sends at once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Components.UI.Shortcuts;
using FrameWork.Communication3.CLR;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Styles;
using Framework.UI.Video.Switcher.DisplaySettings;
using Components.UI.Config;
using Framework.UI.Video;
using Framework.UI.Video.Switcher;
using Color = System.Windows.Media.Color;

namespace Components.UI.IsoMonitors
{
    public class WaveformVectorscope : INotifyPropertyChanged
    {
        private string _sourceName;
        private string _outputFollowing;
        private string _commandServerName;
        /// <summary>
        /// Save name and default brightness for each scope; the default is applied only when
        /// Brightness is still at its -1.0 sentinel after the base constructor runs.
        /// </summary>
        private ScopeDataSet _vectorscopeSettings = new ScopeDataSet("vectorscope_settings", 0.5);
        private ScopeDataSet _waveformSettings = new ScopeDataSet("waveform_settings", 0.25);
        /// <summary>
        /// Last built XML; stays null until UpdateWFM runs, which the parameterless constructor
        /// never does.
        /// </summary>
        private XElement _wfmElement;
        private bool _sendXmlReady;
        private DisplaySettings _DisplaySettings;
        public ScopeDataSet VectorscopeSettings
        {
            get
            {
                return _vectorscopeSettings;
            }
        }
        public ScopeDataSet WaveformSettings
        {
            get
            {
                return _waveformSettings;
            }
        }        
        
        /// <summary>
        /// Setting true sends the current element at once, and again on every later true
        /// assignment; setting false just holds back later sends.
        /// </summary>
        public bool SendXmlReady
        {
            get
            {
                return _sendXmlReady;
            }
            set
            {
                _sendXmlReady = value;
                if (_sendXmlReady)
                {
                    SendXmlMessage();
                }
            }
        }
        /// <summary>
        /// Stored as given; setting it raises no PropertyChanged and sends nothing.
        /// </summary>
        public DisplaySettings DisplaySettings
        {
            get { return _DisplaySettings; }
            set { _DisplaySettings = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }   
        }

        public XElement WFM_Element
        {
            get { return _wfmElement; }
        }
        /// <summary>
        /// Builds the XML by concatenation: the source is escaped so quotes or ampersands in it
        /// can't break parsing, color is the inverse of IsMonochrome in lower case, and each RGB
        /// byte is divided by 255. With the default orange (255, 165, 0), r is 1, g is about 0.647
        /// and b is 0.
        /// </summary>
        private void UpdateWFM()
        {

            string wfmXml;
            // configure settings into XML
            wfmXml = "<waveform_vectorscope source=\"" +
                        System.Security.SecurityElement.Escape(_sourceName) +
                        "\" ><waveform brightness=\"" +
                        FixedConvert.ToString(WaveformSettings.Brightness) +
                        "\" color=\"" +
                        (!WaveformSettings.IsMonochrome).ToString().ToLower() +
                        "\" r=\"" +
                        FixedConvert.ToString(Convert.ToInt32(WaveformSettings.Col.R) / 255.0) +
                        "\" g=\"" +
                        FixedConvert.ToString(Convert.ToInt32(WaveformSettings.Col.G) / 255.0) +
                        "\" b=\"" +
                        FixedConvert.ToString(Convert.ToInt32(WaveformSettings.Col.B) / 255.0) +

                        "\"/><vectorscope brightness=\"" +
                        FixedConvert.ToString(VectorscopeSettings.Brightness) +
                        "\" color=\"" +
                        (!VectorscopeSettings.IsMonochrome).ToString().ToLower() +
                        "\" r=\"" +
                        FixedConvert.ToString(Convert.ToInt32(VectorscopeSettings.Col.R) / 255.0) +
                        "\" g=\"" +
                        FixedConvert.ToString(Convert.ToInt32(VectorscopeSettings.Col.G) / 255.0) +
                        "\" b=\"" +
                        FixedConvert.ToString(Convert.ToInt32(VectorscopeSettings.Col.B) / 255.0) +
                        "\"/></waveform_vectorscope>";

            // Parsing and the WFM_Element notification happen on every rebuild, even when the XML
            // is unchanged.
            _wfmElement = XElement.Parse(wfmXml);
            NotifyPropertyChanged("WFM_Element");
        }

        public string SourceName
        {
            get { return _sourceName; }
            set
            {
                // Only a real change goes on; the send rebuilds the element first, so WFM_Element
                // is notified before SourceName, and the value is saved last so the constructor
                // can restore it.
                if (_sourceName != value)
                {
                    _sourceName = value;
                    SendXmlMessage();
                    NotifyPropertyChanged("SourceName");

                    SessionHandler.GetSessionHandler().SetAttribute("SourceName", _sourceName, typeof(WaveformVectorscope).Name, false);
                }
            }
        }

        public string OutputFollowing
        {
            get
            {
                return _outputFollowing;
            }
            set
            {
                // Same order as SourceName; the followed output is not part of the XML, so the
                // send carries the current source and scope settings.
                if (_outputFollowing != value)
                {
                    _outputFollowing = value;
                    SendXmlMessage();
                    NotifyPropertyChanged("OutputFollowing");
                    SessionHandler.GetSessionHandler().SetAttribute("OutputFollowing", _outputFollowing, typeof(WaveformVectorscope).Name, false);
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default: no command server, no element and no listening to the
        /// settings.
        /// </summary>
        public WaveformVectorscope()
        {

        }

        public WaveformVectorscope(string command_server_name)
        {
            // In the designer or with no running application the object stays unset and
            // unsubscribed.
            if (Application.Current == null || DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                return;
            }
            else
            {
                _commandServerName = command_server_name;
                // Assigned to the field so the default is neither sent nor saved; a saved source
                // then goes through the setter, which only rebuilds here because SendXmlReady is
                // still false.
                _sourceName = "preview";
                var savedSource = SessionHandler.GetSessionHandler().GetAttribute("SourceName", typeof(WaveformVectorscope).Name);
                if (!string.IsNullOrEmpty(savedSource))
                {
                    SourceName = savedSource;
                }

                UpdateWFM();

                // register settings properties with dependency-event handler
                WaveformSettings.ScopeDataChanged += OnSettingsChanged;
                // Subscribing only now means the default brightness set inside each ScopeDataSet
                // constructor did not trigger a send.
                VectorscopeSettings.ScopeDataChanged += OnSettingsChanged;
            }
        }
        
        private void OnSettingsChanged(object sender, EventArgs e)
        {
            SendXmlMessage();
        }
        
        /// <summary>
        /// Causes a message containing the current settings for this switcher device to be sent back to our parent.
        /// Typically, our parent will handle these messages by commanding it's corresponding switcher to effectuate
        /// the change.  These messages are things like: changing the brightness of the waveform display, or affecting
        /// the color of the vectorscope display.
        /// </summary>
        public void SendXmlMessage()
        {
            // The element is rebuilt before the readiness check so WFM_Element stays current while
            // sending is held back.
            UpdateWFM();
            if (!SendXmlReady)
            {
                return;
            }
            // send xml command
            using (Xml xmlTalker = new Xml("<switcher_update>" + _wfmElement.ToString() + "</switcher_update>"))
            {
                xmlTalker.Send(_commandServerName);
            }
        }
    }
    /// <summary>
    /// Holds one scope's colour, brightness and monochrome flag as dependency properties on a
    /// DpRecorder that receives the save name; all three share one change callback that raises
    /// ScopeDataChanged.
    /// </summary>
    public class ScopeDataSet : DpRecorder
    {
        public event EventHandler ScopeDataChanged;
        
        public static readonly DependencyProperty ColProperty = DependencyProperty.Register("Col", typeof(Color), typeof(ScopeDataSet),
            new UIPropertyMetadata(Brushes.Orange.Color, OnPropertyChanged));
        /// <summary>
        /// -1.0 marks brightness as not yet set; the constructor replaces it with the caller's
        /// default.
        /// </summary>
        public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register("Brightness", typeof(double), typeof(ScopeDataSet),
            new UIPropertyMetadata(-1.0, OnPropertyChanged));
        public static readonly DependencyProperty IsMonochromeProperty = DependencyProperty.Register("IsMonochrome", typeof(bool), typeof(ScopeDataSet),
            new UIPropertyMetadata(false, OnPropertyChanged));
        
        public ScopeDataSet(string saveName, double defaultBrightness)
            : base(saveName)
        {
            // For example, the waveform set passes 0.25: if Brightness is still -1.0 here it
            // becomes 0.25, which fires the change callback before anyone can have subscribed.
            if (Brightness < 0.0)
            {
                Brightness = defaultBrightness;
            }
        }

        /// <summary>
        /// No default brightness is applied, so Brightness stays -1.0 unless the base sets one.
        /// </summary>
        public ScopeDataSet()
        {   
        }
        
        public Color Col
        {
            get { return (Color)GetValue(ColProperty); }
            set { SetValue(ColProperty, value); }
        }

        public double Brightness
        {
            get { return (double)GetValue(BrightnessProperty); }
            set { SetValue(BrightnessProperty, value); }
        }

        public bool IsMonochrome
        {
            get { return (bool)GetValue(IsMonochromeProperty); }
            set { SetValue(IsMonochromeProperty, value); }
        }
        
        // when a property changes, this method gets called
        private static void OnPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this only when a property's effective value changes, so assigning an equal
            // value raises no event.
            var settings = o as ScopeDataSet;
            if (settings.ScopeDataChanged != null)
            {
                settings.ScopeDataChanged(settings, EventArgs.Empty);
            }
        }
    }
}
