/*
 * Holds one shared T per closed generic type, built with new T() on first Instance read.
 */
using System;

namespace Components.UI.Controls.Utilities
{
    public abstract class LazySingleton<T> where T : new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T());

        protected LazySingleton() { }

        public static T Instance { get { return _instance.Value; } }
    }
}
