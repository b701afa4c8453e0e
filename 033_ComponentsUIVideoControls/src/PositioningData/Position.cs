/*
 * Keeps an X,Y position as two WPF dependency properties defaulting to 0, firing XChanged or
 * YChanged whenever the matching value changes. GetSerialization and LoadSerialization convert the
 * pair to and from a comma-separated string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Components.UI.VideoControls.PositioningData
{
    public class Position : DependencyObject
    {
        /// <summary>
        /// OnValueChanged invokes these delegate fields, and a null field means no notification is
        /// sent.
        /// </summary>
        public EventHandler XChanged;
        public EventHandler YChanged;

        /// <summary>
        /// Both properties share OnValueChanged, which WPF calls only when the value actually
        /// changes.
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.Register(
            "X", typeof(double), typeof(Position),
            new UIPropertyMetadata(0.0,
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
            "Y", typeof(double), typeof(Position),
            new UIPropertyMetadata(0.0,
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

        /// <summary>
        /// Matches the changed property and invokes only its handler, returning after X so that one
        /// change never fires both.
        /// </summary>
        protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Position schematic = o as Position;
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
                }
            }

        }

        /// <summary>
        /// Written as "X,Y" with invariant-culture number formatting.
        /// </summary>
        public string GetSerialization()
        {
            return this.X.ToString(CultureInfo.InvariantCulture) + "," + this.Y.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// For example, "3.5,-2" sets X to 3.5, then Y to -2, and returns true. Fewer than two
        /// fields, or any empty field, returns false with nothing changed. A null string throws at
        /// Split.
        /// </summary>
        public bool LoadSerialization(string serialization)
        {
            string[] split = serialization.Split(',');
            if (split.Count() < 2)
                return false;

            foreach (string s in split)
            {
                if (string.IsNullOrEmpty(s))
                    return false;
            }

            // X is assigned first, so XChanged fires before YChanged.
            this.X = Framework.UI.FixedConvert.ToDouble(split[0]);
            this.Y = Framework.UI.FixedConvert.ToDouble(split[1]);
            return true;
        }



    }
}
