/*
 * Tracks the iso monitor layouts on screen. It relays their config, output-config and grab
 * requests to its own subscribers, and gives each monitor the deck and timecode controls
 * registered for its switcher column. A layout joins the list in OnIsoMonitorInitialized, where
 * its events are wired and ProcessMonitorIndexChanged fills in its overlords, iso type, input and
 * network source. That processing runs again whenever the monitor's switcher index changes.
 * OnIsoMonitorUnloaded undoes the wiring. Overlords are kept in two arrays indexed by column
 * number, so they can be registered before or after the monitors that use them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Config;
using Framework.UI.Controls;
using Framework.UI.Controls.Scopes;
using Framework.UI.Controls.Styles;
using Framework.UI.Debug;
using Framework.UI.Video;
using Framework.UI.Video.Switcher;
using Framework.UI.Video.Switcher.DisplaySettings;

using Components.UI.Controls;
using Components.UI.IsoMonitors;
using Components.UI.LiveSetControls;
using Components.UI.Switcher;
using Components.UI.VideoControls;


namespace Modules.UI
{
    /// <summary>
    /// Exposes the shared column list and raises PropertyChanged for "Columns" whenever that list's
    /// collection changes.
    /// </summary>
    public class IsoManager : INotifyPropertyChanged

    {
        /// <summary>
        /// Raised if any PropertyChanged events are requested
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Main window cast to TCHDLive in the constructor. It attaches and removes OpenGL previews
        /// and recomputes monitor sizes on tab changes and splitter drags.
        /// </summary>
        protected TCHDLive m_Parent = null;
        /// <summary>
        /// Each read fetches the shared list again rather than caching it.
        /// </summary>
        public ColumnList Columns { get { return ColumnList.GetColumnList(); } }
        public List<IsoMonitorLayout> IsoMonitors { get; set; }

        public bool HasBeenLoaded { get; set; }

        public ToggleButton[] Gears { get; set; }
        public TimeCodeDisplay[] TimeCodeDisplays { get; set; }

        /// <summary>
        /// Indexed by column number and sized to the column count at construction. Every write and
        /// read checks the index against that length first.
        /// </summary>
        private IHasDeck[] m_deckOverlords = null;


        // Overlords are apparently referenced by column number, which is handy because the IsoDisplayers know which
        // column they are on. However, index is defined by I/O column in the switcher, and NOT in the order they
        // appear on the UI. Therefore, overlords are mapped by INPUT number
        private TimeCodeDisplay[] m_timecodeOverlords = null;

        protected ScopesVisual m_ScopesVisual = null;
        public ScopesVisual ScopesVisual
        {
            get { return m_ScopesVisual; }
            set { m_ScopesVisual = value;  }
        }

        /// <summary>
        /// Pending preview count. OnPreviewLoaded lowers it only while it is positive, so
        /// AllIsosLoaded fires once, on the step from 1 to 0.
        /// </summary>
        protected int m_MonitorsToLoad = 0;



        public event EventHandler AllIsosLoaded;
        public event EventHandler RequestOutputConfig;
        public event EventHandler<RequestIsoConfigArgs> RequestConfig;
        public event EventHandler<GrabArgs> RequestGrab;
        
        
        
        /// <summary>
        /// Both overlord arrays are sized once here from the current column count; OnColumnsChanged
        /// does not resize them. MainWindow is a dispatcher-bound WPF property, which is why the
        /// read goes through InvokeIfNecessary.
        /// </summary>
        public IsoManager()
        {
            HasBeenLoaded = false;
            IsoMonitors = new List<IsoMonitorLayout>();
            m_deckOverlords = new IHasDeck[Columns.Count()];
            m_timecodeOverlords = new TimeCodeDisplay[Columns.Count()];
            ColumnList.GetColumnList().CollectionChanged += OnColumnsChanged;

            NetUtilities.InvokeIfNecessary(new Action(() =>
            {
                m_Parent = (TCHDLive)System.Windows.Application.Current.MainWindow;
            }));
        }

        private const double POPUPXMARGIN = 0;
        public Binding GetNetworkNameBinding(int zeroBasedIndex)
        {
            return null;
        }

        public Binding GetNetworkAirPlayBinding(int zeroBasedIndex)
        {
            return null;
        }

        protected virtual void OnPanelUpdated(object sender, RoutedEventArgs e)
        {
        }

        public void IsoBarClicked(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The sender is cast straight to OpenGLPreview, so it must be one, and only a visible
        /// preview is attached to the parent's OpenGL rendering. With a pending count of 3, the
        /// third call lowers it to 0 and raises AllIsosLoaded.
        /// </summary>
        public void OnPreviewLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(sender as DependencyObject))
                return;

            OpenGLPreview control = (OpenGLPreview)sender;
            if (control.Visibility == Visibility.Visible)
            {
                m_Parent.AttachPreviewToOpenGL(control);
            }

            if (m_MonitorsToLoad > 0)
            {
                --m_MonitorsToLoad;
                if (m_MonitorsToLoad == 0 && AllIsosLoaded != null)
                {
                    AllIsosLoaded(this, EventArgs.Empty);
                }
            }

        }

        /// <summary>
        /// Relays the request with the monitor as sender, not this manager. It is skipped in the
        /// designer.
        /// </summary>
        public void OnRequestOutputConfig(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(sender as DependencyObject))
                return;

            if (RequestOutputConfig != null)
                RequestOutputConfig(sender, e);
        }

        /// <summary>
        /// Same relay pattern as OnRequestOutputConfig, carrying the iso config arguments
        /// unchanged.
        /// </summary>
        public void OnRequestConfig(object sender, RequestIsoConfigArgs args)
        {
            if (DesignerProperties.GetIsInDesignMode(sender as DependencyObject))
                return;

            if (RequestConfig != null)
                RequestConfig(sender, args);
        }

        /// <summary>
        /// Same relay pattern again, for grab requests.
        /// </summary>
        public void OnRequestGrab(object sender, GrabArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(sender as DependencyObject))
                return;

            if (RequestGrab != null)
                RequestGrab(sender, e);

        }


        public void OnMonitorIndexChanged(object sender, EventArgs e)
        {

            if (DesignerProperties.GetIsInDesignMode(sender as DependencyObject))
                return;

            // Senders of any other type are ignored, since the processing below needs a layout.
            if (!(sender is IsoMonitorLayout))
                return;


            IsoMonitorLayout isoMonitorLayout = (IsoMonitorLayout)sender;
            ProcessMonitorIndexChanged(isoMonitorLayout);

        }

        public virtual void SetSelectedTab(int tab)
        {
        }

        public virtual int GetSelectedTab()
        {
            return -1;
        }

        /// <summary>
        /// Several monitors can show the same column, so this returns every monitor whose
        /// SwitcherIoIndex equals col, or an empty list.
        /// </summary>
        private List<IsoMonitorLayout> GetIsoMonitorsForColumn(int col)
        {
            return IsoMonitors.FindAll(delegate(IsoMonitorLayout monitor){ return monitor.SwitcherIoIndex == col;});
        }
        /// <summary>
        /// Monitors already on the column get the deck at once. Storing it in the array lets
        /// monitors that move to this column later pick it up in ProcessMonitorIndexChanged. An
        /// out-of-range column is not stored, so only monitors currently on it receive the deck.
        /// </summary>
        public void SetDeckOverlord(IHasDeck deck, int columnNumber)
        {
            if (m_deckOverlords.Count() > columnNumber && columnNumber >= 0)
                m_deckOverlords[columnNumber] = deck;

            foreach (IsoMonitorLayout isomonitor in GetIsoMonitorsForColumn(columnNumber))
            {
                isomonitor.DeckOverlord = deck;
            }
        }

        /// <summary>
        /// Mirrors SetDeckOverlord for timecode displays, with the same range check and push to
        /// current monitors.
        /// </summary>
        public void SetTimecodeControlOverlord(TimeCodeDisplay timecode, int columnNumber)
        {
            if (m_timecodeOverlords.Count() > columnNumber && columnNumber >= 0)
                m_timecodeOverlords[columnNumber] = timecode;

            foreach (IsoMonitorLayout isomonitor in GetIsoMonitorsForColumn(columnNumber))
            {
                isomonitor.TimecodeControlOverlord = timecode;
            }
        }

        /// <summary>
        /// Returns the net list of the first monitor that follows the Program bus, is named after
        /// the column's Id and already has a net list. It returns null if the column does not exist
        /// or no monitor qualifies.
        /// </summary>
        public NetInput GetNetList(int columnIndex)
        {
            Column column = Components.UI.Switcher.ColumnList.GetColumnList().GetColumn(columnIndex);
            if (column != null)
            {
                foreach (IsoMonitorLayout isomonitor in this.IsoMonitors)
                {
                    if (isomonitor.BusFollowing == IsoBus.Program && isomonitor.SwitcherIoName == column.Id &&
                        isomonitor.NetList != null)
                        return isomonitor.NetList;
                }
            }

            return null;
        }



        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Updates the monitor's overlords, iso type, input and network source from its switcher column.
        /// </summary>
        /// <param name="monitor"></param>
          private void ProcessMonitorIndexChanged(IsoMonitorLayout monitor)
        {
            int columnIndex = monitor.SwitcherIoIndex;

            

            // An out-of-range index leaves the monitor's current overlords in place rather than
            // clearing them. For example, index 5 with four-slot arrays keeps whatever was there.
            if (m_deckOverlords.Count() > columnIndex && 0 <= columnIndex)
                monitor.DeckOverlord = m_deckOverlords[columnIndex];
            if (m_timecodeOverlords.Count() > columnIndex && 0 <= columnIndex)
                monitor.TimecodeControlOverlord = m_timecodeOverlords[columnIndex];

            // The value converter is called directly, with no parameter or culture, to turn the
            // column number into an iso type.
            ColumnNumToIsoTypeConverter convertor = new ColumnNumToIsoTypeConverter();
            monitor.IsoType = (IsoType)convertor.Convert(monitor.SwitcherIoIndex, typeof(IsoType), null, null);

            Column col = ColumnList.GetColumnList().GetColumn(monitor.SwitcherIoIndex);
            if (col != null)
            {
                monitor.Input = col.Input;  // If not connected, an input is never instantiated.

                // The net list is assigned only for a NetInput column whose own ColumnIndex
                // matches. Otherwise the monitor's existing NetList is kept.
                if (monitor.SwitcherIoIndex == col.ColumnIndex && col.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.NetInput)
                    monitor.NetList = NetServer.g_instance.GetNetInputFromInput(monitor.SwitcherIoIndex);
            }
            else
            {
                // With no column at this index the input is cleared, so a stale input from a
                // previous column does not remain.
                monitor.Input = null;
            }

        }

        /// <summary>
        /// The column list has changed.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        
        protected void OnColumnsChanged(object Sender, NotifyCollectionChangedEventArgs e)
        {
            // Only bindings are told; the overlord arrays keep their original size.
            NotifyPropertyChanged("Columns");
        }


        /// <summary>
        /// Reverses OnIsoMonitorInitialized. The monitor leaves the list, its preview is detached
        /// from OpenGL and its timecode overlord is cleared. Its session data is saved before its
        /// event handlers are unsubscribed.
        /// </summary>
        public void OnIsoMonitorUnloaded(object sender, EventArgs e)
        {
            IsoMonitorLayout iso = sender as IsoMonitorLayout;
            IsoMonitors.Remove(iso);
            iso.Unloaded -= OnIsoMonitorUnloaded;

            m_Parent.RemovePreviewFromOpenGL(iso.OpenGLPreview);
            iso.TimecodeControlOverlord = null;

            if (iso.IsoMonitorData != null)
            {
                iso.IsoMonitorData.SaveToSession();
            }
            iso.SwitcherIndexChanged -= OnMonitorIndexChanged;
            iso.PreviewLoaded -= OnPreviewLoaded;
            iso.RequestOutputConfig -= OnRequestOutputConfig;
            iso.RequestConfig -= OnRequestConfig;
            iso.RequestGrab -= OnRequestGrab;
            
        }
        
        public void OnIsoMonitorInitialized(object sender, EventArgs e)
        {
            IsoMonitorLayout layout = sender as IsoMonitorLayout;
            if (DesignerProperties.GetIsInDesignMode(layout))
                return;

            // The Contains check keeps the list free of duplicates if the same layout initializes
            // again.
            if (layout != null && !IsoMonitors.Contains(layout))
            {
                IsoMonitors.Add(layout);
            }

            layout.Unloaded += OnIsoMonitorUnloaded;
            
            // Session data is saved here, before any overlord or column state is applied below.
            layout.IsoMonitorData.SaveToSession();
            layout.ScopesVisual = this.ScopesVisual;
            layout.SwitcherIndexChanged += OnMonitorIndexChanged;
            layout.PreviewLoaded += OnPreviewLoaded;
            layout.RequestOutputConfig += OnRequestOutputConfig;
            layout.RequestConfig += OnRequestConfig;
            layout.RequestGrab += OnRequestGrab;
            
            if (layout != null)
            {
                // Column-derived state is applied first. Then the monitor's preview and program
                // rows are synced to the switcher's current preview and main sources, each mapped
                // to a column index. A source that maps to no column is skipped.
                ProcessMonitorIndexChanged(layout);
                if (Components.UI.Switcher.Switcher.GetPrevSource() != null && Columns.GetColumnByInternalSwitcherModuleId(Components.UI.Switcher.Switcher.GetPrevSource()) != null)
                    layout.ProcessPreviewRowChanged(Columns.GetColumnByInternalSwitcherModuleId(Components.UI.Switcher.Switcher.GetPrevSource()).ColumnIndex);
                if (Components.UI.Switcher.Switcher.GetMainSource() != null && Columns.GetColumnByInternalSwitcherModuleId(Components.UI.Switcher.Switcher.GetMainSource()) != null)
                    layout.ProcessProgramRowChanged(Columns.GetColumnByInternalSwitcherModuleId(Components.UI.Switcher.Switcher.GetMainSource()).ColumnIndex);
            }

            // Fallback pass that fills a still-empty NetList from a matching NetInput column. A
            // list already set by ProcessMonitorIndexChanged is not replaced.
            Columns.ToList().ForEach(delegate(Column col){
                if (layout != null && layout.SwitcherIoIndex == col.ColumnIndex && 
                    col.Type == Components.UI.Switcher.Interfaces.Constants.ColumnType.NetInput &&
                    layout.NetList == null)
                    layout.NetList = NetServer.g_instance.GetNetInputFromInput(col.ColumnIndex);
            });
        }

        #region Tab Events
        /// <summary>
        /// Tab changes make the parent recompute monitor sizes. This is skipped in the designer.
        /// </summary>
        protected void OnMonitorTabChange(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(m_Parent))
                return;

            m_Parent.ProcessMonitorsSizeChange();
        }
        #endregion Tab Events

        #region GridSplitter Events

        /// <summary>
        /// Return pushes the TextBox text to its binding source at once instead of waiting for
        /// focus loss. Other keys and non-TextBox senders are ignored.
        /// </summary>
        protected void switcher_name_KeyDown(object sender, KeyEventArgs e)
        {
            if (e != null && e.Key == Key.Return)
            {
                TextBox txt = sender as TextBox;
                if (txt != null)
                {
                    BindingExpression bind = txt.GetBindingExpression(TextBox.TextProperty);
                    if (bind != null)
                    {
                        bind.UpdateSource();
                    }
                }
            };
        }

        /// <summary>
        /// Each splitter drag step asks the parent to recompute monitor sizes, the same call that
        /// tab changes make.
        /// </summary>
        protected void OnGridSplitterDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(m_Parent))
                return;

            m_Parent.ProcessMonitorsSizeChange();
        }
        #endregion GridSplitter Events
    }
}
