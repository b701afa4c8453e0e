/*
 * Holds X and Y scale factors, both defaulting to 1, and a Lock flag defaulting to true, as WPF
 * dependency properties with a handler field for each. GetSerialization writes "X,Y,Lock".
 * LoadSerialization accepts that form or the shorter "X,Y", and leaves Lock unchanged when the
 * third field is absent.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Components.UI.VideoControls.PositioningData
{
    public class Scale : DependencyObject
    {
        public EventHandler XChanged;
        public EventHandler YChanged;
        public EventHandler LockChanged;

        /// <summary>
        /// Defaults to 1.0, unlike the 0.0 defaults of the other positioning types; Y matches.
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.Register(
            "X", typeof(double), typeof(Scale),
            new UIPropertyMetadata(1.0,
                new PropertyChangedCallback(OnValueChanged)));

        public double X
        {
            get
            {

                return (double)this.GetValue(XProperty);
            }

            set
            {
                this.SetValue(XProperty, value);
            }
        }

        public static readonly DependencyProperty YProperty = DependencyProperty.Register(
            "Y", typeof(double), typeof(Scale),
            new UIPropertyMetadata(1.0,
                new PropertyChangedCallback(OnValueChanged)));

        public double Y
        {
            get
            {

                return (double)this.GetValue(YProperty);
            }

            set
            {
                this.SetValue(YProperty, value);
            }
        }

        public static readonly DependencyProperty LockProperty = DependencyProperty.Register(
            "Lock", typeof(bool), typeof(Scale),
            new UIPropertyMetadata(true,
                new PropertyChangedCallback(OnValueChanged)));

        public bool Lock
        {
            get
            {

                return (bool)this.GetValue(LockProperty);
            }

            set
            {
                this.SetValue(LockProperty, value);
            }
        }

        /// <summary>
        /// Invokes only the handler for the property that changed, LockChanged included. WPF calls
        /// this only on a real value change.
        /// </summary>
        protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Scale schematic = o as Scale;
            if (schematic != null)
            {
                if (e.Property == XProperty && schematic != null && schematic.XChanged != null)
                {
                    schematic.XChanged(schematic, EventArgs.Empty);
                    return;
                }
                if (e.Property == YProperty && schematic != null && schematic.YChanged != null)
                {
                    schematic.YChanged(schematic, EventArgs.Empty);
                    return;
                }
                if (e.Property == LockProperty && schematic != null && schematic.LockChanged != null)
                {
                    schematic.LockChanged(schematic, EventArgs.Empty);

                }


            }

        }
        public string GetSerialization()
        {
            // bool.ToString gives "True" or "False", and bool.TryParse ignores case, so the flag
            // round-trips. For example, X 2, Y 1.5 and Lock true give "2,1.5,True".
            return this.X.ToString(CultureInfo.InvariantCulture) + "," + this.Y.ToString(CultureInfo.InvariantCulture) + "," + this.Lock.ToString();
        }
        public bool LoadSerialization(string serialization)
        {
            string[] split = serialization.Split(',');
            // Two fields are enough. Fewer, or any empty field, returns false with nothing
            // changed, and a null string throws at Split.
            if (split.Count() < 2)
                return false;

            foreach (string s in split)
            {
                if (string.IsNullOrEmpty(s))
                    return false;
            }

            // The third field is optional. When it is present but cannot be parsed, TryParse
            // writes false to lockscaleString, so "2,1.5,yes" turns Lock off rather than keeping
            // the true default.
            if (split.Count() >= 3)
            {
                bool lockscaleString = true;
                bool.TryParse(split[2], out lockscaleString);
                // Lock is assigned before X and Y, so LockChanged fires ahead of XChanged and
                // YChanged.
                this.Lock = lockscaleString;
            }

            this.X = Framework.UI.FixedConvert.ToDouble(split[0]);
            this.Y = Framework.UI.FixedConvert.ToDouble(split[1]);
            return true;
        }





    }
}
