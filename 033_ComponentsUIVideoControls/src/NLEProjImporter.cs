using System;
using System.Collections.Generic;
using System.Linq;
using System.Text; // use encodings
using System.IO; // This namespace is needed for use with StreamReader, file stuff.
using System.Xml.Linq;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Reads one project file at a time into a flat clip list; each clip has a found media path and
    /// in/out times in seconds.
    /// </summary>
    class NLEProjImporter
    {
        private string m_projName;
        private string m_projPath;
        private string m_mediaDir;
        private DirectoryInfo[] m_dirs;
        private List<NLEClipInfo> m_ourClips;
        static char[] delimiters = { ' ', '\t', ',' }; // these are also used to identify blank lines
        static char[] tmsuffix = { 's', 'S', ' ' }; // seconds timebase suffix trim
        static char[] frac = { '/' };
        static char[] tcseparator = { ':' }; // typically a single (or double) colon


        public NLEProjImporter(string TCdir)
        {
            // set up an empty list for tranfer back to TC
            m_ourClips = new List<NLEClipInfo>();

            // With no media root, m_dirs stays null, so every folder search in FindPathToClip
            // throws, is caught and returns null; only files beside the project file can be found.
            if( string.IsNullOrEmpty(TCdir) )
                return;

            try
            {
                m_mediaDir = TCdir;
                DirectoryInfo di = new DirectoryInfo(TCdir);
                // Every folder under the media root is listed once here, so media added below it
                // after construction is not seen.
                m_dirs = di.GetDirectories("*", SearchOption.AllDirectories); // gets sub directoryies as well
            }
            catch
            {
                m_dirs = null;
            }

            return;
        }

        public int ProcessProjFile(string prjFilename)
        {
            // The list is cleared first, so a failed or unknown file leaves GetClipList empty
            // rather than holding the previous project.
            m_ourClips.Clear();

            if( string.IsNullOrEmpty(prjFilename) )
                return -2;

            m_projName = prjFilename;

            try
            {
                m_projPath = Path.GetDirectoryName(prjFilename);
            }
            catch 
            {
                m_projPath = "";
            }

            // Only the extension picks the reader: -2 means no name, -1 an unknown extension, -7
            // XML that would not load.
            string tagname = m_projName.ToLower();
            int cnt = -1;

            if (tagname.EndsWith(".fcpxml"))
            {
                cnt = LoadFCP();
            }

            // An ".fcpxml" name does not end in ".xml", so at most one reader runs.
            if (tagname.EndsWith(".xml"))
            {
                cnt = LoadXML();
            }

            if (tagname.EndsWith(".edl"))
            {
                cnt = LoadEDL();
            }

            return cnt;
        }

        /// <summary>
        /// Returns the live list, not a copy; the next ProcessProjFile call clears it.
        /// </summary>
        public List<NLEClipInfo> GetClipList()
        {
            return m_ourClips;
        }

        //
        //  Final Cut Pro 10's XML file format (.fcpxml)
        //
        private int LoadFCP()
        {

            XElement xelem;
            try // load from list of one entitiy
            {
                xelem = XElement.Load(m_projName);
            }
            catch
            {
                return -7;
            }

            // First pass maps each asset id to a media path that was found; assets whose file
            // cannot be found are dropped, and clips that point at them are skipped.
            IEnumerable<XElement> assts = xelem.Descendants("asset");
            XElement xelem2;
            XAttribute xatt;

            List<NLEClipInfo> AvClips = new List<NLEClipInfo>();
            foreach (XElement asst in assts)
            {
                string aUrlVal = (string)asst.Attribute("src"); // actually the source URL
                string idval = (string)asst.Attribute("id");
                if (!string.IsNullOrEmpty(aUrlVal))
                {
                    string tStr;
                    tStr = FilenameFromURL(aUrlVal);
                    if (tStr != null)
                    {
                        tStr = FindPathToClip(tStr);
                        if (tStr != null)
                        {
                            NLEClipInfo av = new NLEClipInfo();
                            av.m_filespec = tStr;
                            av.m_id = idval;
                            AvClips.Add(av);
                        }
                    }
                }


            } // end foreach - asset loop

            int kount = 0;

            IEnumerable<XElement> items = xelem.Descendants("clip");
            foreach (XElement elem in items)
            {
                // A clip uses its video child's ref, or its audio child's when there is no video.
                xelem = elem.Element("video");
                if (xelem == null)
                    xelem = elem.Element("audio");

                if (xelem != null)
                {
                    string reff = (string)xelem.Attribute("ref");

                    if (!string.IsNullOrEmpty(reff))
                    {
                        int ndx = 0;
                        // Linear search by id; with duplicate ids the first asset wins.
                        for (; ndx < AvClips.Count; ndx++)
                        {
                            if (AvClips[ndx].m_id == reff)
                                break;
                        }

                        if (ndx < AvClips.Count)
                        {
                            double inTm, outTm;
                            inTm = outTm = 0;
                            xatt = elem.Attribute("start");
                            if (xatt != null)
                            {
                                string anStr = xatt.Value;
                                inTm = GetFCPTime(anStr);
                            }

                            xatt = elem.Attribute("duration");
                            if (xatt != null)
                            {
                                string anStr = xatt.Value;
                                outTm = GetFCPTime(anStr);
                            }

                            { // so we have something to add
                                NLEClipInfo ac = new NLEClipInfo();
                                ac.m_filespec = AvClips[ndx].m_filespec;
                                ac.m_id = reff;
                                ac.m_in = inTm;
                                // FCP gives start and duration, so out is start plus duration,
                                // e.g. start 3s and duration 2s give out 5s.
                                ac.m_out = inTm + outTm; // dur, not out-point
                                m_ourClips.Add(ac);
                                kount++;
                            }
                        }

                    }

                }
            }
            return kount;
        }

        //
        //  Premier pro's XML file format (.xml) , which also works with Premier Elements ....
        //
        private int LoadXML()
        {
            XElement xelem=null;
            try // load from list of one entitiy
            {
                xelem = XElement.Load(m_projName);
            }
            catch
            {
                return -7;
            }
            // Clip items with no file element are skipped below; in and out stay strings until
            // turned into seconds.
            var videoTimelineClipItems = from e in xelem.Descendants("clipitem")
                                         select new
                                         {
                                             Clip = e.Element("file"),
                                             InPoint = (string)e.Element("in"),
                                             OutPoint = (string)e.Element("out")
                                         };

            int kount = 0;

            foreach (var X in videoTimelineClipItems)
            {
                int srcLoop;


                if (X.Clip != null)
                {
                    // so we don't need to do the <pathurl tag, and its id= value searching since the clip is right here
                    // but the inpoint and outpoint are not here in seconds.

                    string idval = (string)X.Clip.Attribute("id");
                    string filStr = (string)X.Clip.Element("name");
                    // actual file/URL
                    string thepath = (string)X.Clip.Element("pathurl");

                    double inv_rate = DetermineInvRate(X.Clip.Element("rate"));

                    string path;
                    // An existing pathurl is used as is; otherwise the name is searched, and last
                    // the id is matched against clips already added by an earlier item.
                    if (File.Exists(thepath))
                        path = thepath;
                    else
                    {
                        path = FindPathToClip(filStr);

                        if (path == null)
                        { // check against existing list of names

                            if (string.IsNullOrEmpty(idval))
                                continue; // cannot be matched

                            srcLoop = FindThisClip(idval, true); // the file spec returned must not be null...
                            if (srcLoop == -1)
                                continue;

                            path = m_ourClips[srcLoop].m_filespec; // just our case so far...
                        }
                    }

                    // usually a number of frames, or could be a timecode I guess
                    string destStr;
                    double inTm, outTm;
                    inTm = outTm = 0d;

                    int itemp;
                    destStr = X.InPoint;
                    // In and out are frame counts; a value that is not a whole number is left at 0
                    // seconds. With 25 fps non-NTSC, frame 50 is 2.0s.
                    if (int.TryParse(destStr, out itemp))
                        inTm = (double)itemp * inv_rate;

                    destStr = X.OutPoint;
                    if (int.TryParse(destStr, out itemp))
                        outTm = (double)itemp * inv_rate;

                    NLEClipInfo ac = new NLEClipInfo();
                    ac.m_filespec = path;
                    ac.m_id = idval;
                    ac.m_in = inTm;
                    ac.m_out = outTm;

                    // if we do not already have it
                    srcLoop = FindExactMatch(ac);

                    if (srcLoop == -1)
                    { // add it only if its not a match
                        m_ourClips.Add(ac);
                        kount++;
                    }


                }

            }

            return kount;
        }


        //
        // EDL processing usually deals with just timecodse which are already coordinated with the file sent to TouchClip
        // but the editor program we use to make our logo's likes to break/label the SOURCE FILE line we can determine (scan it) for our file
        // and then just grab the timecodes here - we have to ignore the timecode in the filenamestring (which sometimes occurs) too.
        //
        private int LoadEDL()
        {
            StreamReader objReader;
            NLEClipInfo use;
            string sLine;
            string oneline2;
            string[] opstr; // string values from input
            double inpoint, outpoint, spf;
            char achar;
            int countr=0;
            bool bDoneHdr = false;

            // EDL timecodes are read at a fixed 29.97 fps (1001/30000 s per frame); the file's own
            // rate is not read.
            spf = (1001.0 / 30000.0); // frame rate might become important in reading file values

            try
            {
                objReader = new StreamReader(m_projName);

                inpoint = outpoint = 0.0;

                while (true)
                {

                    sLine = objReader.ReadLine();
                    if (sLine == null)
                        break;

                    if (sLine == "" )
                        continue;

                    achar = sLine[0];
                    if (Char.IsDigit(achar))
                    {

                        // An event line needs at least six fields; fields 4 and 5 are the source
                        // in and out timecodes. A bad timecode keeps the previous times.
                        opstr = sLine.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                        if (opstr.Count() < 6)
                            continue;

                        double sTm, eTm;

                        sTm = GetTimecodeTime(opstr[4], spf);
                        eTm = GetTimecodeTime(opstr[5], spf);
                        if (sTm >= 0 && eTm >= 0)
                        {
                            inpoint = sTm;
                            outpoint = eTm;
                        }

                        bDoneHdr = true;
                        continue;
                    }
                        
                    else if (achar == '*' && bDoneHdr)
                    {

                        int foundcomm = sLine.IndexOf("* SOURCE FILE:", StringComparison.OrdinalIgnoreCase);
                        // The comment must start the line; an IndexOf above 0 means the text is
                        // somewhere inside, and that line is ignored.
                        if (foundcomm != 0)  // based at 0 its the first one
                            continue;

                        // 14 is the length of "* SOURCE FILE:", so what is left is the file name,
                        // trimmed later in FindPathToClip.
                        oneline2 = sLine.Substring(14);
                        if (string.IsNullOrEmpty(oneline2))
                            continue;

                        string path;
                        path = FindPathToClip(oneline2);

                        if (path==null)
                            continue;


                        use = new NLEClipInfo();
                        use.m_filespec = path;
                        use.m_in = inpoint;
                        use.m_out = outpoint;
                        m_ourClips.Add(use);

                        countr++;
                        inpoint = outpoint = 0d;
                        // One source line pairs with the last event before it; times reset so a
                        // second source line without a new event is not used.
                        bDoneHdr = false;
     
                        continue;
                    }
                        
                }

                objReader.Close();
            }
            catch
            {
                // Read errors return 0, not a negative code, and clips already added stay in the
                // list.
                return 0;
            }

            return countr;
        }

        //
        // will work with any of these file formats
        // given a filename string, searches for the existing full path name
        // using our list of fodlers beneath the original given root media directory
        private string FindPathToClip(string clipNam)
        {
            if (string.IsNullOrEmpty(clipNam))
                return null;

            try
            {

                string path;

                // Looks beside the project file first, then in media subfolders in listing order;
                // the first match wins. The media root itself is not searched, only its
                // subfolders.
                path = Path.Combine(m_projPath, clipNam.Trim());
                if (File.Exists(path))
                    return path;


                foreach (DirectoryInfo element in m_dirs)
                {
                    path = Path.Combine(element.FullName, clipNam.Trim());
                    if (File.Exists(path))
                        return path;
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        static private double GetFCPTime(string ts)
        {
            if (string.IsNullOrEmpty(ts))
                return 0d;

            string [] opstr; // string values from input
            // FCP times look like "1001/30000s" or "5s"; trailing 's' and spaces are trimmed and a
            // fraction is divided, e.g. "3003/30000s" is 0.1001s. A zero denominator or bad text
            // gives 0.
            string arg = ts.TrimEnd(tmsuffix);

            double opval;
            double numer, denom;
            bool bOk;

            if (arg.Contains("/"))
            {
                opstr = arg.Split(frac, StringSplitOptions.RemoveEmptyEntries);
                bOk = double.TryParse(opstr[0], out numer);
                bOk &= double.TryParse(opstr[1], out denom);
                if (bOk && denom != 0.0)
                    opval = numer / denom;
                else
                    opval = 0d;
            }
            else
            {
                bOk = double.TryParse(arg, out opval);
            }

            return opval;
        }
        //
        // timecode string to seconds in a double 
        //
        static private double GetTimecodeTime(string ts, double spf)
        {
            if (string.IsNullOrEmpty(ts))
                return -1d;

            // Expects HH:MM:SS:FF; ((HH*60)+MM)*60+SS plus FF frames times spf, e.g. 00:01:02:15
            // at 1001/30000 gives 62.5005s. Returns -1 for fewer than four parts or any
            // non-number.
            string[] opstr = ts.TrimEnd(tmsuffix).Split(tcseparator, StringSplitOptions.RemoveEmptyEntries);

            if (opstr.Count() < 4)
                return -1d;

            double outTm=0.0;
            int isnum;
            if (!int.TryParse(opstr[0], out isnum))
                return -1d;

            outTm = (outTm+isnum)* 60d;

            if (!int.TryParse(opstr[1], out isnum))
                return -1d;

            outTm = (outTm+isnum)* 60d;

            if (!int.TryParse(opstr[2], out isnum))
                return -1d;
            outTm += isnum;

            if (!int.TryParse(opstr[3], out isnum))
                return -1d;
            outTm += (isnum * spf);

            return outTm;
        }

        static private double DetermineInvRate(XElement re)
        {
            string hv;
            double TCspf = (1001.0 / 30000.0); // default-ish value

            if (re == null)
                return TCspf; // default value

            double denom, numer; 
            int baspr;
            
            if (!int.TryParse((string)re.Element("timebase"), out baspr))
                return TCspf;

            // Seconds per frame is 1/timebase, or 1001/(timebase*1000) when ntsc is "true", e.g.
            // timebase 30 with NTSC gives 1001/30000. A timebase of 0 gives infinity.
            numer = 1000d;
            denom = baspr * 1000d;

            hv = (string) re.Element("ntsc");
            if (hv != null && hv.ToLower() == "true")
            {
                numer = 1001d;
            }


            TCspf = numer / denom; // sec per frame

            return TCspf;
        }

        //
        // splits just the last 
        //
        static private string FilenameFromURL(string aUrl)
        {
            Uri ures;

            if (!Uri.TryCreate(aUrl, UriKind.Absolute, out ures))
                return null;

            string result;

            // Only a backslash splits the name, so a LocalPath without one is returned whole.
            int ndx = ures.LocalPath.LastIndexOf('\\');

            if (ndx > -1)
                result = ures.LocalPath.Substring(ndx + 1);
            else
                return ures.LocalPath;


            return result;
        }

        private int FindThisClip(string srchStr, bool bUseId = false)
        // finds a string within the list of filespec strings given
        {
            if (m_ourClips == null || m_ourClips.Count == 0)
                return -1;

            if (string.IsNullOrEmpty(srchStr))
                return -1;

            for (int ndx = 0; ndx < m_ourClips.Count; ndx++)
            {
                // With bUseId false nothing ever matches and -1 is returned; with true, either
                // filespec or id equal to the text matches.
                if (bUseId)
                {
                    if (m_ourClips[ndx].m_filespec == srchStr)
                        return ndx;
                    if (m_ourClips[ndx].m_id == srchStr)
                        return ndx;
                }
            }
            return -1;
        }

        private int FindExactMatch(NLEClipInfo arg)
        // finds an clip based on filespec and in and out time
        {
            if (m_ourClips == null || m_ourClips.Count == 0)
                return -1;

            for (int ndx = 0; ndx < m_ourClips.Count; ndx++)
            {
                // Times are compared exactly as doubles; both come from the same reader, so equal
                // inputs give equal values.
                if (m_ourClips[ndx].m_filespec != arg.m_filespec)
                    continue;
                if (m_ourClips[ndx].m_in != arg.m_in)
                    continue;
                if (m_ourClips[ndx].m_out != arg.m_out)
                    continue;
                return ndx;
            }
            return -1;
        }

    }
}
