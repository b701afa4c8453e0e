/*
 * Static helpers for page templates, most of which pass straight through to PageEditor. XML that
 * is read here is parsed with DTDs prohibited and no resolver, and parse failures become null or
 * false instead of exceptions. ConvertLiveGfx reads a .liveGfx descriptor, resolves a converter
 * executable that must sit inside the application's folder, and runs it synchronously against the
 * matching Animation.effect file. It reports success only when that process exits with code 0.
 */
using System;
using System.Windows;
using Processing.Text.CLR;
using System.IO;
using System.Xml.Linq;
using System.Diagnostics;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Xml;
using Path = System.IO.Path;

namespace Components.UI.CG
{
    public class PageUtilities
    {

        public static bool MakeLnkXml(string SrcCgPath, string destLnkXmlPath)
        {
            return PageEditor.MakeLnkXml(SrcCgPath, destLnkXmlPath);
        }

        // Reader settings that do not resolve external entities
        private static XmlReaderSettings SafeXmlSettings()
        {
            // A DOCTYPE makes the reader throw; the callers catch that and return null or false.
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        }

        // Returns a template's data section as an XElement
        public static XElement GetXMLData(string SrcCgPath)
        {
            string xmldata = PageEditor.GetXMLDataSection(SrcCgPath);

            // An empty or missing data section yields null, the same as unparsable XML.
            if (string.IsNullOrEmpty(xmldata))
                return null;

            XElement xml = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(xmldata), SafeXmlSettings()))
                    xml = XElement.Load(reader);
            }
            catch { return null; }

            return xml;
        }
        
        public static bool ConvertLiveGfx(string SrcPath)
        {
            if (string.IsNullOrEmpty(SrcPath))
                return false;

            // Check if the path is a .liveGfx file
            string ext = Path.GetExtension(SrcPath);
            if (string.IsNullOrEmpty(ext) || ext.ToLower() != ".livegfx")
                return false;

            // The effect file sits in a folder named after the source file, beside it: for example
            // dir\clip.liveGfx maps to dir\clip\Animation\Animation.effect.
            string animpath = Path.Combine(Path.GetDirectoryName(SrcPath), Path.GetFileNameWithoutExtension(SrcPath));
            animpath = Path.Combine(animpath, @"Animation\Animation.effect");

            // Error out if the effect file does not exist.
            if (!File.Exists(animpath))
                return false;

            XElement cElement = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(SrcPath, SafeXmlSettings()))
                    cElement = XElement.Load(reader);
            }
            catch {
                return false; 
            }

            // The descriptor's root must be named convert and must carry converter_x64 and time
            // attributes; option is the only optional one.
            if (cElement == null || cElement.Name != "convert")
                return false;

            if (cElement.Attribute("converter_x64") == null || cElement.Attribute("time") == null)
                return false;

            // get process name
            string processname = cElement.Attribute("converter_x64").Value;
            if (string.IsNullOrEmpty(processname))
                return false;

            // get converter function start time
            string cnvstarttime = cElement.Attribute("time").Value;
            if (string.IsNullOrEmpty(cnvstarttime))
                return false;

            // Get optional converter settings
            string cnvoptions = string.Empty;
            if (cElement.Attribute("option") != null)
                cnvoptions = cElement.Attribute("option").Value;

            // Find the executabele we want to use; it must be located within the application's folder
            string exedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string exepath;
            try
            {
                // GetFullPath resolves relative segments, so the prefix check below compares real
                // locations; for example, a processname of ..\x.exe resolves outside exedir and is
                // rejected.
                exedir = Path.GetFullPath(exedir);
                exepath = Path.GetFullPath(Path.Combine(exedir, processname));
            }
            catch
            {
                return false;
            }

            // A trailing separator is added so that a sibling folder such as app2 does not pass as
            // a child of app.
            string exedirprefix = exedir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? exedir : exedir + Path.DirectorySeparatorChar;
            if (!exepath.StartsWith(exedirprefix, StringComparison.OrdinalIgnoreCase))
                return false;

            if (!File.Exists(exepath))
                return false;

            // Both paths are quoted and the options are appended as given; with time 0 and no
            // options the result is  "effect" "source" /time 0 followed by a trailing space.
            string commandarg = string.Format(" \"{0}\" \"{1}\" /time {2} {3}", animpath, SrcPath, cnvstarttime, cnvoptions);

            try
            {
                Process converterprocess = new Process();
                converterprocess.StartInfo.Arguments = commandarg;
                converterprocess.StartInfo.FileName = exepath;

                // Shell execution is off so the executable is started directly with no visible
                // window.
                converterprocess.StartInfo.UseShellExecute = false;
                converterprocess.StartInfo.RedirectStandardOutput = false;
                converterprocess.StartInfo.RedirectStandardError = false;
                converterprocess.StartInfo.CreateNoWindow = true;
                converterprocess.EnableRaisingEvents = false;

                converterprocess.Start();
                // Blocks the calling thread until the converter exits, with no timeout.
                converterprocess.WaitForExit();

                if (converterprocess.ExitCode != 0) // converter returned failure
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            
            return true;
        }

        public static void UpdateNtkThumbnail(string pathToFile)
        {
            PageEditor.UpdateIcon(pathToFile);
        }

        public static bool Export(string pathToFile, string destFilename, string thumbsDir = null)
        {
            return PageEditor.Export(pathToFile, destFilename, thumbsDir);
        }

        /// <summary>
        /// The file is parsed with the restricted settings and then serialized back to text for
        /// PageEditor; any failure, in parsing or in rendering, returns null.
        /// </summary>
        public static BitmapSource RenderThumbnail(string pathToFile, int xres, int yres)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(pathToFile, SafeXmlSettings()))
                    return PageEditor.RenderLnkXml(XElement.Load(reader).ToString(), xres, yres);
            }
            catch { }

            return null;
        }
    }
}
