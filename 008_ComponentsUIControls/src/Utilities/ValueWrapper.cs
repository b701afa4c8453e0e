using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
namespace Components.UI.Controls.Utilities
{
    /// <summary>
    /// A changed value kept in a change dictionary, whatever its type.
    /// </summary>
    public interface IValueWrapper
    {
        object Value { get; }
    }

    /// <summary>
    /// A changed value of type T.
    /// </summary>
    public class ValueWrapper<T> : IValueWrapper
    {
        public ValueWrapper(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }

        object IValueWrapper.Value => Value;

        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public static class ValueWrapperExtensions
    {
        /// <summary>
        /// Stores the value under the key, replacing what was there.
        /// </summary>
        public static void AddOrUpdate<TKey, T>(this ConcurrentDictionary<TKey, IValueWrapper> values, TKey key, T value)
        {
            var wrapper = new ValueWrapper<T>(value);
            values.AddOrUpdate(key, wrapper, (k, old) => wrapper);
        }

        /// <summary>
        /// Reads the value under the key as a T, converting it when it was stored as another type.
        /// False when the key is missing or the value can't be read as a T.
        /// </summary>
        public static bool TryGetWrappedValue<TKey, T>(this IDictionary<TKey, IValueWrapper> values, TKey key, out ValueWrapper<T> value)
        {
            value = null;
            IValueWrapper stored;
            if (!values.TryGetValue(key, out stored) || stored == null)
                return false;
            value = stored as ValueWrapper<T>;
            if (value != null)
                return true;
            try
            {
                value = new ValueWrapper<T>((T)Convert.ChangeType(stored.Value, typeof(T), CultureInfo.InvariantCulture));
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }
    }
}
