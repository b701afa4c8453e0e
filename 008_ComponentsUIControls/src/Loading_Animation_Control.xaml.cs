using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Components.UI.Controls
{
    /// <summary>
    /// Interaction logic for Loading_Animation_Control.xaml
    /// </summary>
    public partial class Loading_Animation_Control : UserControl
    {
        bool m_IsAnimationPlaying = false;
        Visibility? m_UnloadedVisibility;
        public Loading_Animation_Control()
        {
            this.InitializeComponent();

            //attach to control visibility changed event
            System.ComponentModel.DependencyPropertyDescriptor depCtrlVisbility = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(UIElement.VisibilityProperty, typeof(Loading_Animation_Control));
            // Visibility has no changed event, so a property descriptor reports each change.
            depCtrlVisbility.AddValueChanged(this, DP_VisibilityChanged);
            Loaded += (s, e) =>
            {
                depCtrlVisbility.RemoveValueChanged(this, DP_VisibilityChanged);
                depCtrlVisbility.AddValueChanged(this, DP_VisibilityChanged);
                // A visibility change made while unloaded was not observed, so it is applied now.
                if (m_UnloadedVisibility.HasValue && m_UnloadedVisibility != Visibility)
                    DP_VisibilityChanged(this, EventArgs.Empty);
            };
            Unloaded += (s, e) => { depCtrlVisbility.RemoveValueChanged(this, DP_VisibilityChanged); m_UnloadedVisibility = Visibility; };

        }

        /// <summary>
        /// Called when the control visibility changes.
        /// Starts the animation when the control becomes visible and stops it
        /// when the control is hidden or collapsed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void DP_VisibilityChanged(object sender, EventArgs e)
        {
            // FindResource throws if the Loading_Circles key cannot be found.
            Storyboard sb = (Storyboard)this.FindResource("Loading_Circles");
            if (Visibility == Visibility.Visible)
            {
                // Begin restarts the storyboard from its beginning on every change to Visible.
                sb.Begin();
                m_IsAnimationPlaying = true;
            }
            else
            {
                // The flag keeps Stop from running when the animation was never started or is
                // already stopped, as when going from Hidden to Collapsed.
                if (m_IsAnimationPlaying)
                {
                    sb.Stop();
                    m_IsAnimationPlaying = false;
                }
            }
        }
    }
}
