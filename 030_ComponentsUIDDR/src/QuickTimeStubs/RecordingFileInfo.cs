/*
 * Wraps a recording-file inspection class from an assembly loaded at run time, so callers need no
 * compile-time reference to it. The type is resolved once for the whole class. Each wrapper
 * creates its own instance for one path and forwards queries by reflection. It answers false or 0
 * when the type, the instance or the method is missing.
 */
using System;
using System.IO;
using System.Reflection;

namespace Components.UI.DDR.QuickTimeStubs
{
    public class RecordingFileInfo : IDisposable
    {
        static RecordingFileInfo()
        {
            // Any failure while loading the assembly next to the entry executable is swallowed,
            // and a type name that does not resolve also leaves type null; either way Available is
            // false.
            try
            {
                type = Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Processing.Quicktime.CLR.x64.dll")).GetType("Processing.QuickTime.CLR.RecordingFileInfo");
            }
            catch { }
        }

        public static bool Available { get { return type != null; } }

        public RecordingFileInfo(string path)
        {
            if (type == null)
                return;

            // The instance is kept only if it implements IDisposable; otherwise it stays null and
            // every query returns its default.
            instance = Activator.CreateInstance(type, path) as IDisposable;
        }

        public bool HasPreviewStream()
        {
            if (instance == null)
                return false;

            // The method is looked up by name on every call, invoked with no arguments and its
            // result unboxed to bool.
            MethodInfo method = type.GetMethod("HasPreviewStream");
            return method != null ? (bool)method.Invoke(instance, null) : false;
        }

        public bool HasVideoIndexStream()
        {
            if (instance == null)
                return false;

            MethodInfo method = type.GetMethod("HasVideoIndexStream");
            return method != null ? (bool)method.Invoke(instance, null) : false;
        }

        public bool CanPlayWhileRecording()
        {
            if (instance == null)
                return false;

            MethodInfo method = type.GetMethod("CanPlayWhileRecording");
            return method != null ? (bool)method.Invoke(instance, null) : false;
        }

        public bool IsRecording()
        {
            if (instance == null)
                return false;

            MethodInfo method = type.GetMethod("IsRecording");
            return method != null ? (bool)method.Invoke(instance, null) : false;
        }

        public double Duration()
        {
            if (instance == null)
                return 0;

            MethodInfo method = type.GetMethod("Duration");
            return method != null ? (double)method.Invoke(instance, null) : 0;
        }

        /// <summary>
        /// Clearing instance makes a second Dispose do nothing and makes later queries return their
        /// defaults.
        /// </summary>
        public void Dispose()
        {
            if (instance == null)
                return;

            instance.Dispose();
            instance = null;
        }

        private static readonly Type type;
        private IDisposable instance;
    }
}
