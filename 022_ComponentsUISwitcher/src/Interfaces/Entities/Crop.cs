namespace Components.UI.Switcher.Interfaces.Entities
{
    /// <summary>
    /// Gets or sets the crop data for a source in the switcher
    /// </summary>
    public struct Crop
    {
        /// <summary>
        /// Value to crop from the left of a source
        /// </summary>
        public double Left { get; set; }
        /// <summary>
        /// Value to crop from the top of a source
        /// </summary>
        public double Top { get; set; }
        /// <summary>
        /// Value to crop from the right of a source
        /// </summary>
        public double Right { get; set; }
        /// <summary>
        /// Value to crop from the bottom of a source
        /// </summary>
        public double Bottom { get; set; }
        /// <summary>
        /// Value to feather the cropped area
        /// </summary>
        public double Feather { get; set; }

        /// <summary>
        /// Crops are equal only when all five values match exactly, using double equality with no
        /// tolerance.
        /// </summary>
        public static bool operator ==(Crop a, Crop b)
        {
            // Both arguments are value types, so each is boxed separately here.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            // Return true if the fields match
            return a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom
                && a.Feather == b.Feather;
        }

        public static bool operator !=(Crop a, Crop b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Only an exact Crop instance can compare equal; a null or any other type returns
            // false.
            if (obj == null || obj.GetType() != typeof(Crop))
            {
                return false;
            }

            return this == (Crop)obj;
        }

        /// <summary>
        /// Fields are combined with XOR, so equal crops always give equal hashes, but swapped
        /// values such as Left and Right collide.
        /// </summary>
        public override int GetHashCode()
        {
            return Left.GetHashCode() ^ Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode() ^ Feather.GetHashCode();
        }
    }
}
