/*
 * Converts colours between RGB and HSV and builds a hue ramp. ConvertRgbToHsv yields hue in
 * degrees with saturation and value in 0..1, the same ranges ConvertHsvToRgb takes back.
 * GenerateHsvSpectrum walks the hue circle through ConvertHsvToRgb at full saturation and value.
 */
namespace Components.UI.WindowedControls {
    using System;
    using System.Windows.Media;
    using System.Collections.Generic;
    using System.Windows;

    internal static class ColorUtilities {
        /// <summary>
        /// Parameters are declared in the order r, b, g, so blue is the second argument. Channels
        /// are treated as 0..255: V is divided by 255 at the end, while S is the ratio delta over
        /// the maximum.
        /// </summary>
        public static HsvColor ConvertRgbToHsv(int r, int b, int g) {
            double delta, min;
            double h = 0, s, v;
            min = Math.Min(Math.Min(r, g), b);
            v = Math.Max(Math.Max(r, g), b);
            delta = v - min;

            if (v == 0.0)
                s = 0;
            else
                s = delta / v;

            if (s == 0)
                h = 0.0;

            else {
                // The channel holding the maximum picks the hue sector; e.g. r=255, g=128, b=0
                // gives delta 255 and h=(128-0)/255≈0.502, which becomes about 30.1 degrees after
                // multiplying by 60.
                if (r == v)
                    h = (g - b) / delta;
                else if (g == v)
                    h = 2 + (b - r) / delta;
                else if (b == v)
                    h = 4 + (r - g) / delta;

                h *= 60;
                // A red maximum with b greater than g gives a negative angle, which is wrapped
                // into 0..360.
                if (h < 0.0)
                    h += 360;
            }

            return new HsvColor { H = h, S = s, V = v / 255 };
        }

        public static Color ConvertHsvToRgb(double h, double s, double v) {
            double r = 0, g = 0, b = 0;

            if (s == 0) {
                r = v;
                g = v;
                b = v;
            }
            else {
                // An h of 360 becomes 0 so it falls in sector 0; any other h is divided by 60 to
                // give sector i (0..5) and fraction f. E.g. h=90, s=1, v=1 gives i=1, f=0.5, p=0,
                // q=0.5, t=0.5, so r=0.5, g=1, b=0, returned as (127,255,0) because the byte cast
                // truncates 127.5.
                if (h == 360)
                    h = 0;
                else
                    h /= 60;

                int i = (int)Math.Truncate(h);
                double f = h - i;

                double p = v * (1 - s);
                double q = v * (1 - (s * f));
                double t = v * (1 - (s * (1 - f)));

                switch (i) {
                    case 0: {
                            r = v;
                            g = t;
                            b = p;
                            break;
                        }
                    case 1: {
                            r = q;
                            g = v;
                            b = p;
                            break;
                        }
                    case 2: {
                            r = p;
                            g = v;
                            b = t;
                            break;
                        }
                    case 3: {
                            r = p;
                            g = q;
                            b = v;
                            break;
                        }
                    case 4: {
                            r = t;
                            g = p;
                            b = v;
                            break;
                        }
                    default: {
                            r = v;
                            g = p;
                            b = q;
                            break;
                        }
                }
            }

            return Color.FromArgb(255, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        /// <summary>
        /// Returns 30 colours: hues 0 through 336 (29 entries), then red again, so the first and
        /// last entries are equal.
        /// </summary>
        public static List<Color> GenerateHsvSpectrum() {
            List<Color> colors = new List<Color>(8);

            // Generate a rainbow in 12 degree steps
            for (int i = 0; i < 29; i++) {
                colors.Add(ColorUtilities.ConvertHsvToRgb(i * 12, 1.0, 1.0));
            }

            // Need to tack red on at the end to make the 
            // sample code complete the loop
            colors.Add(ColorUtilities.ConvertHsvToRgb(0, 1.0, 1.0));

            return colors;
        }
    }

    internal struct HsvColor {
        public HsvColor(double h, double s, double v) {
            this.H = h;
            this.S = s;
            this.V = v;
        }

        public double H;
        public double S;
        public double V;
    }
}
