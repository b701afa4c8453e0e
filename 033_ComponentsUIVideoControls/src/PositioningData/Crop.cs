/*
 * Stores the four crop edges as WPF dependency properties, each defaulting to 0, and raises a
 * per-edge handler whenever one of them changes value. One static callback serves all four
 * properties and routes each change to the matching handler field. GetSerialization writes the
 * edges as a comma-separated string, and LoadSerialization reads one back, assigning the edges one
 * by one so that each assignment raises its own handler.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Components.UI.VideoControls.PositioningData
{
    public class Crop : DependencyObject
    {
        /// <summary>
        /// These are plain delegate fields, not events, so any holder can assign or invoke them.
        /// OnValueChanged invokes them with EventArgs.Empty and skips any that are null.
        /// </summary>
        public EventHandler LeftChanged;
        public EventHandler TopChanged;
        public EventHandler RightChanged;
        public EventHandler BottomChanged;

        /// <summary>
        /// All four edge properties register OnValueChanged. WPF calls it only when the effective
        /// value actually changes, so setting an edge to its current value raises nothing.
        /// </summary>
        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register(
            "Left", typeof(double), typeof(Crop),
            new UIPropertyMetadata(0.0,
                new PropertyChangedCallback(OnValueChanged)));

        public double Left
        {
            get
            {

                return (double)this.GetValue(LeftProperty);
            }

            set
            {
                this.SetValue(LeftProperty, value);
            }
        }

        public static readonly DependencyProperty TopProperty = DependencyProperty.Register(
            "Top", typeof(double), typeof(Crop),
            new UIPropertyMetadata(0.0,
                new PropertyChangedCallback(OnValueChanged)));

        public double Top
        {
            get
            {

                return (double)this.GetValue(TopProperty);
            }

            set
            {
                this.SetValue(TopProperty, value);
            }
        }

        public static readonly DependencyProperty RightProperty = DependencyProperty.Register(
            "Right", typeof(double), typeof(Crop),
            new UIPropertyMetadata(0.0,
                new PropertyChangedCallback(OnValueChanged)));

        public double Right
        {
            get
            {

                return (double)this.GetValue(RightProperty);
            }

            set
            {
                this.SetValue(RightProperty, value);
            }
        }

        public static readonly DependencyProperty BottomProperty = DependencyProperty.Register(
            "Bottom", typeof(double), typeof(Crop),
            new UIPropertyMetadata(0.0,
               new PropertyChangedCallback(OnValueChanged)));

        public double Bottom
        {
            get
            {

                return (double)this.GetValue(BottomProperty);
            }

            set
            {
                this.SetValue(BottomProperty, value);
            }
        }

        /// <summary>
        /// Compares e.Property with each registered property and fires only that edge's handler.
        /// The early returns stop after the first match, since one change concerns one property.
        /// </summary>
        protected static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Crop schematic = o as Crop;
            if (schematic != null)
            {
                if (e.Property == LeftProperty && schematic != null && schematic.LeftChanged != null)
                {
                    schematic.LeftChanged(schematic, EventArgs.Empty);
                    return;
                }
                if (e.Property == TopProperty && schematic != null && schematic.TopChanged != null)
                {
                    schematic.TopChanged(schematic, EventArgs.Empty);
                    return;
                }
                if (e.Property == RightProperty && schematic != null && schematic.RightChanged != null)
                {
                    schematic.RightChanged(schematic, EventArgs.Empty);
                    return;
                }
                if (e.Property == BottomProperty && schematic != null && schematic.BottomChanged != null)
                {
                    schematic.BottomChanged(schematic, EventArgs.Empty);
                }
            }

        }
        /// <summary>
        /// ToString uses the invariant culture, so 1.5 stays "1.5" in every locale and adds no
        /// extra fields for LoadSerialization to misread.
        /// </summary>
        public string GetSerialization()
        {
            return this.Left.ToString(CultureInfo.InvariantCulture) + "," + this.Top.ToString(CultureInfo.InvariantCulture) + "," + this.Right.ToString(CultureInfo.InvariantCulture) + "," + this.Bottom.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Reverses GetSerialization, so "10,0,5.5,2" sets Left 10, Top 0, Right 5.5 and Bottom 2
        /// and returns true. Fewer than four fields, or any empty field, returns false before any
        /// edge is touched. Fields past the fourth are checked for emptiness but otherwise ignored.
        /// </summary>
        public bool LoadSerialization(string serialization)
        {
            // A null string throws here rather than returning false.
            string[] split = serialization.Split(',');
            if (split.Count() < 4)
                return false;

            foreach (string s in split)
            {
                // Catches trailing or doubled commas, so "1,2,3,4," is rejected because its fifth
                // field is empty.
                if (string.IsNullOrEmpty(s))
                    return false;
            }

            // Edges are set in Left, Top, Right, Bottom order, so subscribers see the changes in
            // that order and may observe a partly updated crop.
            this.Left = Framework.UI.FixedConvert.ToDouble(split[0]);
            this.Top = Framework.UI.FixedConvert.ToDouble(split[1]);
            this.Right = Framework.UI.FixedConvert.ToDouble(split[2]);
            this.Bottom = Framework.UI.FixedConvert.ToDouble(split[3]);
            return true;
        }




    }
}
