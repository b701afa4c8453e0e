namespace Components.UI.Controls
{
    public partial class ScrubBar
    {
        /// <summary>The length of the bar's range, in the units of Value.</summary>
        public double Duration
        {
            get { return Maximum - Minimum; }
        }
    }
}
