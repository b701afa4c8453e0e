using System;
using System.Collections.Generic;
using System.Diagnostics;                //  StartInfo and Process
using System.IO;                         //  File
using System.Linq;                       //  Enumerable
using System.Threading;                  //  Thread for Main class
using System.Xml;                        //  XmlDocument
using System.Xml.Linq;                   //  XName, etc
using Components.UI.Config;
using Components.UI.Config.Config2;

namespace Modules2.ListMedia {
    ///<summary> 
    /// This class houses data and methods that belong to the session.  
    ///</summary>
    public class Session {
        public static readonly string CliplistIDFormat = "ClipList{0}";
        /// <summary>
        /// Only ClipList0 through ClipList15 are looked up; a cliplist with a higher index is never
        /// catalogued or sent.
        /// </summary>
        public static readonly int NumCliplists = 16; // while sticking with the assumption that there are this magic number of cliplists, performance for grabbing big cliplists is going to drop.
        private Show m_show;
        /// <summary>
        /// Keyed by cliplist id, so cataloguing the same id again replaces the earlier tree instead
        /// of adding a duplicate.
        /// </summary>
        private Dictionary<string, XElement> m_cliplist_dictionary = new Dictionary<string, XElement>();
        public Session(Show show) {
            m_show = show;
        }
        // produce the XML for the client
        public override string ToString() {
            XElement productionElt = new XElement("dir",
                                                  new XAttribute("name", m_show.Name),
                                                  new XAttribute("id", m_show.GUID)
                                                 );
            // Dictionary order is not guaranteed, so cliplists may come out in any order under the
            // session's dir element.
            foreach (XElement producitonCliplist in  m_cliplist_dictionary.Values){
                productionElt.Add(producitonCliplist);
            }
            
            return productionElt.ToString();
        } // --- end override string ToString()
        ///<summary> 
        /// This method catalogs all cliplists in the session.
        /// We're assuming that a fixed magic number of
        /// cliplists are available to be catalogued into an XML tree.
        ///</summary>
        public void CatalogAllCliplists(){
            // iterate through all the cliplists
            for (int v = 0; v < NumCliplists; v++) {
                // make string out of v in form for ClipList80
                string clientCliplistID = string.Format("ClipList{0}", v);
                // Cliplists that LoadState does not return are left out instead of producing an
                // empty dir.
                CatalogCliplist(clientCliplistID);
            }
        }
        ///<summary> 
        /// This method catalogs a cliplist by making a Session XML tree and 
        /// stores it in a dictionary, w/ the cl_id for the key ("ClipList80"); 
        ///</summary>
        public void CatalogCliplist (string cl_ID){
            // A null result means the cliplist could not be loaded; any entry already stored under
            // this id is kept.
            XElement entire_tree = TransformCliplistXML(cl_ID);
            if (entire_tree != null ){
                m_cliplist_dictionary[cl_ID] = entire_tree;
            }
        }
        ///<summary> 
        /// This method catalogs a cliplist by making a Session XML tree and 
        /// stores it in a dictionary, w/ the cl_id for the key ("ClipList80"); 
        ///</summary>
        public void CatalogCliplist (string cl_ID, XElement clElt){
            XElement entire_tree = TransformCliplistXML(cl_ID, clElt);
            if (entire_tree != null ){
                m_cliplist_dictionary[cl_ID] = entire_tree;
            }
        }
        public XElement TransformCliplistXML(string cl_ID) {
            // A null here means no saved state for this id, and the caller treats null as "skip".
            XElement clElt = m_show.LoadState(cl_ID);
            if (clElt == null) {
                return null;
            }

            return TransformCliplistXML(cl_ID, clElt);
        }
        public XElement TransformCliplistXML(string cl_ID, XElement clElt) {
            // <cliplist> has both name="ClipList80" and id="productionID"
            string name = clElt.Attribute("name").Value; 
            XElement cliplistElt = new XElement("dir",
                                                new XAttribute("id", cl_ID),
                                                new XAttribute("name", name)    ); 
            
            foreach (XElement clipElt in clElt.Elements("clip")) {
                // Any exception in one clip, such as a missing id, path or alias attribute, drops
                // only that clip; the others are still listed.
                try{
                    string cl_id         = clipElt.Attribute("id").Value;
                    double in_tc         = (double?)clipElt.Attribute("in")          ?? -1;
                    double out_tc        = (double?)clipElt.Attribute("out")         ?? -1;
                    double frame_rate    = (double?)clipElt.Attribute("frame_rate")  ?? 0;
                    // A missing in or out defaults to -1 and a missing frame_rate to 0, so any of
                    // them being absent fails this check.
                    if (in_tc < 0 || out_tc < 0 || frame_rate < 1) {
                        continue; // skip ill-formed clips
                    }
                    // Without a start attribute the offset base is the in point, so "in" comes out
                    // as 0 ticks.
                    double start_tc = (double?)clipElt.Attribute("start") ?? in_tc;
                    
                    // Seconds relative to start become 100 ns TimeSpan ticks: in=12.5, start=10
                    // gives 2.5 s, which is 25000000 ticks.
                    long in_tc_ticks = (long)((in_tc - start_tc) * 10000000);
                    long out_tc_ticks;
                    // An out of double.MaxValue marks an open end; multiplying it would overflow
                    // the long cast, so it maps to long.MaxValue.
                    if (out_tc < double.MaxValue) {
                        out_tc_ticks = (long)((out_tc - start_tc) * 10000000);
                    } else {
                        out_tc_ticks = long.MaxValue;
                    }
                    int track = (int?)clipElt.Attribute("track") ?? -1;
                    // A missing or non-positive track marks a single-file clip; a track of 1 or
                    // more marks a multi-track clip.
                    if (track < 1) {
                        // single clip
                        string pathFromBackend = clipElt.Attribute("path").Value;

                         string path = TransformPath(pathFromBackend);    
                        // Web paths and paths the show cannot map come back null and the clip is
                        // skipped.
                        if (String.IsNullOrEmpty(path)) {
                            continue; // can't find this clip, so move on
                        }
                        DateTime creationDate = File.GetCreationTime(path);

                        string alias = "";
                        XElement markerElt = clipElt.Element("setting");
                        if (markerElt != null) {
                            alias = markerElt.Attribute("alias").Value;
                        }
                        XElement tranformedClipElt = new XElement("clip",
                                                            new XAttribute("id", cl_id),
                                                            new XAttribute("path", path),
                                                            new XAttribute("creation_date", creationDate),
                                                            new XAttribute("in", in_tc_ticks),
                                                            new XAttribute("out", out_tc_ticks),
                                                            new XAttribute("comment", alias),
                                                            new XAttribute("in_tc", in_tc),
                                                            new XAttribute("out_tc", out_tc)
                                                           );
                        cliplistElt.Add(tranformedClipElt);
                        continue; // next clip
                    }
                    // multiple clip
                    if (out_tc - in_tc < 2 / frame_rate) {
                        // multiple clip, but with one frame?  We can skip this as it's an ill-formed clip.
                        continue; // next clip
                    }
                    double end_tc = (double?)clipElt.Attribute("end") ?? out_tc;
                    
                    XElement transformedeMultipleClipElt = new XElement("multi_clip",
                                                            new XAttribute("id", cl_id),
                                                            new XAttribute("frame_rate", frame_rate),
                                                            new XAttribute("start_tc", start_tc),
                                                            new XAttribute("end_tc", end_tc),
                                                            new XAttribute("in_tc", in_tc),
                                                            new XAttribute("out_tc", out_tc),
                                                            new XAttribute("track", track)
                                                           );
                    // iterate through the track labels
                    IEnumerable<XElement> settingElts = clipElt.Elements("setting");
                    // Segment numbers start at 1 and go up for every setting element, even when
                    // its path is null, so ids match the setting's position.
                    int segment = 1;
                    foreach(XElement markerElt in settingElts) {
                        // we will no longer replace path with Windows path here but read the path from the backend
                        string path = m_show.ToNativePath(segment, track);
                        
                        
                       // A segment with no native path is left out, but its number is still used
                       // up.
                       if (path != null) {
                            string segment_id = cl_id + "-" + segment;
                            string alias = markerElt.Attribute("alias").Value;

                            transformedeMultipleClipElt.Add(new XElement("clip",
                                                                         new XAttribute("id", segment_id),
                                                                         new XAttribute("path", path),
                                                                         new XAttribute("in", in_tc_ticks),
                                                                         new XAttribute("out", out_tc_ticks),
                                                                         new XAttribute("comment", alias)
                                                                        )
                                           );
                        }
                        segment++;
                    } // end foreach(XElement markerElt in settingElts)
                    
                    // A multi clip with no resolvable segment is not emitted at all.
                    if (transformedeMultipleClipElt.HasElements) {
                        cliplistElt.Add(transformedeMultipleClipElt);
                    }
               
                }catch{
                    // do nothing
                }
            } // end foreach (XElement clipElt) in cliplistElt.Elements("clip"))
            return cliplistElt;
        }
        private string TransformPath(string path) {

             // Any path beginning with "http" is rejected before native mapping.
             if (path.StartsWith("http")){
                return null; // we don't currently support playlists on web media
             }
            // Starts as an error so that the result counts only if ToNativePath clears the flag.
            bool bErr = true;
            string result = m_show.ToNativePath(path, out bErr);
            if (bErr ) {
                result = null;
            }
            return result;
        }
    } // ---- end class Session
}// ---- end namespace Modules2.ListMedia
