/*
 * Provides WPF dependency-object view models for DSK positioning and audio levels, plus
 * DSKController, which ties one positioning view model to session persistence and to the XML the
 * switcher controller sends. Changes flow through registered property callbacks. ViewModelBasic
 * raises DataChanged and then calls OnDataChanged. EnableDisableViewModelBase uses the singleton
 * converter's flag to tell binding-driven updates from view edits. DSKController re-raises both
 * its own EnableOverlay change and its view model's changes as VMChangeEvent, with itself as
 * sender. The audio view models only raise a plain DataChanged when a level changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

using Framework.UI;
using System.Windows;
using Framework.Data;
using Components.UI.Config;
using System.Xml.Linq;
using System.Windows.Input;

namespace Components.UI.RemoteCapture
{
    public class ViewModelBasic : DependencyObject
    {
        /// <summary>
        /// Invoked from the property-changed callback before OnDataChanged runs; only properties
        /// registered with OnViewModelBasicDataChanged raise it.
        /// </summary>
        public DependencyPropertyChangedEventHandler DataChanged;

        /// <summary>
        /// Serves as the PropertyChangedCallback for registered properties and assumes d is a
        /// ViewModelBasic, which holds here because every property using it is registered on
        /// DSKPositioningViewModel.
        /// </summary>
        protected static void OnViewModelBasicDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ViewModelBasic vmBasic = d as ViewModelBasic;
            if (vmBasic.DataChanged != null)
            {
                vmBasic.DataChanged.Invoke(vmBasic, e);
            }
            vmBasic.OnDataChanged(e.Property.Name);
        }

        /// <summary>
        /// Hook for subclasses; receives the registered property name, such as OffsetX.
        /// </summary>
        protected virtual void OnDataChanged(string propertyName) { }
    }

    // Converts values between the view model and data model, which we use
    // to track changes originating from the view model or the data model.
    public class ViewModelDataModelConverter : IValueConverter
    {
        #region Singleton
        ViewModelDataModelConverter() { }
        private static ViewModelDataModelConverter ms_instance = new ViewModelDataModelConverter();
        public static ViewModelDataModelConverter Instance
        {
            get { return ms_instance; }
        }
        #endregion
        /// <summary>
        /// One flag shared by every binding that uses the singleton, so it records only the
        /// direction of the most recent conversion.
        /// </summary>
        public bool DataModelChange { get; set; }

        /// <summary>
        /// Both directions return the value unchanged; the converter's only effect is setting the
        /// flag.
        /// </summary>
        public object Convert(object value, Type TargetType, object param, CultureInfo Culture)
        {
            // This is a change from the data model
            DataModelChange = true;
            return value;
        }

        public object ConvertBack(object value, Type TargetType, object param, CultureInfo Culture)
        {
            // This is a change from the view model
            DataModelChange = false;
            return value;
        }
    }

    public class EnableDisableViewModelBase : ViewModelBasic
    {
        /// <summary>
        /// In WPF the base implementation runs the registered change callback, so OnDataChanged
        /// reads the flag before the reset below. The next change then counts as a view edit unless
        /// a new Convert sets the flag again.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Reset the tracking converter
            ViewModelDataModelConverter.Instance.DataModelChange = false;
        }

        /// <summary>
        /// With the flag false, for example when the user drags OffsetX, EnableCheckBoxes runs;
        /// with it true, as when a binding pushes a model value, nothing is enabled.
        /// </summary>
        protected override void OnDataChanged(string propertyName)
        {
            // Check the source of the changes and enable check boxes accordingly
            if (!ViewModelDataModelConverter.Instance.DataModelChange)
                EnableCheckBoxes(propertyName);
        }

        /// <summary>
        /// Does nothing by default; subclasses decide what a view-side edit enables.
        /// </summary>
        protected virtual void EnableCheckBoxes(string propertyName) { }
    }

    /// <summary>
    /// Holds a transform made of two offsets, two scales and three rotations, plus a switch for
    /// using it, and acts as its own reset command through ResetPosCmd.
    /// </summary>
    public class DSKPositioningViewModel : EnableDisableViewModelBase, ICommand
    {
        #region Dependency Properties

        /// <summary>
        /// Every property here uses OnViewModelBasicDataChanged, so any change raises DataChanged.
        /// The defaults form the identity transform, with scale 1 and offsets and rotations 0,
        /// which match the values the XML builders send while positioning is off.
        /// </summary>
        public static readonly DependencyProperty EnablePositioningProperty =
           DependencyProperty.Register("EnablePositioning", typeof(bool), typeof(DSKPositioningViewModel),
           new UIPropertyMetadata(false, OnViewModelBasicDataChanged));

        public static readonly DependencyProperty OffsetXProperty =
           DependencyProperty.Register("OffsetX", typeof(double), typeof(DSKPositioningViewModel),
           new UIPropertyMetadata(0.0, OnViewModelBasicDataChanged));

        public static readonly DependencyProperty OffsetYProperty =
           DependencyProperty.Register("OffsetY", typeof(double), typeof(DSKPositioningViewModel),
           new UIPropertyMetadata(0.0, OnViewModelBasicDataChanged));

        public static readonly DependencyProperty ScaleXProperty =
           DependencyProperty.Register("ScaleX", typeof(double), typeof(DSKPositioningViewModel),
           new UIPropertyMetadata(1.0, OnViewModelBasicDataChanged));

        public static readonly DependencyProperty ScaleYProperty =
           DependencyProperty.Register("ScaleY", typeof(double), typeof(DSKPositioningViewModel),
           new UIPropertyMetadata(1.0, OnViewModelBasicDataChanged));

        public static readonly DependencyProperty RotateXProperty =
            DependencyProperty.Register("RotateX", typeof(double), typeof(DSKPositioningViewModel),
            new UIPropertyMetadata(0.0, OnViewModelBasicDataChanged));

        public static readonly DependencyProperty RotateYProperty =
            DependencyProperty.Register("RotateY", typeof(double), typeof(DSKPositioningViewModel),
            new UIPropertyMetadata(0.0, OnViewModelBasicDataChanged));

        public static readonly DependencyProperty RotateZProperty =
           DependencyProperty.Register("RotateZ", typeof(double), typeof(DSKPositioningViewModel),
           new UIPropertyMetadata(0.0, OnViewModelBasicDataChanged));

        #endregion

        #region Data Member Wrappers
        public bool EnablePositioning
        {
            get { return (bool)GetValue(EnablePositioningProperty); }
            set { SetValue(EnablePositioningProperty, value); }
        }
        public double OffsetX
        {
            get { return (double)GetValue(OffsetXProperty); }
            set { SetValue(OffsetXProperty, value); }
        }
        public double OffsetY
        {
            get { return (double)GetValue(OffsetYProperty); }
            set { SetValue(OffsetYProperty, value); }
        }
        public double ScaleX
        {
            get { return (double)GetValue(ScaleXProperty); }
            set { SetValue(ScaleXProperty, value); }
        }
        public double ScaleY
        {
            get { return (double)GetValue(ScaleYProperty); }
            set { SetValue(ScaleYProperty, value); }
        }
        public double RotateX
        {
            get { return (double)GetValue(RotateXProperty); }
            set { SetValue(RotateXProperty, value); }
        }
        public double RotateY
        {
            get { return (double)GetValue(RotateYProperty); }
            set { SetValue(RotateYProperty, value); }
        }
        public double RotateZ
        {
            get { return (double)GetValue(RotateZProperty); }
            set { SetValue(RotateZProperty, value); }
        }
        #endregion

        /// <summary>
        /// Any view-side edit of a transform value turns positioning on. Setting EnablePositioning
        /// here re-enters the callback with its own name, and this check stops that from looping.
        /// </summary>
        protected override void EnableCheckBoxes(string propertyName)
        {
            if (propertyName != "EnablePositioning")
            {
                EnablePositioning = true;
            }
        }

        #region ICommand Implementation

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Always true, so the reset is available at any time.
        /// </summary>
        public bool CanExecute(object parameter ) 
        {
            return true;
        }
       
        /// <summary>
        /// Resets every property to its registered default. EnablePositioning is cleared last
        /// because each earlier reset that actually changes a value can set it back to true through
        /// EnableCheckBoxes.
        /// </summary>
        public void Execute(object parameter)
        {
            ScaleX = ScaleY = 1;
            OffsetX = OffsetY = 0;
            RotateX = RotateY = RotateZ = 0;
            EnablePositioning = false;
        }

        /// <summary>
        /// Returns the view model itself, so a bound control runs Execute above.
        /// </summary>
        public ICommand ResetPosCmd
        {
            get { return this; }
        }

        #endregion
    }

    /// <summary>
    /// Owns one positioning view model and an overlay on/off flag for the source number given at
    /// construction. It persists both under a dsk element in the session and builds the position
    /// and overlay XML for the switcher.
    /// </summary>
    public class DSKController : DependencyObject
    {
        /// <summary>
        /// Raised with this controller as sender; DSKSwitcherController subscribes and matches the
        /// sender against its lists.
        /// </summary>
        public DependencyPropertyChangedEventHandler VMChangeEvent;

        #region Enable Overlay
        public static readonly DependencyProperty EnableOverlayProperty =
        DependencyProperty.Register("EnableOverlay", typeof(bool), typeof(DSKController),
        new UIPropertyMetadata(false, OnEnableOverlayChanged));

        public bool EnableOverlay
        {
            get { return (bool)GetValue(EnableOverlayProperty); }
            set { SetValue(EnableOverlayProperty, value); }
        }

        /// <summary>
        /// Forwards the change through VMChangeEvent; the switcher checks for EnableOverlayProperty
        /// and answers it with a tbar command.
        /// </summary>
        protected static void OnEnableOverlayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DSKController control = d as DSKController;
            if (control != null)
            {
                control.OnDependencyPropertyChanged(control, e);
            }
        }
        #endregion

        public DSKPositioningViewModel PositioningVM { get; private set; }
        /// <summary>
        /// Selects the session element, for example dsk3 for source 3, and is written as the
        /// overlay's source attribute.
        /// </summary>
        public int OverlaySource { get; private set; }

        /// <summary>
        /// If the session is not yet initialized, Load runs later from the Initialized event. By
        /// then DataChanged is hooked, so those loaded values are forwarded. In the immediate case
        /// DataChanged is hooked after Load, so positioning values loaded here are not forwarded.
        /// </summary>
        public DSKController(int overlaySource)
        {
            PositioningVM = new DSKPositioningViewModel();
            OverlaySource = overlaySource;

            // Load initial data from session xml, it may not be initialized right away. 
            SessionHandler session = SessionHandler.GetSessionHandler();
            if (session.IsInitialized())
                Load();
            else
                session.Initialized += OnSessionHandlerInitialized;

            // Save the data for exit
            session.SaveForExit += OnSaveForExit;
            // Subscribe to the changed events on the view models
            PositioningVM.DataChanged += new DependencyPropertyChangedEventHandler(OnDependencyPropertyChanged);
        }

        private void OnSessionHandlerInitialized(object sender, EventArgs e)
        {
            Load();
        }

        private void OnSaveForExit(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Reads the element Save writes. Each group of attributes (the scale pair, the offset
        /// pair, the three rotations) is applied only when every member is present, so a partial
        /// group keeps the current values. The nullable casts give null for a missing attribute and
        /// throw FormatException on text that does not parse.
        /// </summary>
        public void Load()
        {
            XElement dskElem = SessionHandler.GetSessionHandler().GetXmlElement(String.Format("dsk{0}", OverlaySource));
            XElement posElem = (dskElem != null) ? dskElem.Element("position") : null;
            if (posElem != null)
            {
                double? attrScaleX = (double?)posElem.Attribute("scale_x");
                double? attrScaleY = (double?)posElem.Attribute("scale_y");
                if (attrScaleX.HasValue && attrScaleY.HasValue)
                {
                    PositioningVM.ScaleX = attrScaleX.Value;
                    PositioningVM.ScaleY = attrScaleY.Value;
                }

                double? attrOffsetX = (double?)posElem.Attribute("offset_x");
                double? attrOffsetY = (double?)posElem.Attribute("offset_y");
                if (attrOffsetX.HasValue && attrOffsetY.HasValue)
                {
                    PositioningVM.OffsetX = attrOffsetX.Value;
                    PositioningVM.OffsetY = attrOffsetY.Value;
                }

                double? attrRotateX = (double?)posElem.Attribute("rotation_x");
                double? attrRotateY = (double?)posElem.Attribute("rotation_y");
                double? attrRotateZ = (double?)posElem.Attribute("rotation_z");
                if (attrRotateX.HasValue && attrRotateY.HasValue && attrRotateZ.HasValue)
                {
                    PositioningVM.RotateX = attrRotateX.Value;
                    PositioningVM.RotateY = attrRotateY.Value;
                    PositioningVM.RotateZ = attrRotateZ.Value;
                }

                bool? attrEnable = (bool?)posElem.Attribute("enabled");
                if (attrEnable.HasValue)
                {
                    PositioningVM.EnablePositioning = attrEnable.Value;
                }
            }
            
            // The on attribute is read even when there is no position child.
            if( dskElem != null)
            {
                bool? attOn = (bool?)dskElem.Attribute("on");
                if(attOn.HasValue)
                {
                    EnableOverlay = attOn.Value;
                }
            }
        }

        /// <summary>
        /// Writes the same shape Load reads, storing the raw values even while positioning is off.
        /// </summary>
        public void Save()
        {
            SessionHandler session = SessionHandler.GetSessionHandler();

            XElement dskElem = new XElement(String.Format("dsk{0}", OverlaySource), 
                                new XAttribute("on", EnableOverlay),
                                new XElement("position",
                                            new XAttribute("enabled", PositioningVM.EnablePositioning),
                                            new XAttribute("scale_x", PositioningVM.ScaleX),
                                            new XAttribute("scale_y", PositioningVM.ScaleY),
                                            new XAttribute("offset_x", PositioningVM.OffsetX),
                                            new XAttribute("offset_y", PositioningVM.OffsetY),
                                            new XAttribute("rotation_x", PositioningVM.RotateX),
                                            new XAttribute("rotation_y", PositioningVM.RotateY),
                                            new XAttribute("rotation_z", PositioningVM.RotateZ)));

            session.SetXmlElement(dskElem, true);
        }

        /// <summary>
        /// While EnablePositioning is false the identity values go out instead of the stored ones,
        /// which are kept for when positioning is turned back on; for example, ScaleX 0.5 with
        /// positioning off is sent as 1.
        /// </summary>
        public XElement GetBGPositionerXml()
        {
            XElement positionerXml = new XElement("position",
                                    new XAttribute("scale_x", PositioningVM.EnablePositioning ? PositioningVM.ScaleX : 1.0),
                                    new XAttribute("scale_y", PositioningVM.EnablePositioning ? PositioningVM.ScaleY : 1.0),
                                    new XAttribute("offset_x", PositioningVM.EnablePositioning ? PositioningVM.OffsetX : 0.0),
                                    new XAttribute("offset_y", PositioningVM.EnablePositioning ? PositioningVM.OffsetY : 0.0),
                                    new XAttribute("rotation_x", PositioningVM.EnablePositioning ? PositioningVM.RotateX : 0.0),
                                    new XAttribute("rotation_y", PositioningVM.EnablePositioning ? PositioningVM.RotateY : 0.0),
                                    new XAttribute("rotation_z", PositioningVM.EnablePositioning ? PositioningVM.RotateZ : 0.0));
            return positionerXml;
        }

        /// <summary>
        /// Appends an overlay element to the given element and returns that same element rather
        /// than a copy.
        /// </summary>
        public XElement GetOverlayXml(XElement xml, bool isRefresh)
        {
            XElement positionerXml = new XElement("position",
                                    new XAttribute("scale_x", PositioningVM.EnablePositioning ? PositioningVM.ScaleX : 1.0),
                                    new XAttribute("scale_y", PositioningVM.EnablePositioning ? PositioningVM.ScaleY : 1.0),
                                    new XAttribute("offset_x", PositioningVM.EnablePositioning ? PositioningVM.OffsetX : 0.0),
                                    new XAttribute("offset_y", PositioningVM.EnablePositioning ? PositioningVM.OffsetY : 0.0),
                                    new XAttribute("rotation_x", PositioningVM.EnablePositioning ? PositioningVM.RotateX : 0.0),
                                    new XAttribute("rotation_y", PositioningVM.EnablePositioning ? PositioningVM.RotateY : 0.0),
                                    new XAttribute("rotation_z", PositioningVM.EnablePositioning ? PositioningVM.RotateZ : 0.0));

            XElement tbarXml = new XElement("tbar");
            // Only a refresh sets the tbar position, 1.0 when the overlay is on and 0.0 when off;
            // otherwise the tbar element is sent with no attributes.
            if (isRefresh)
            {
                tbarXml.SetAttributeValue("position", (EnableOverlay) ? 1.0 : 0.0);
            }

            string sourceValue = OverlaySource.ToString();
            XElement overlayXml = new XElement("overlay",
                                    new XAttribute("z_order_position", 0),
                                    new XAttribute("show_on_preview", "true"));
            overlayXml.Add(new XAttribute("source", sourceValue));
            overlayXml.Add(tbarXml);
            overlayXml.Add(positionerXml);
            xml.Add(overlayXml);
            return xml;
        }

        /// <summary>
        /// Subscribed to PositioningVM.DataChanged and called from the EnableOverlay callback.
        /// Either way the event is re-raised with this controller as sender, which the switcher's
        /// reference lookup needs.
        /// </summary>
        protected void OnDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (VMChangeEvent != null)
            {
                VMChangeEvent(this, e);
            }
        }
    }

    /// <summary>
    /// Raises DataChanged with empty arguments whenever OverlayLevel changes; listeners must read
    /// the level themselves.
    /// </summary>
    public class OverlayAudioGainViewModel : DependencyObject
    {
        #region Overlay Audio Gain Data
        #region Level
        public static readonly DependencyProperty OverlayLevelProperty =
           DependencyProperty.Register("OverlayLevel", typeof(double), typeof(OverlayAudioGainViewModel),
           new UIPropertyMetadata(1.0, OnDataChanged));
        // Data Member Wrappers
        public double OverlayLevel
        {
            get { return (double)GetValue(OverlayLevelProperty); }
            set { SetValue(OverlayLevelProperty, value); }
        }
        #endregion
        #region Support
        public EventHandler DataChanged;

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OverlayAudioGainViewModel audioGainVM = d as OverlayAudioGainViewModel;
            if (audioGainVM.DataChanged != null)
            {
                audioGainVM.DataChanged(audioGainVM, EventArgs.Empty);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Raises DataChanged only for MasterLevel changes. MixerOutputs has no callback, so replacing
    /// or editing the list raises nothing.
    /// </summary>
    public class MixerOutputAudioViewModel : DependencyObject
    {
        #region Mixer Output Audio Data
        #region Level
        public static readonly DependencyProperty MasterLevelProperty =
           DependencyProperty.Register("MasterLevel", typeof(double), typeof(MixerOutputAudioViewModel),
           new UIPropertyMetadata(1.0, OnDataChanged));
        // Data Member Wrappers
        public double MasterLevel
        {
            get { return (double)GetValue(MasterLevelProperty); }
            set { SetValue(MasterLevelProperty, value); }
        }
        #endregion
        #region Participating Mixers
        public static readonly DependencyProperty MixerOutputsProperty =
           DependencyProperty.Register("MixerOutputs", typeof(List<int>), typeof(MixerOutputAudioViewModel),
            new UIPropertyMetadata(null));

        public List<int> MixerOutputs
        {
            get { return (List<int>)GetValue(MixerOutputsProperty); }
            set { SetValue(MixerOutputsProperty, value); }
        }
        #endregion
        #region Support
        public EventHandler DataChanged;

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MixerOutputAudioViewModel mixerVM = d as MixerOutputAudioViewModel;
            if (mixerVM.DataChanged != null)
            {
                mixerVM.DataChanged(mixerVM, EventArgs.Empty);
            }
        }
        #endregion
        #endregion
    }
}
