using System;
using System.Diagnostics;                //  StartInfo and Process
using System.IO;                         //  File
using Components.UI.Config;
using Components.UI.Config.Config2;
using System.Linq;                       //  Enumerable
using System.Threading;                  //  Thread for Main class
using System.Xml;                        //  XmlDocument
using System.Xml.Linq;                   //  XName, etc
using FrameWork.Communication3.CLR;

namespace Modules2.ListMedia {
    ///<summary> Inaccurately, this is the static class responsible for launching a module </summary>
	public class Main {
		/// <summary>
		/// STAThread has effect only on an entry point, not on a method called from elsewhere.
		/// </summary>
		[STAThread]   // vestigal code from when an exe was founda legitimate thing to launch
		public static void zennonia_launch(string param){
			// Malformed XML throws here, before any module is created.
			XElement paramXML = XElement.Parse(param);
			
			string name = null;
            foreach ( var e in paramXML.Elements() ) {
            	// If more than one command input is present, the last one wins; with none, name
            	// stays null when the module is constructed.
            	if ( e.Name == "input" ) {
            		string tempType = e.Attribute("type").Value;
            		if ( !String.IsNullOrEmpty(tempType) && tempType == "command" ) {
            			name = e.Attribute("name").Value;
            		}
            	}
            }
            
            Module module = new Module(name); 
			
			// Blocks the calling thread until an "exit" message arrives.
			module.wait_for_exit_signal();
		} // ---- end zennonia_launch()
	} // ---- end class Main
}// ---- end namespace Modules2.ListMedia
