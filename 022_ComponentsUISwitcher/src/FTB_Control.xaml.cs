/*
 * Hosts a T-bar object, created only at run time, and acts as a shortcut provider. The T-bar is
 * the nested dskTBar class, which holds the taken, taking and reverse flags and a position.
 * Setting the position raises PositionChanged with the old and new values. Take and TakeAuto raise
 * TakePushed and AutoTakePushed, and their arguments carry both the T-bar and this control. As a
 * shortcut provider it has the fixed prefix "ftb" and no children or commands, and its parent
 * provider is stored through ShortcutsManager rather than in a field.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;
using Components.UI.Services.Interfaces.Entities;
using System.Xml.Linq;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services.Views;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Interaction logic for FTB_Control.xaml
    /// </summary>
    public partial class FTB_Control : UserControl, IFTB, ITBarSupport, IPreviewModeSupport, IShortcutProvider
    {
        private readonly dskTBar _tbar;

        public FTB_Control()
        {
            // In the designer _tbar is left null, so TBar returns null there. At run time the
            // T-bar exists before InitializeComponent runs, so XAML-triggered code can already
            // reach it.
            if (!DesignerProperties.GetIsInDesignMode(this)) { _tbar = new dskTBar(this); }
            InitializeComponent();
        }

        public bool PreviewMode { get; set; }

        public ITBar TBar
        {
            get { return _tbar; }
        }

        public XElement SaveState()
        {
            return null;
        }

        public void LoadState(XElement dskElement)
        {
        }

        #region Nested type: dskTBar

        /// <summary>
        /// Deriving from DependencyObject ties instances to the creating thread's dispatcher; the
        /// T-bar state itself is kept in plain fields, not dependency properties.
        /// </summary>
        private class dskTBar : System.Windows.DependencyObject, ITBar
        {
            private double _position;
            private bool _hasTaken;
            private bool _isTaking;
            private bool _isReverse;

            protected internal dskTBar(FTB_Control ftb)
            {
                FTB = ftb;
            }

            public FTB_Control FTB { get; private set; }

            #region ITBar Members

            public bool HasTaken
            {
                get { return _hasTaken; }
                set
                {
                    _hasTaken = value;
                }
            }

            public bool IsTaking
            {
                get { return _isTaking; }
                set
                {
                    _isTaking = value;
                }
            }

            public bool IsReverse
            {
                get { return _isReverse; }
                set
                {
                    _isReverse = value;
                }
            }

            public double Position
            {
                get { return _position; }
                set
                {
                    // The arguments are built before _position is overwritten so they capture the
                    // previous value: moving from 0.25 to 0.5 reports old 0.25 and new 0.5. There
                    // is no equality check, so assigning the current value still raises the event.
                    PositionChangedEventArgs args = new PositionChangedEventArgs(_position, value);
                    _position = value;
                    if (PositionChanged != null)
                        PositionChanged(this, args);
                }
            }

            public event EventHandler StatusChanged;

            protected virtual void OnStatusChanged()
            {
                if (StatusChanged != null)
                    StatusChanged(this, new EventArgs());
            }

            public event EventHandler<TBarEventArgs> TakePushed;

            protected virtual void OnTakePushed()
            {
                // Subscribers receive the T-bar and its owning FTB_Control through TBarEventArgs.
                if (TakePushed != null)
                    TakePushed(this, new TBarEventArgs(this, FTB));
            }

            public event EventHandler<TBarEventArgs> AutoTakePushed;

            protected virtual void OnAutoTakePushed()
            {
                if (AutoTakePushed != null)
                    AutoTakePushed(this, new TBarEventArgs(this, FTB));
            }

            /// <summary>
            /// Take and TakeAuto are protected internal so other code in this assembly can simulate
            /// a button push without touching the events directly.
            /// </summary>
            protected internal void Take()
            {
                OnTakePushed();
            }

            protected internal void TakeAuto()
            {
                OnAutoTakePushed();
            }

            public event EventHandler<PositionChangedEventArgs> PositionChanged;

            public event EventHandler RehearsalStopped;

            protected virtual void OnRehearsalStopped()
            {
                // Copying the delegate to a local first means an unsubscribe between the null
                // check and the call cannot leave a null delegate to invoke; the event is raised
                // with null arguments.
                var handler = RehearsalStopped;
                if (handler != null) handler(this, null);
            }

            #endregion
        }

        #endregion
        
        #region IShortcutProvider Members

        public IShortcutProvider ParentShortcutsProvider
        {
            get { return ShortcutsManager.GetParent(this); }
            set { ShortcutsManager.SetParent(this, value); }
        }

        public string ShortcutPrefix
        {
            // The prefix is fixed, and assignments are accepted but ignored.
            get { return "ftb"; }
            set { }
        }

        public IShortcutsService ShortcutsService { get; set; }

        public IShortcutProvider[] ShortcutProviderChildren
        {
            // A new empty array is returned on each access, so callers can't alter shared state
            // through it.
            get { return new IShortcutProvider[0]; }
        }

        public ICommand[] Commands
        {
            get { return new ICommand[0]; }
        }

        public void ShortcutsRegisterBegin()
        {
        }

        public void ShortcutsRegisterEnd()
        {
        }

        #endregion
    }
}
