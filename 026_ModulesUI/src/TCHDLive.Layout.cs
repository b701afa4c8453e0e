// Fields of the elements that InitializeComponent (TCHDLive.InitializeComponent.xaml.cs) creates in code.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Components.UI.Controls;
using Components.UI.IsoMonitors;
using Components.UI.Styles;

namespace Modules.UI
{
    public partial class TCHDLive
    {
        internal TCHDLive IxteZo_HD;
        internal Grid LayoutRoot;
        internal Grid MultiviewContainer;
        internal ItemsControl WorkspaceMultiview1;
        internal Grid MultiviewOutContainer2;
        internal ItemsControl WorkspaceMultiview2;
        internal Grid MultiviewOutContainer3;
        internal ItemsControl WorkspaceMultiview3;
        internal Grid CaseDisplayContainer;
        internal ItemsControl WorkspaceCaseDisplay;
        internal Grid TCXDLiveTab;
        internal Grid GridForTopBar;
        internal Grid Monitors_Grid;
        internal ItemsControl WorkspaceMain;
        internal DockPanel UI_Dockpanel;
        internal MePane MePane;
        internal Grid MEPane_Tabs_grid;
        internal DraggableButton ME_Pane_Expander_Button;
        internal DraggableButton ME_Pane_Collapser_Button;
        internal StackPanel SimpleStandardShow_Tabs_stack;
        internal Grid SimpleStandardShow_tabs_grid;
        internal TabControl ParentTabControl_SimpleTabs;
        internal Grid StandardTab_grid;
        internal OnyxLowerTabItem Standard_Tab;
        internal Grid SimpleTab_grid;
        internal OnyxLowerTabItem Simple_Tab;
        internal Grid ShowTab_grid;
        internal OnyxLowerTabItem Show_Tab;
        internal Grid Undo_Redo_grid;
        internal StackPanel Undo_Redo_Stack;
        internal OnyxButton Undo;
        internal OnyxButton Redo;
        internal Grid SimpleBorders_grid;
        internal Border Show_border;
        internal Border Standard_border;
        internal Border Simple_border;
        internal Grid Main_Switcher_Area;
        internal Grid Media_grid;
        internal DraggableButton MEDIA_Pane_Expander_Button;
        internal DraggableButton MEDIA_Pane_Collapser_Button;
        internal Grid MediaPane;
        internal ContentControl LowerTabContentControl;
        internal OutputConfigPanel TheOutputConfigPanel;
        internal Popup TheOutputConfigPopup;
        internal ConfigPanel TheConfigPanel;
        internal Popup TheConfigPopup;
        internal Components.UI.VideoControls.MonitorProcampPanel TheWorkspacesProcampPanel;
        internal Popup TheWorkspacesProcampPopup;
    }
}
