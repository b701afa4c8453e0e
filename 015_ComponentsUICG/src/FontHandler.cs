/*
 * Lazily builds one shared, process-wide list of the fonts that GDIFontHandler supplies, copied
 * into an observable collection. The private constructor runs only through Instance, under a
 * double-checked lock, so the copy happens once, on first access. Failures are written to debug
 * output and never thrown, so the collection can end up empty or missing entries. FontCollection
 * hands every caller the same live collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Processing.Text.CLR;
using FrameWork.Win32Utilities;
using Components.UI.CG.GDI;

namespace Components.UI.CG{
    public sealed class FontHandler {
        private FontHandler() {
            allfonts = new ObservableCollection<MappedFont>();

            try {

                // A null handler or a null font map leaves the collection empty, and the cause
                // goes to debug output.
                GDIFontHandler handler = GDIFontHandler.GetHandler();
                if (handler == null) {
                    Utilities.FrameworkDebugOutput("CG.GDI.GDIFontHandler.GetHandler() returned null");
                }
                else {
                    if (handler.Fonts() == null) {
                        Utilities.FrameworkDebugOutput("GDIFontHandler.Fonts() returned null");
                    }
                    else {

                        foreach (MappedFont f in handler.Fonts().Values) {
                            // Each Add has its own try, so one failing font is logged by name and
                            // the loop goes on with the rest.
                            try {
                                allfonts.Add(f);
                            }
                            catch { 
                                Utilities.FrameworkDebugOutput("Single Font List Create failure."); 
                                if (f != null) {
                                    if (!string.IsNullOrEmpty(f.GDIName)) {
                                        Utilities.FrameworkDebugOutput("Font: " + f.GDIName);
                                    }
                                }
                                else {
                                    Utilities.FrameworkDebugOutput("MappedFont is null");
                                }
                            }
                        }
                    }
                }
            }
            catch {
                Utilities.FrameworkDebugOutput("Font List Create failure. GDI font mapping aborted.");
            }
        }
        
        /// <summary>
        /// The field is volatile so that the unlocked null check in Instance sees a fully built
        /// object written by another thread.
        /// </summary>
        private static volatile FontHandler instance;
        private static object syncRoot = new Object();
        
        public static FontHandler Instance {
            get {
                if (instance == null) {
                    lock (syncRoot) {
                        // The second check stops a thread that waited on the lock from building a
                        // second instance after the first thread finished.
                        if (instance == null)
                            instance = new FontHandler();
                    }
                }

                return instance;
            }
        }

        private ObservableCollection<MappedFont> allfonts;
        /// <summary>
        /// The same instance goes to every caller, so a change made by one caller is seen by all.
        /// </summary>
        public ObservableCollection<MappedFont> FontCollection() {return allfonts;}
    }
}
