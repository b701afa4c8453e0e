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
using FrameWork.Communication3.CLR;

namespace Modules2.ListMedia {
	
    ///<summary> a trivial module, let's get this working before we grow it </summary>
	public class Module : CommunicationsServerInterface {
		/// <summary>
		/// Listings are always sent to the web server's command endpoint.
		/// </summary>
		private const string UI_SENDPOINT = "HttpServer:command";
        private Server m_svr;
        private AutoResetEvent m_event_exit;
        
        // overall root element to house all the session elements
        // <directories>    
        private XElement m_xlRoot = new XElement("directories"); // your filesystem XML formatted object
        
        public Module(string my_xml_svr_name) {
            m_event_exit = new AutoResetEvent(false);
            m_svr= new FrameWork.Communication3.CLR.Server(my_xml_svr_name, this);
        }
        ///<summary> lifted eventually from NLE </summary>
        public override void ProcessXml(Xml p_msg) {
            // Messages other than "exit" and "config" are ignored; a malformed message throws out
            // of this handler.
            XElement xl = XElement.Parse(p_msg.GetDataString());
            if( xl.Name == "exit" ) {
                m_event_exit.Set();
            }else if( xl.Name == "config" ) {
                ProcessConfigXML( xl );
            }
        }
        ///<summary> Lifted from older code like XmlSwitcherServer.wait_for_exit_signal() </summary> 
        public void wait_for_exit_signal() {
            m_event_exit.WaitOne();
        }
		///<summary> private method copied more-or-less verbatim from ListMedia.cs </summary>
		private string PathOnly(string fqfn){
			string result = fqfn;
			// Paths under %AppDir% lose only that prefix and keep the rest relative.
			if (fqfn.Contains("%AppDir%\\")) {
				result = fqfn.Replace("%AppDir%\\", "");
				return result;
			}
            // Strips the drive root so the remainder can be appended to each drive's root:
            // D:\media\clips becomes media\clips.
            result = fqfn.Replace(Path.GetPathRoot(fqfn), "");
            return result;
		}
         ///<summary> processes the xml file that includes the directories to use </summary>
       private void ProcessConfigXML (XElement tree){
            XElement directoriesElement = tree.Element("directories");
            if (directoriesElement == null) { return; } // do nothing
            // used in tests, and should be used in building click-lists, to note the source directory.
            string session_name = tree.Attribute("session_name").Value; 
            Dictionary<string, string> dict = new Dictionary<string, string>();
            try {
                // Each tag is optional; a missing dir or attribute throws inside its own try
                // block, and that category is skipped.
                dict.Add(
                         "clips",
                         PathOnly( 
                                  directoriesElement.Descendants("dir").First( 
                                                                              node => node.Attribute("tag").Value == "clips" 
                                                                             ).Attribute("path").Value
                                 ));
            }catch (Exception e) {
                //  don't log this, it's expected if user hasn't checked out directories!
            }
            try {
                dict.Add(
                         "stills",
                         PathOnly( 
                                  directoriesElement.Descendants("dir").First( 
                                                                              node => node.Attribute("tag").Value == "stills" 
                                                                             ).Attribute("path").Value
                                 ));
            }catch (Exception e) {
                //  don't log this, it's expected if user hasn't checked out directories!
            }
            try {
                dict.Add(
                         "audio", 
                         PathOnly( 
                                  directoriesElement.Descendants("dir").First( 
                                                                              node => node.Attribute("tag").Value == "audio" 
                                                                             ).Attribute("path").Value
                                 ));
            }catch (Exception e) {
                //  don't log this, it's expected if user hasn't checked out directories!
            }
            try {
                dict.Add( 
                         "sessions", 
                         PathOnly( 
                                  directoriesElement.Descendants("dir").First( 
                                                                              node => node.Attribute("tag").Value == "sessions" 
                                                                             ).Attribute("path").Value
                                 ));
            }catch (Exception e) {
                //  don't log this, it's expected if user hasn't checked out directories!
            }
            
            Dictionary<string, List<string>> extensions = new Dictionary<string, List<string>>();
            
            extensions.Add( "clips", new List<string>{ ".mpg", ".mpeg", ".mp4", ".wmv", ".avi"} );
            extensions.Add( "stills", new List<string>{ ".bmp", ".jpg", ".jpeg", ".png", ".tiff", ".gif" });
            extensions.Add( "audio", new List<string>{ ".mp3", ".wma", ".wav", ".ogg" }); 
            
            
            // get stats regarding the systems drives
            DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            m_xlRoot.RemoveAll();
            try 
            {
                // The same relative folder is searched on every ready drive, so matching files on
                // several drives are all listed.
                foreach (DriveInfo drv in drives)   
                {   
                    if (drv.IsReady) 
                    {
                        // first go through media paths
                        // traverse the filepath and look for media files
                        if (dict.ContainsKey("clips")) {
                            TraversePath(m_xlRoot, "video", extensions["clips"], drv.RootDirectory + dict["clips"] );
                        }
                        if (dict.ContainsKey("stills")) {
                            TraversePath(m_xlRoot, "still", extensions["stills"], drv.RootDirectory + dict["stills"] );
                        }
                        if (dict.ContainsKey("audio")) {
                            TraversePath(m_xlRoot, "audio", extensions["audio"], drv.RootDirectory + dict["audio"] );        
                        }
                        // now go through the session folders under the sessions local path (e.g. D:\3play\sessions)
                        // deal with annoying cases where the user may have already specified 3play as part of the path
                        if (dict.ContainsKey("sessions")) {
                            string sessionPath;
                            // The match ignores case, so a lowercase "3play\" is recognised too.
                            if ( dict["sessions"].ToUpperInvariant().Contains("3PLAY\\") ) {
                                sessionPath = drv.RootDirectory + dict["sessions"];
	                        }else {
	                            sessionPath = drv.RootDirectory + "3PLAY\\"+dict["sessions"] ;
	                        }
                            try {
                                foreach (string parentDir in (Directory.Exists(sessionPath) ? Directory.GetDirectories(sessionPath ) : new string[0]) ) {
                            	    // there should be a file show_data.xml otherwse, it's not a session folder
                                    if (Directory.GetFiles(parentDir , "show_data.xml").Length == 1 ){
                            		    Components.UI.Config.Config2.Show show = Show.Load(sessionPath, Path.GetFileName(parentDir));
									    if (show != null){
										    Session session = new Session(show);
                                            session.CatalogAllCliplists();
	                            		    m_xlRoot.Add(XElement.Parse(session.ToString() ));
	                            	    }
                        		    }
                                }
                            }catch (Exception e){
                                // Any other failure on a drive ends the whole scan here,
                                // and the outer catch then swallows the error, so nothing is sent.
                                throw new DirectoryNotFoundException("The exception occurred if the directory or a file cannot be found in a drive", e);  //   Handle the exception.  This prose copied from the Microsoft docs! //
                            }
                        }
                    }
                }
                // Sent once, after all drives, so a failure on any drive before this point
                // suppresses the whole listing.
                Send(m_xlRoot.ToString(), UI_SENDPOINT);
            }catch(Exception e){
            }
        }
        ///<summary> Recursively adds an element for every file under path that has one of the given extensions </summary>
        private void TraversePath( XElement xl, string node_type, List<string> lExt, string path){
            try {
                foreach (string extensionString in lExt ) {  
                    // A pattern such as "*.jpg" can also match longer extensions through the
                    // short-name rules; matching is case-insensitive on Windows.
                    string[] files = Directory.GetFiles(path, "*"+extensionString);
                    if (files.Length > 0) {
                        foreach (var thing in files) {
                            FileInfo fi = new FileInfo(thing);
                            XElement xle = new XElement( node_type,
                                                        new XAttribute("id","x"),
                                                        new XAttribute("path", fi.FullName),
                                                        new XAttribute("creationd_date", fi.CreationTimeUtc)
                                                       );
                            xl.Add(xle);
                        }
                     }
                }
               
                // Recursion has no depth limit; an access error in one folder ends the search of
                // that folder and its remaining subfolders only.
                string[] directories = Directory.GetDirectories(path);
                foreach (string directory in directories) {
                    TraversePath(xl, node_type, lExt, directory);
                }
            }catch(Exception e){
                // do nothing with to much subdirectory
            }
        }
        ///<summary>
        ///  Sends a Valid XML to the endpoint specified.
        ///</summary>
        public static void Send( string xmlData, string endPoint ) {
            // Empty data or endpoint is dropped without sending anything.
            if( String.IsNullOrEmpty(endPoint) ) {
                return;
            }
            if( String.IsNullOrEmpty(xmlData) ) {
                return;
            }

            using( Xml xml = new Xml(xmlData) ) {
                xml.Send(endPoint);
            }
        }
	} // ---- end class Module
}// ---- end namespace Modules2.ListMedia
