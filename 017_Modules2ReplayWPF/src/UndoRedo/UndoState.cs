/*
 * Keeps one static binary snapshot of a List<T> for each T, shared by every user of that T.
 * Serialize copies the list into bytes with BinaryFormatter and replaces the stored buffer, while
 * Deserialize builds a new list from the buffer, separate from the objects that were serialized.
 * Both swallow exceptions: a failed Serialize keeps the previous buffer, and a failed Deserialize
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Modules2.Replay.WPF.UndoRedo
{
	public class UndoState<T>
    {
        /// <summary>
        /// Static in a generic class, so UndoState&lt;X&gt; and UndoState&lt;Y&gt; hold separate
        /// buffers.
        /// </summary>
        private static byte[] _serializedData = null;

        public UndoState()
        {
        }

        public static byte[] SerializedData
        {
            get { return _serializedData; }
            set { _serializedData = value; }
        }

        public static void Serialize(List<T> listToClone)
        {
            try
            {
                // Does nothing when T is not marked serializable or the list is null, so the
                // previous buffer stays in place.
                if (typeof(T).IsSerializable && (listToClone != null))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    using (MemoryStream ms = new MemoryStream())
                    {
                        formatter.Serialize(ms, listToClone);
                        ms.Seek(0, SeekOrigin.Begin);
                        _serializedData = ms.ToArray();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static List<T> Deserialize()
        {
            List<T> deserializedList = null;
            
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                // With no stored buffer, the MemoryStream constructor throws
                // ArgumentNullException, which is caught, so null is returned.
                using (MemoryStream ms = new MemoryStream(SerializedData))
                {
                    deserializedList = (List<T>)formatter.Deserialize(ms);
                }
            }
            catch (Exception)
            {
            }
            return deserializedList;
        }
    }
}
