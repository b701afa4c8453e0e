/*
 * Holds rotation angles about X, Y and Z as WPF dependency properties defaulting to 0, raising
 * XChanged, YChanged or ZChanged when the matching value changes. A shared static callback routes
 * each change to its handler. GetSerialization and LoadSerialization move the three values to and
 * from an "X,Y,Z" string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Components.UI.VideoControls.PositioningData
{
    public class Rotation : DependencyObject
    {
        /// <summary>
        /// These are assignable delegate fields invoked with EventArgs.Empty, and unassigned ones
        /// are skipped.
        /// </summary>
        public EventHandler XChanged;
        public EventHandler YChanged;
        public EventHandler ZChanged;

        /// <summary>
        /// Each axis registers OnValueChanged. WPF invokes it only when the stored value differs
        /// from the old one, so reassigning the same angle raises nothing.
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.Register(
            "X", typeof(double), typeof(Rotation),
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
            "Y", typeof(double), typeof(Rotation),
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

        public static readonly DependencyProperty ZProperty = DependencyProperty.Register(
            "Z", typeof(double), typeof(Rotation),
            new UIPropertyMetadata(0.0,
                new PropertyChangedCallback(OnValueChanged)));

        public double Z
        {
            get
            {

                return (double)this.GetValue(ZProperty);
            }

            set
            {
                this.SetValue(ZProperty, value);
            }
        }


        /// <summary>
        /// Routes the change by comparing e.Property with the three registered properties. Only the
        /// matching handler runs, and the returns end the checks once one has fired.
        /// </summary>
        protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Rotation schematic = o as Rotation;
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
                if (e.Property == ZProperty && schematic != null && schematic.ZChanged != null)
                {
                    schematic.ZChanged(schematic, EventArgs.Empty);

                }


            }

        }
        /// <summary>
        /// Written as "X,Y,Z" with invariant-culture number formatting.
        /// </summary>
        public string GetSerialization()
        {
            return this.X.ToString(CultureInfo.InvariantCulture) + "," + this.Y.ToString(CultureInfo.InvariantCulture) + "," + this.Z.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Needs at least three fields, none of them empty, or it returns false before changing
        /// anything. For example, "0,90,45" sets X 0, Y 90 and Z 45; "0,90" returns false; and
        /// "0,90,45," also returns false because its fourth field is empty.
        /// </summary>
        public bool LoadSerialization(string serialization)
        {
            // Null input throws at Split instead of returning false.
            string[] split = serialization.Split(',');
            if (split.Count() < 3)
                return false;

            foreach (string s in split)
            {
                if (string.IsNullOrEmpty(s))
                    return false;
            }

            // Axes are set X, Y, Z in turn, and each raises its own handler before the next is
            // assigned.
            this.X = Framework.UI.FixedConvert.ToDouble(split[0]);
            this.Y = Framework.UI.FixedConvert.ToDouble(split[1]);
            this.Z = Framework.UI.FixedConvert.ToDouble(split[2]);
            return true;
        }



    }


}
