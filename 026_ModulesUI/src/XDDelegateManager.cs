using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

using FrameWork.Win32Utilities;
using FrameWork.Versions.Base.CLR;
using Components.UI.Shortcuts;
using Components.UI.Record;

namespace Modules.UI
{
    using FrameWork.Communication.CLR;
    using Delegate = Components.UI.Shortcuts.Delegate;

    public class XDDelegateManager
    {
       
        /// <summary>
        /// Lazily created on first call to InitXDDelegateManager; the check is not locked, so first
        /// use is expected from one thread.
        /// </summary>
        private static XDDelegateManager m_XDDelegateManagerSingleton = null;

        public static XDDelegateManager InitXDDelegateManager()
        {
           if(m_XDDelegateManagerSingleton == null)
           {
              m_XDDelegateManagerSingleton = new XDDelegateManager();
           }
           return m_XDDelegateManagerSingleton;
        }

        public List<Delegate> DelegateList { get { return m_delegateList; } }
        public DdrKeyboardFocusFilter DdrKeyboardFocusFilter { get { return m_ddrKeyboardFocusFilter; } }
        public ProductSurfaceDelegate ProductSurfaceDelegate { get { return m_productSurfaceDelegate; } }

        public SurfaceMenu SurfaceMenu { get { return m_surfaceMenu; } set { m_surfaceMenu = value; } }

        public readonly string[] TransitionOptions = { "_background", 
                                                         "_dsk1", 
                                                         "_dsk2",
                                                         "_dsk3",
                                                         "_dsk4"};

        public readonly string[] TransitionDelegates =  {"main",
                                                           "v1",
                                                           "v2",
                                                           "v3",
                                                           "v4",
                                                           "v5",
                                                           "v6",
                                                           "v7",
                                                           "v8",
                                                           "previz"};

        private SurfaceMenu m_surfaceMenu = null;
        private ProductSurfaceDelegate m_productSurfaceDelegate = null;
        private DdrKeyboardFocusFilter m_ddrKeyboardFocusFilter = new DdrKeyboardFocusFilter();
        private LegacySourceNameFilter m_legacySourceNameFilter = new LegacySourceNameFilter();
        private List<Delegate> m_delegateList = new List<Delegate>();
        private List<Delegate> m_transitionDelegateList = new List<Delegate>();
        private List<GeminiKeypad> m_geminiKeypads = new List<GeminiKeypad>();
        
        private XDDelegateManager()
        {
            // The product surface delegate is created unless the setting is exactly "false" (any
            // case), so a missing or empty setting still enables it.
            if (!String.Equals(FrameWork.Versions.CLR.Access.Setting("/surface/uses_product_surface_delegate"), false.ToString(), StringComparison.OrdinalIgnoreCase))
                m_productSurfaceDelegate = new ProductSurfaceDelegate();

            // The surface menu is the opposite: created only when the setting reads "true" (any
            // case).
            if (String.Equals(FrameWork.Versions.CLR.Access.Setting("/surface/uses_surface_menu"),
                true.ToString(), StringComparison.OrdinalIgnoreCase))
                    m_surfaceMenu = new SurfaceMenu();

            VirtualInputsDelegate virtualinputs_del = new VirtualInputsDelegate("virtualinputs");

            VirtualInputsDelegate strip1 = null;
            VirtualInputsDelegate strip2 = null;
            VirtualInputsDelegate strip3 = null;
            VirtualInputsDelegate strip4 = null;

            MainTransitionDelegate mainTransitionDel = new MainTransitionDelegate();
            Swit45Delegate swit45TransitionDel = new Swit45Delegate();
            
            m_delegateList.Add(new AuxBusDelegate());

            {
                JoystickDelegate joyDel = new JoystickDelegate();
                m_delegateList.Add(joyDel);
                m_delegateList.Add(new JoystickModeDelegate(joyDel));
                m_delegateList.Add(new JoystickDelegateLC11());
            }

            // The numbers 1 and 2 tie each joystick to the PTZ delegate of the same index below,
            // through its ModeDelegate.
            GeminiJoystickDelegate joyDelLeft = new GeminiJoystickDelegate(1);
            GeminiJoystickDelegate joyDelRight = new GeminiJoystickDelegate(2);
            m_delegateList.Add(joyDelLeft);
            m_delegateList.Add(joyDelRight);

            {
                m_delegateList.Add(new MediaDelegate("media"));
                m_delegateList.Add(new MediaDelegate("media2"));
            }

            m_delegateList.Add(new TimewarpDelegate());

            m_delegateList.Add(virtualinputs_del);
            {
                var producttype = FrameWork.Versions.CLR.Access.ProductType();
                // Strip delegates exist only on the two strip switcher product types; elsewhere
                // strip1 to strip4 stay null and the strip loop below is skipped.
                bool is_strip_switcher = producttype == ProductType.StripSwitcher2Row || producttype == ProductType.StripSwitcher3Row;
           
                if (is_strip_switcher) {
                    strip1 = new VirtualInputsDelegate("strip1", 1);
                    strip2 = new VirtualInputsDelegate("strip2", 2);
                    strip3 = new VirtualInputsDelegate("strip3", 3);
                    strip4 = new VirtualInputsDelegate("strip4", 4);

                    m_delegateList.Add(strip1);
                    m_delegateList.Add(strip2);
                    m_delegateList.Add(strip3);
                    m_delegateList.Add(strip4);
                }
            }
            m_delegateList.Add(new ShatnerDelegate());
            m_delegateList.Add(swit45TransitionDel);
            m_delegateList.Add(new PtzDelegate("ptzs"));

            m_delegateList.Add(new PtzDelegate("ptz", 1, joyDelLeft.ModeDelegate));
            m_delegateList.Add(new PtzDelegate("ptz", 2, joyDelRight.ModeDelegate));
            
            m_delegateList.Add(mainTransitionDel);

            // Both lists must exist before the loop adds every non-main transition delegate to
            // them.
            mainTransitionDel.TransitionDelegatesOnMes = new List<TransitionDelegate>();
            swit45TransitionDel.TransitionDelegatesOnMes = new List<TransitionDelegate>();
        
            // One transition delegate per view, each with five layers named view plus option, for
            // example "v3" gives "v3_background", "v3_dsk1" through "v3_dsk4".
            foreach (String dst in TransitionDelegates)
            {
                String[] table_layers = new String[TransitionOptions.Count()];
                
                for (int i = 0; i < TransitionOptions.Count(); i++)
                {
                    table_layers[i] = dst + TransitionOptions[i];
                }

                TransitionDelegate t_del = new TransitionDelegate(dst, table_layers);

                m_delegateList.Add(t_del);
                m_transitionDelegateList.Add(t_del);

                DskRowDelegate dskrowdel = new DskRowDelegate(dst + "_dskrow");
                m_delegateList.Add(dskrowdel);

                // The main view is set as TransitionDelegateOnMain and gets only rows A and B;
                // every other view goes onto the ME lists, gets rows A to D plus a combined
                // toggle, and is driven by the virtual inputs delegate.
                if (String.Equals(dst, "main", StringComparison.OrdinalIgnoreCase)) {
                    mainTransitionDel.TransitionDelegateOnMain = t_del;
                    swit45TransitionDel.TransitionDelegateOnMain = t_del;

                    // These toggles are built but not added to the delegate list.
                    RowToggleDelegate rtac = new RowToggleDelegate(dst + "_rowtoggle_ac", new[]{"_a"}, "_rowtoggle_ac");
                    RowToggleDelegate rtbd = new RowToggleDelegate(dst + "_rowtoggle_bd", new[]{"_b"}, "_rowtoggle_bd");
                } 
                else 
                {
                    mainTransitionDel.TransitionDelegatesOnMes.Add(t_del);
                    swit45TransitionDel.TransitionDelegatesOnMes.Add(t_del);

                    RowToggleDelegate rtac = new RowToggleDelegate(dst + "_rowtoggle_ac", new [] {"_a", "_c"}, "_rowtoggle_ac");
                    RowToggleDelegate rtbd = new RowToggleDelegate(dst + "_rowtoggle_bd", new [] {"_b", "_d"}, "_rowtoggle_bd");
                    GeminiRowToggleDelegate rtacbd = new GeminiRowToggleDelegate(dst + "_rowtoggle_acbd", new [] {"_a", "_c", "_b", "_d"}, "_rowtoggle_acbd");

                    m_delegateList.Add(rtac);
                    m_delegateList.Add(rtbd);
                    m_delegateList.Add(rtacbd);

                    virtualinputs_del.TransDelegates.Add(t_del);
                }
            }
            

            // Each strip gets its own full set of ten transition delegates, also added to
            // m_transitionDelegateList so AddSwitcher binds them by prefix alongside the non-strip
            // ones.
            if (strip1 != null && strip2 != null && strip3 != null && strip4 != null && strip1 != null) 
            {
			    new[]{strip1,strip2,strip3,strip4}.ForEach(strip_del => {
                    foreach (String dst in TransitionDelegates) {
                        String[] table_layers = new String[TransitionOptions.Count()];
                
                        for (int i = 0; i < TransitionOptions.Count(); i++) {
                            table_layers[i] = dst + TransitionOptions[i];
                        }

                        TransitionDelegate t_del = new TransitionDelegate(dst, table_layers, IsStripe: true);

                        m_delegateList.Add(t_del);
                        m_transitionDelegateList.Add(t_del);

                        strip_del.TransDelegates.Add(t_del);
                    }
                });
            }

            // The boolean differs between keypads 3 and 4 and keypad 2.
            m_geminiKeypads.Add(new GeminiKeypad("geminikeypad3", "Gemini Keypad 3", true));
            m_geminiKeypads.Add(new GeminiKeypad("geminikeypad4", "Gemini Keypad 4", true));
            m_geminiKeypads.Add(new GeminiKeypad("geminikeypad2", "Gemini Keypad 2", false));
        }

        /// <summary>
        /// Binds the view model to every transition delegate whose prefix equals the switcher name,
        /// ignoring case; with strips there may be several matches, and a name with no match
        /// changes nothing.
        /// </summary>
        public void AddSwitcher(Components.UI.Switcher.ISwitcherViewModel spane)
        {
            string spaneName = spane.SwitcherName.ToString();
            foreach (TransitionDelegate td in m_transitionDelegateList)
            {

                if (td.Prefix.Equals(spaneName, StringComparison.OrdinalIgnoreCase))
                {
                    td.SwitcherViewModel = spane;
                }
            }
        }
    }
}
