/*
 * Caches state for one control surface: its name, bitmap id, stripe index, the selected stripe,
 * and two named stripes that each hold the last bitmap text. SetStripeBitmap overwrites a stripe's
 * text only when it differs, and reports whether anything changed. GetStripeBitmap reads the text
 * of whichever stripe matches SelectedStripe. Setting Connected to false, or calling Reset while
 * connected, empties both cached texts.
 */
using System.Collections.Generic;
using System.Text;
using Components.UI.Controls;


namespace Modules.UI
{
	public class GeminiSurface
	{
	    public readonly string SurfaceName;
	    public string BitmapId { get; set; }
	    public int StripeIndex { get; set; }
	    public string SelectedStripe { get; set; }
        /// <summary>
        /// First is the stripe name and Second is its last bitmap text. The text is kept in a
        /// StringBuilder so it can be cleared and refilled in place.
        /// </summary>
        Pair<string, StringBuilder> _stripeBitmap1st = null;
        Pair<string, StringBuilder> _stripeBitmap2nd = null;

        bool _connected = false;
	    public bool Connected
	    {
	        get { return _connected; }
	        // Only a change to false clears the texts. Setting true keeps whatever is cached.
	        set
	        {
	            _connected = value;
                // if set off then clear
                if (!_connected)
                {
                    _stripeBitmap1st.Second.Length = 0;
                    _stripeBitmap2nd.Second.Length = 0;
                }
	        }
	    }

        public GeminiSurface(string SurfName, string strip1st, string strip2nd)
        {
            SurfaceName = SurfName;
            _stripeBitmap1st = new Pair<string,StringBuilder>(strip1st, new StringBuilder());
            _stripeBitmap2nd = new Pair<string,StringBuilder>(strip2nd, new StringBuilder());
        }

        /// <summary>
        /// Returns an empty string when SelectedStripe matches neither stripe name.
        /// </summary>
        public string GetStripeBitmap()
        {
            string selected = SelectedStripe;
            if (_stripeBitmap1st.First.FastEquals(selected))
                return _stripeBitmap1st.Second.ToString();
            else if (_stripeBitmap2nd.First.FastEquals(selected))
                return _stripeBitmap2nd.Second.ToString();
            
            return string.Empty;
        }

        /// <summary>
        /// Returns false only when the named stripe already holds the same text. A name that
        /// matches neither stripe stores nothing and still returns true.
        /// </summary>
        public bool SetStripeBitmap(string strip, string bitmap)
        {
            if (_stripeBitmap1st.First.FastEquals(strip))
            {
                if (BitmapEquals(strip, bitmap))
                    return false;
                // Setting Length to 0 and then appending replaces the old text in the same
                // builder.
                _stripeBitmap1st.Second.Length = 0; 
                _stripeBitmap1st.Second.Append(bitmap);
            }
            else if (_stripeBitmap2nd.First.FastEquals(strip))
            {
                if (BitmapEquals(strip, bitmap))
                    return false;
                _stripeBitmap2nd.Second.Length = 0;
                _stripeBitmap2nd.Second.Append(bitmap);
            }

            return true;
        }

        /// <summary>
        /// An unknown stripe name compares as not equal.
        /// </summary>
        public bool BitmapEquals(string strip, string bitmap)
        {
            if (_stripeBitmap1st.First.FastEquals(strip))
            {
                return _stripeBitmap1st.Second.ToString().FastEquals(bitmap);
            }
            else if (_stripeBitmap2nd.First.FastEquals(strip))
            {
                return _stripeBitmap2nd.Second.ToString().FastEquals(bitmap);
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// The list is always in first-then-second order.
        /// </summary>
        public List<string> GetStripes()
        {
            return new List<string>{_stripeBitmap1st.First, _stripeBitmap2nd.First};
        }

       /// <summary>
       /// MemberwiseClone is shallow, so the clone shares both StringBuilders with this instance.
       /// Clearing or setting a bitmap on one is therefore visible through the other.
       /// </summary>
       public GeminiSurface CloneMe()
       {
           return this.MemberwiseClone() as GeminiSurface;
       }

        /// <summary>
        /// Does nothing while disconnected.
        /// </summary>
        public void Reset()
        {
            if (_connected)
            {
                _stripeBitmap1st.Second.Length = 0;
                _stripeBitmap2nd.Second.Length = 0;
            }
        }
    }
}
