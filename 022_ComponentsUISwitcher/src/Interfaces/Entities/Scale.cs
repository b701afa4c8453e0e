/*
 * Value type holding horizontal and vertical scale, compared field by field for equality and
 * hashed from the same two fields.
 */
namespace Components.UI.Switcher.Interfaces.Entities
{
    /// <summary>
    /// Scale for a source in the switcher
    /// </summary>
    public struct Scale
    {
        public double Horizontoal { get; set; }
        public double Vertical { get; set; }

        public static bool operator ==(Scale a, Scale b)
        {
            // Each struct is boxed separately for ReferenceEquals, so this is always false and the
            // field test decides.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            // Return true if the fields match
            return a.Vertical == b.Vertical && a.Horizontoal == b.Horizontoal;
        }

        public static bool operator !=(Scale a, Scale b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Scale))
            {
                return false;
            }

            return this == (Scale)obj;
        }

        public override int GetHashCode()
        {
            // XOR makes swapped values hash alike, e.g. 1 by 2 and 2 by 1; equal Scales still
            // always hash equal.
            return Vertical.GetHashCode() ^ Horizontoal.GetHashCode();
        }
    }
}
