/*
 * Plays the LoadingCircle storyboard from the control's resources while the control is Visible and
 * stops it once it becomes Hidden or Collapsed. It watches Visibility through a
 * DependencyPropertyDescriptor value-changed handler.
 */
using FrameWork.Versions.CLR;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Components.UI.VideoControls
{
    public partial class LoadingCircle_Control : UserControl
    {

        private bool m_IsAnimationPlaying;


        public LoadingCircle_Control()
        {
            InitializeComponent();

            var dp = DependencyPropertyDescriptor.FromProperty(UserControl.VisibilityProperty, typeof(LoadingCircle_Control));
            dp.AddValueChanged(this, DP_VisibilityChanged);
            // Removing the handler before adding it keeps exactly one attached after the control
            // is unloaded and loaded again; Unloaded detaches it.
            Loaded += (s, e) =>
            {
                dp.RemoveValueChanged(this, DP_VisibilityChanged);
                dp.AddValueChanged(this, DP_VisibilityChanged);
            };
            Unloaded += (s, e) => dp.RemoveValueChanged(this, DP_VisibilityChanged);

        }

        void DP_VisibilityChanged(object sender, EventArgs e)
        {
            var circleAnimation = (Storyboard)this.FindResource("LoadingCircle");
            if (Visibility == Visibility.Visible)
            {
                circleAnimation.Begin();
                m_IsAnimationPlaying = true;
            }
            else
            {
                // Stop is called only after this handler has begun the storyboard.
                if (m_IsAnimationPlaying)
                {
                    circleAnimation.Stop();
                    m_IsAnimationPlaying = false;
                }
            }
        }

    }
}
