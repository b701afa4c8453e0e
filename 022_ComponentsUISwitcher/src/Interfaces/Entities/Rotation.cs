namespace Components.UI.Switcher.Interfaces.Entities
{
    /// <summary>
    /// Rotation for a source in the switcher
    /// </summary>
    public struct Rotation
    {
        /// <summary>
        /// X axis rotation
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// Y axis rotation
        /// </summary>
        public double Y { get; set; }
        /// <summary>
        /// Z axis rotation
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// Rotations are equal only when X, Y and Z match exactly, with no angle wrapping or
        /// tolerance.
        /// </summary>
        public static bool operator ==(Rotation a, Rotation b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            // Return true if the fields match
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public static bool operator !=(Rotation a, Rotation b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Only an exact Rotation instance can compare equal; a null or any other type returns
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Rotation))
            {
                return false;
            }

            return this == (Rotation)obj;
        }

        /// <summary>
        /// Combined with XOR, so rotations that differ only by swapped axes produce the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }
    }
}
