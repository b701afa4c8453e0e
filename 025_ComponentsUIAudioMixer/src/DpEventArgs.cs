/*
 * Carries one DependencyProperty as event data, assigned by the constructor.
 */
using System;
using System.Windows;

namespace Components.UI.AudioMixer
{
    public class DpEventArgs : EventArgs
    {
        public DependencyProperty Property;

        public DpEventArgs(DependencyProperty dp)
        {
            Property = dp;
        }
    }
}
