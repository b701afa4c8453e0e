/*
 * A preview control derived from PreviewWindow that picks the element used as its preview area and
 * declares a Title dependency property. The PreviewArea override returns that element. When the
 * brightness popup opens, its DataContext is pointed at whichever scope is current, waveform or
 * vectorscope.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.Styles;
using Components.UI.RemoteCapture.Workspaces;
using Components.UI.Config;
using Framework.UI.Graphics;
using Framework.UI;
using FrameWork.Win32Utilities;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// Interaction logic for WaveformVectorscopeControl.xaml
    /// </summary>
    public partial class WaveformVectorscopeControl : PreviewWindow
    {
        public static readonly DependencyProperty TitleProperty;
        private FrameworkElement m_PreviewArea;

        public WaveformVectorscopeControl()
        {
            InitializeComponent();
            // When the markup has no element named PreviewGrid, the control itself is used, so
            // PreviewArea never returns null.
            m_PreviewArea = this.FindName("PreviewGrid") as FrameworkElement;
            if (m_PreviewArea == null)
                m_PreviewArea = this;

            SetSubControlEvents();
            
        }
        /// <summary>
        /// The static constructor registers TitleProperty once for the type, before any instance
        /// uses it.
        /// </summary>
        static WaveformVectorscopeControl()
        {
            PropertyMetadata md = new UIPropertyMetadata(string.Empty);
            TitleProperty = DependencyProperty.Register("Title", typeof(string),
               typeof(PreviewWindow), md);
        }
        #region Title
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        #endregion
        public override FrameworkElement PreviewArea
        {
            get { return m_PreviewArea; }
        }

        private void OnBrightnessPopupOpened(object sender, EventArgs e)
        {
            Popup popup = sender as Popup;
            if (popup == null)
                return;

            // With no current scope window, the popup keeps its existing DataContext.
            if (CurrentScopesWindow == null)
                return;

            // Any value other than Waveform or Vectorscope also leaves the DataContext from the
            // previous opening in place.
            if (CurrentScopesWindow == Scopes.Waveform)
            {
                popup.DataContext = Scopes.Waveform;
            }
            else if (CurrentScopesWindow == Scopes.Vectorscope)
            {
                popup.DataContext = Scopes.Vectorscope;
            }
        }
    }
}
