/*
 * Reads binary index files into a header and a list of items for MPEG-style and MOV-style media,
 * and unpacks their packed bit fields. Load opens the file through Win32 CreateFile and reads one
 * fixed-size header struct with Read. It then reads as many fixed-size item structs as fit in the
 * file and are requested, dropping MPG items from other streams. The header and item structs use
 * explicit byte offsets so Marshal.PtrToStructure can map raw file bytes straight onto them, and
 * their properties decode flag words with GetBitField. Items compare by TimeCode, so loaded lists
 * can be sorted or searched by time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Modules2.Replay.WPF
{
    public static class IndexLoader
    {
        /// <summary>
        /// Access rights and share modes passed to CreateFile; the values are the Win32 constants,
        /// so they must not be renumbered.
        /// </summary>
        [System.Flags]
        public enum FileAccess : uint
        { //http://msdn.microsoft.com/en-us/library/aa363858(VS.85).aspx
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000,
            GenericExecute = 0x20000000,
            GenericAll = 0x10000000
        }

        [System.Flags]
        public enum FileShare : uint
        { //http://msdn.microsoft.com/en-us/library/aa363858(VS.85).aspx
            None = 0x00000000,
            Read = 0x00000001,
            Write = 0x00000002,
            Delete = 0x00000004,
        }

        /// <summary>
        /// On failure the returned handle is invalid and the error code is kept for
        /// Marshal.GetLastWin32Error. FileMode can be passed as the creation disposition because
        /// FileMode.Open has the same numeric value as the Win32 open-existing setting.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static public extern SafeFileHandle CreateFile(
            [In]string lpFileName,
            [In]FileAccess dwDesiredAccess,
            [In]FileShare dwShareMode,
            [In]IntPtr SecurityAttributes,
            [In]System.IO.FileMode dwCreationDisposition,
            [In]uint dwFlagsAndAttributes,
            [In]IntPtr hTemplateFile);

        /// <summary>
        /// Writes the file length in bytes to lpFileSize and returns false if the size could not be
        /// read.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static public extern bool GetFileSizeEx([In]SafeFileHandle hFile, out long lpFileSize);

        /// <summary>
        /// Returns length bits starting at bit offset, moved down to bit 0. Example: field 0x0145
        /// with offset 6 and length 4 gives (0x145 &gt;&gt; 6) &amp; 0xF = 5.
        /// </summary>
        static public UInt16 GetBitField(UInt16 field, int offset, int length)
        {
            return (UInt16)((field >> offset) & ((1 << length) - 1));
        }

        /// <summary>
        /// The mask is built from 1L so lengths above 31 work, which MovItem needs for its 36-bit
        /// timestamp.
        /// </summary>
        static public Int64 GetBitField(Int64 field, int offset, int length)
        {
            return ((field >> offset) & ((1L << length) - 1L));
        }

        /// <summary>
        /// Maps the 4-bit frame rate code from a header to frames per second through a nine-entry
        /// table, so only codes 0 to 8 are valid and larger codes throw IndexOutOfRangeException.
        /// Code 0 gives 0.0, and only code 4 (30/1.001, about 29.97) reports drop-frame. Example:
        /// code 7 gives 60/1.001, about 59.94.
        /// </summary>
        static public double GetFrameRate(FrameRateValueType frv, out bool isDropFrame)
        {
            // this is what it says in the spec.  VirtualDub implements it differently.
            const double NTSC_CUT_FILM_FPS = 24.0 / 1.001;
            const double NTSC_FPS = 30.0 / 1.001;
            const double NTSC_PROG_FPS = NTSC_FPS * 2;

            // return these in the same order as the spec.
            var t = new[] { 
                new { FrameRate = 0.0, IsDropFrame = false }, 
                new { FrameRate = NTSC_CUT_FILM_FPS, IsDropFrame = false }, 
                new { FrameRate = 24.0, IsDropFrame = false }, 
                new { FrameRate = 25.0, IsDropFrame = false }, 
                new { FrameRate = NTSC_FPS, IsDropFrame = true }, 
                new { FrameRate = 30.0, IsDropFrame = false }, 
                new { FrameRate = 50.0, IsDropFrame = false }, 
                new { FrameRate = NTSC_PROG_FPS, IsDropFrame = false }, 
                new { FrameRate = 60.0, IsDropFrame = false } 
            };

            isDropFrame = t[(uint)frv].IsDropFrame;

            return t[(uint)frv].FrameRate;
        }

        /// <summary>
        /// Reads exactly Marshal.SizeOf(T) bytes and maps them onto T. A short read at the end of
        /// the stream or a marshalling error yields default(T) and false; bytes consumed by a short
        /// read are not put back.
        /// </summary>
        static public bool Read<T>(BinaryReader stream, out T val) where T : struct
        {
            GCHandle handle = new GCHandle();
            try
            {
                int size = Marshal.SizeOf(typeof(T));
                byte[] bytes = stream.ReadBytes(size);

                if (bytes.Length != size)
                {
                    val = new T();
                    return false;
                }

                // The array is pinned so its address stays fixed while PtrToStructure copies from
                // it; the finally block frees the pin on every path, including exceptions.
                handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                val = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            catch
            {
                val = new T();
                return false;
            }
            finally
            {
                if (handle.IsAllocated)
                    handle.Free();
            }

            return true;
        }

        /// <summary>
        /// Fills header and, when items is non-null, up to numItemsToLoad items. It returns false
        /// only when the file cannot be opened; a file no larger than the header, or a failed
        /// header read, still returns true with no items added.
        /// </summary>
        static public bool Load<T, U>(string path, ref T header, List<U> items, int numItemsToLoad)
            where T : struct
            where U : struct
        {
            // Checked once so the loop does not compare types for every item.
            bool isMPG = typeof(U) == typeof(MpgItem);

            SafeFileHandle handle = CreateFile(path, FileAccess.GenericRead, FileShare.Read, IntPtr.Zero,
                FileMode.Open, 0, IntPtr.Zero);

            if (handle == null || handle.IsInvalid)
                return false;

            long size;

            // The file must hold at least one byte beyond the header before anything is read.
            if (GetFileSizeEx(handle, out size) && size > Marshal.SizeOf(typeof(T)))
            {
                using (BinaryReader stream = new BinaryReader(new FileStream(handle, System.IO.FileAccess.Read)))
                {
                    // A failed header read leaves header as default(T) and still reports success.
                    if (!Read(stream, out header))
                        return true;

                    if (items == null)
                        return true;

                    // The count comes from the file size, not the header. Example: a 256-byte MPG
                    // index holds (256 - 16) / 24 = 10 items; with numItemsToLoad 5 the loop reads
                    // 5. A trailing partial item is not counted.
                    int numEntries = (int)Math.Min((size - Marshal.SizeOf(typeof(T))) / Marshal.SizeOf(typeof(U)), numItemsToLoad) ;
                    // Sized for the unfiltered count; TrimExcess afterwards drops room left over
                    // by filtering or an early stop.
                    items.Capacity = numEntries;

                    int i;
                    for (i = 0; i < numEntries; ++i)
                    {
                        U item;
                        if (!Read(stream, out item))
                            break;

                        // The limit counts items read, not items kept, so filtering can return
                        // fewer than numItemsToLoad. The cast goes through object because a
                        // generic U cannot be cast straight to MpgItem.
                        if (isMPG && ((MpgItem)(object)item).StreamID != 0xE0)
                            continue;

                        items.Add(item);
                    }

                    items.TrimExcess();
                }
            }

            return true;
        }
    }

    /// <summary>
    /// 16-byte MPG index header; InformationFields packs aspect ratio (bits 0-3), chroma format
    /// (4-5), the frame rate code (6-9) and the progressive, intra-only and fractured-audio flags
    /// (bits 10, 11 and 12).
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct MpgHeader
    {
        [FieldOffset(0)]
        public UInt64 StartTimeOffset;
        [FieldOffset(8)]
        public UInt16 xRes;
        [FieldOffset(10)]
        public UInt16 yRes;

        [FieldOffset(12)]
        UInt16 InformationFields;

        [FieldOffset(14)]
        UInt16 Reserved;

        public UInt16 AspectRatioInformation { get { return IndexLoader.GetBitField(InformationFields, 0, 4); } }
        public UInt16 ChromaFormat { get { return IndexLoader.GetBitField(InformationFields, 4, 2); } }
        public FrameRateValueType FrameRateValue { get { return (FrameRateValueType)IndexLoader.GetBitField(InformationFields, 6, 4); } }
        public bool Progressive { get { return IndexLoader.GetBitField(InformationFields, 10, 1) != 0; } }
        public bool IntraOnly { get { return IndexLoader.GetBitField(InformationFields, 11, 1) != 0; } }
        public bool FracturedAudio { get { return IndexLoader.GetBitField(InformationFields, 12, 1) != 0; } }

        /// <summary>
        /// The drop-frame flag from GetFrameRate is discarded.
        /// </summary>
        public double FrameRate { get { bool isDrop; return IndexLoader.GetFrameRate(FrameRateValue, out isDrop); } }
    }

    /// <summary>
    /// 24-byte MPG index entry: stream ID in the low byte of StreamIDFields, size, file offset and
    /// a timestamp kept in a scaled form.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct MpgItem : IIndexItem, IComparable, IComparable<IIndexItem>
    {
        /// <summary>
        /// Builds an item carrying only a time, converted into the stored scale by multiplying by 9
        /// and dividing by 1000 with integer division. Example: 1500 stores 13, and TimeCode then
        /// reads 13 * 1000 / 9 = 1444, so a round trip can lose precision.
        /// </summary>
        public MpgItem(long timeCode)
        {
            StreamIDFields = 0;
            Size = 0;
            FileOffset = 0;
            m_PTS = timeCode * 9 / 1000;
        }

        [FieldOffset(0)]
        uint StreamIDFields;

        [FieldOffset(4)]
        public UInt32 Size;

        [FieldOffset(8)]
        public UInt64 FileOffset;

        [FieldOffset(16)]
        Int64 m_PTS;

        /// <summary>
        /// The uint widens to long, so the Int64 overload of GetBitField runs here.
        /// </summary>
        public byte StreamID { get { return (byte)(IndexLoader.GetBitField(StreamIDFields, 0, 8)); } }

        /// <summary>
        /// PTS and TimeCode return the same value here, unlike MovItem.
        /// </summary>
        public Int64 PTS { get { return m_PTS * 1000 / 9; } }
        public Int64 TimeCode { get { return m_PTS * 1000 / 9; } }

        /// <summary>
        /// other must be an IIndexItem; items of either struct type compare with each other by
        /// TimeCode alone.
        /// </summary>
        int IComparable.CompareTo(object other)
        {
            return TimeCode.CompareTo(((IIndexItem)other).TimeCode);
        }

        int IComparable<IIndexItem>.CompareTo(IIndexItem other)
        {
            return TimeCode.CompareTo(other.TimeCode);
        }
    }

    /// <summary>
    /// 24-byte MOV index entry: file offset, a packed word with size in its low 28 bits and a
    /// timestamp in its upper 36 bits, and a time code stored unscaled.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct MovItem : IIndexItem, IComparable, IComparable<IIndexItem>
    {
        public MovItem(long timeCode)
        {
            FileOffset = 0;
            TimeStampSizeFields = 0;
            m_TimeCode = timeCode;
        }

        [FieldOffset(0)]
        public Int64 FileOffset;

        [FieldOffset(8)]
        long TimeStampSizeFields;

        [FieldOffset(16)]
        long m_TimeCode;

        public Int64 Size { get { return IndexLoader.GetBitField(TimeStampSizeFields, 0, 28); } }
        /// <summary>
        /// Takes bits 28 to 63 and rescales them by 1000/9, as MpgItem does for its stored
        /// timestamp.
        /// </summary>
        public Int64 PTS { get { return IndexLoader.GetBitField(TimeStampSizeFields, 28, 36) * 1000 / 9; } }
        public Int64 TimeCode { get { return m_TimeCode; } }

        int IComparable.CompareTo(object other)
        {
            return TimeCode.CompareTo(((IIndexItem)other).TimeCode);
        }

        int IComparable<IIndexItem>.CompareTo(IIndexItem other)
        {
            return TimeCode.CompareTo(other.TimeCode);
        }
    }

    /// <summary>
    /// 24-byte MOV index header with the same InformationFields layout as MpgHeader, plus a data
    /// format code and a frame duration.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct MovHeader
    {
        [FieldOffset(0)]
        public UInt64 StartTimeOffset;
        [FieldOffset(8)]
        public UInt32 DataFormat;
        [FieldOffset(12)]
        public UInt16 xRes;
        [FieldOffset(14)]
        public UInt16 yRes;

        [FieldOffset(16)]
        UInt16 InformationFields;

        [FieldOffset(18)]
        public UInt16 FrameDuration;

        [FieldOffset(20)]
        UInt32 Reserved;

        public UInt16 AspectRatioInformation { get { return IndexLoader.GetBitField(InformationFields, 0, 4); } }
        public UInt16 ChromaFormat { get { return IndexLoader.GetBitField(InformationFields, 4, 2); } }
        public FrameRateValueType FrameRateValue { get { return (FrameRateValueType)IndexLoader.GetBitField(InformationFields, 6, 4); } }
        public bool Progressive { get { return IndexLoader.GetBitField(InformationFields, 10, 1) != 0; } }
        public bool IntraOnly { get { return IndexLoader.GetBitField(InformationFields, 11, 1) != 0; } }
        public bool FracturedAudio { get { return IndexLoader.GetBitField(InformationFields, 12, 1) != 0; } }

        public double FrameRate { get { bool isDrop; return IndexLoader.GetFrameRate(FrameRateValue, out isDrop); } }
    }

}
