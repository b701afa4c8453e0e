using System;

namespace Components.UI.Controls
{
    public partial class RangeAnimator
    {
        /// <summary>The value a double-click puts back, once ChangeDefault has set one.</summary>
        public double DefaultValue { get; private set; }

        /// <summary>Sets the value the slider goes back to when the user double-clicks it.</summary>
        public void ChangeDefault(double value)
        {
            DefaultValue = value;
            RequestDefault -= PutDefaultBack;
            RequestDefault += PutDefaultBack;
        }

        private void PutDefaultBack(object sender, EventArgs e)
        {
            Value = DefaultValue;
        }
    }
}
