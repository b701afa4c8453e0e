// Stand-in for the native side of Processing.QuickTime.CLR: the QuickTime video library (recording file
// info, range wrappers, frame reader) and the C runtime's new/delete. It reads a QuickTime file's atoms
// (movie header, tracks, sample tables); it decodes no video, so frames and icons come out blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>Recording file info: the file it reports on (a native UTF-16 string).</summary>
public unsafe struct recording_file_info { public char* path; }

/// <summary>A wrapper over the frames in..out of a file (out is -1 for a still at in).</summary>
public unsafe struct wrapper { public char* path; public long inpoint, outpoint; }

public unsafe struct reader { public char* path; public long frames; }

public unsafe struct NativeBitmapOp { public byte* bits; public int width, height; }

public static unsafe class NativeMethods
{
    public static void* @new(ulong size) { return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer(); }

    public static void delete(void* memory)
    {
        if (memory != null)
            Marshal.FreeHGlobal((IntPtr)memory);
    }

    static char* CopyString(string text) { return (char*)Marshal.StringToHGlobalUni(text); }

    /// <summary>What the atoms of a QuickTime file say.</summary>
    public class Movie
    {
        public bool Complete;
        public double Duration;
        public long Frames;
        public int Width, Height;
        /// <summary>The first video track's codec (its sample description's format) and pixel depth (32: with alpha).</summary>
        public string Codec;
        public int Depth;
        public readonly List<string> Handlers = new List<string>();
        public int VideoTracks { get { return Handlers.FindAll(h => h == "vide").Count; } }
    }

    /// <summary>
    /// Walks the file's atoms. A file still being recorded has no movie atom yet (it is written when the
    /// recording closes), so Complete stays false. A missing file reads as an empty one.
    /// </summary>
    public static Movie ReadMovie(string path)
    {
        var movie = new Movie();
        if (!File.Exists(path))
            return movie;
        using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            ReadAtoms(new BinaryReader(stream), 0, stream.Length, movie);
        return movie;
    }

    static long BigEndian(BinaryReader reader, int bytes)
    {
        long value = 0;
        for (int i = 0; i < bytes; i++)
            value = value << 8 | reader.ReadByte();
        return value;
    }

    static void ReadAtoms(BinaryReader reader, long start, long end, Movie movie)
    {
        Stream stream = reader.BaseStream;
        for (long position = start; position + 8 <= end; )
        {
            stream.Position = position;
            long size = BigEndian(reader, 4);
            string type = new string(reader.ReadChars(4));
            long header = 8;
            if (size == 1) { size = BigEndian(reader, 8); header = 16; }
            else if (size == 0) size = end - position;
            if (size < header || position + size > end)
                return;
            long content = position + header;
            switch (type)
            {
                case "moov":
                    movie.Complete = true;
                    ReadAtoms(reader, content, position + size, movie);
                    break;
                case "trak": case "mdia": case "minf": case "stbl":
                    ReadAtoms(reader, content, position + size, movie);
                    break;
                case "mvhd":
                    bool wide = reader.ReadByte() == 1;
                    stream.Position = content + (wide ? 20 : 12);
                    long timescale = BigEndian(reader, 4), duration = BigEndian(reader, wide ? 8 : 4);
                    movie.Duration = timescale > 0 ? (double)duration / timescale : 0;
                    break;
                case "tkhd":
                    stream.Position = position + size - 8;
                    int width = (int)(BigEndian(reader, 4) >> 16), height = (int)(BigEndian(reader, 4) >> 16);
                    if (width > 0 && movie.Width == 0) { movie.Width = width; movie.Height = height; }
                    break;
                case "hdlr":
                    // A QuickTime data handler ("dhlr", inside minf) names no track type.
                    stream.Position = content + 4;
                    if (new string(reader.ReadChars(4)) != "dhlr")
                        movie.Handlers.Add(new string(reader.ReadChars(4)));
                    break;
                case "stsd":
                    // The first entry of the first video track: format at 4, depth at 82 of the entry.
                    if (movie.Handlers.Count > 0 && movie.Handlers[movie.Handlers.Count - 1] == "vide" && movie.Codec == null && size >= header + 8 + 86)
                    {
                        stream.Position = content + 8 + 4;
                        movie.Codec = new string(reader.ReadChars(4));
                        stream.Position = content + 8 + 82;
                        movie.Depth = (int)BigEndian(reader, 2);
                    }
                    break;
                case "stts":
                    // Frames are counted in the first video track's time-to-sample table.
                    if (movie.Handlers.Count > 0 && movie.Handlers[movie.Handlers.Count - 1] == "vide" && movie.VideoTracks == 1 && movie.Frames == 0)
                    {
                        stream.Position = content + 4;
                        for (long entries = BigEndian(reader, 4); entries > 0; entries--)
                        {
                            movie.Frames += BigEndian(reader, 4);
                            BigEndian(reader, 4);
                        }
                    }
                    break;
            }
            position += size;
        }
    }

    static Movie Read(char* path) { return ReadMovie(new string(path)); }

    public static recording_file_info* RecordingFileInfoConstruct(recording_file_info* self, string path)
    {
        self->path = CopyString(path);
        return self;
    }

    public static void DestroyRecordingFileInfo(recording_file_info* self) { delete(self->path); self->path = null; }
    public static bool RecordingIsRecording(recording_file_info* self) { return File.Exists(new string(self->path)) && !Read(self->path).Complete; }
    public static long RecordingNumberOfFrames(recording_file_info* self) { return Read(self->path).Frames; }
    public static double RecordingDuration(recording_file_info* self) { return Read(self->path).Duration; }

    /// <summary>A second video track is the recording's preview stream.</summary>
    public static bool RecordingHasPreviewStream(recording_file_info* self) { return Read(self->path).VideoTracks > 1; }

    /// <summary>A data track (neither video nor sound) is the recording's video index stream.</summary>
    public static bool RecordingHasVideoIndexStream(recording_file_info* self) { return Read(self->path).Handlers.Exists(h => h != "vide" && h != "soun"); }

    /// <summary>With a video index stream the file can be played while it is still being written.</summary>
    public static bool RecordingCanPlayWhileRecording(recording_file_info* self) { return RecordingHasVideoIndexStream(self); }

    /// <summary>
    /// Writes the frame's icon as a PNG the size of the video (160 by 90 when the file names none). No video
    /// is decoded, so the icon is blank; false when the frame is outside the file.
    /// </summary>
    public static bool RecordingRenderIcon(recording_file_info* self, string path, int frame)
    {
        Movie movie = Read(self->path);
        if (frame < 0 || frame > movie.Frames)
            return false;
        using (var icon = new System.Drawing.Bitmap(movie.Width > 0 ? movie.Width : 160, movie.Height > 0 ? movie.Height : 90))
            icon.Save(path, System.Drawing.Imaging.ImageFormat.Png);
        return true;
    }

    public static wrapper* WrapperConstruct(wrapper* self, string path, long inpoint, long outpoint)
    {
        self->path = CopyString(path);
        self->inpoint = inpoint;
        self->outpoint = outpoint;
        return self;
    }

    public static void DestroyWrapper(wrapper* self) { delete(self->path); self->path = null; }

    /// <summary>The file can't be read in part while it is still being recorded.</summary>
    public static bool WrapperCanReadPartial(wrapper* self) { return Read(self->path).Complete; }

    /// <summary>The bytes of the file behind the range (the stand-in cuts nothing out).</summary>
    public static long WrapperSize(wrapper* self)
    {
        var file = new FileInfo(new string(self->path));
        return file.Exists ? file.Length : 0;
    }

    public static void DestroyReader(reader* self) { delete(self->path); self->path = null; }

    /// <summary>Reads frame_no into the bitmap; no video is decoded, so the frame is blank.</summary>
    public static bool ReaderReadFrame(reader* self, int frame_no, NativeBitmapOp* bitmap)
    {
        if (frame_no < 0 || frame_no > self->frames)
            return false;
        for (long i = 0; i < (long)bitmap->width * 4 * bitmap->height; i++)
            bitmap->bits[i] = 0;
        return true;
    }

    public static void DestroyBitmap(NativeBitmapOp* self) { delete(self->bits); self->bits = null; }
    public static int BitmapWidth(NativeBitmapOp* self) { return self->width; }
    public static byte* BitmapGetBits(NativeBitmapOp* self, int line) { return self->bits + (long)line * self->width * 4; }
}
