/*
 * An immutable key made of product, surface, row type and bank number. The three strings are
 * compared ignoring case. Equals uses ==, and GetHashCode lowercases the strings so that keys
 * differing only in case hash alike.
 */
using System;

namespace Modules.UI
{
    public struct SurfaceBank
    {
        public readonly string Product;
        public readonly string Surface;
        public readonly string RowType;
        public readonly int Bank;

        public SurfaceBank(string product, string surface, string rowType, int bank)
        {
            Product = product;
            Surface = surface;
            RowType = rowType;
            Bank = bank;
        }

        public static bool operator ==(SurfaceBank b1, SurfaceBank b2)
        {
            return (b1.Bank == b2.Bank
                    && string.Equals(b1.Product, b2.Product, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(b1.Surface, b2.Surface, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(b1.RowType, b2.RowType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// By De Morgan's law this is exactly the negation of ==.
        /// </summary>
        public static bool operator !=(SurfaceBank b1, SurfaceBank b2)
        {
            return !(b1.Bank == b2.Bank
                    && string.Equals(b1.Product, b2.Product, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(b1.Surface, b2.Surface, StringComparison.OrdinalIgnoreCase))
                    || !string.Equals(b1.RowType, b2.RowType, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            // A boxed value of any other type is never equal.
            return obj is SurfaceBank && this == (SurfaceBank)obj;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            // A key with any null string gets the fixed hash 13, and Bank is not mixed in.
            if (Product == null || Surface == null || RowType == null)
                return hash;
            // Each step multiplies by 7 and adds the next part: ((13*7+P)*7+S)*7+R, then *7+Bank.
            hash = (hash * 7) + Product.ToLower().GetHashCode();
            hash = (hash * 7) + Surface.ToLower().GetHashCode();
            hash = (hash * 7) + RowType.ToLower().GetHashCode();
            hash = (hash * 7) + Bank.GetHashCode();
            return hash;
        }
    }
}
