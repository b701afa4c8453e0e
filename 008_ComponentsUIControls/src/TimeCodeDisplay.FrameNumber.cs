namespace Components.UI.Controls
{
    public partial class TimeCodeDisplay
    {
        /// <summary>Seconds that a number of frames lasts at FrameRate; 0 while no rate is set.</summary>
        public double FrameNumberToTime(double frames)
        {
            return FrameRate > 0 ? frames / FrameRate : 0.0;
        }
    }
}
