/*
 * Connects the DSK on one output to its external input source controller and mirrors the selected
 * source name into a shortcut state named from the output index. Selections arriving through the
 * shortcut update the controller, and controller changes update the shortcut state.
 * RefreshBindingsToModel re-reads which controller belongs to the output and repoints the
 * subscription and bindings.
 */
using System.ComponentModel;
using System.Windows;
using Components.UI.Ext;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
    public class NetInputViewModel : INotifyPropertyChanged
    {
        private int m_outputIndex;
        private MainController m_MainController;
        private readonly string m_selectNetInputShortcut;

        #region INotify Members
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
        }
        #endregion

        public NetInputViewModel(int outputIndex)
        {
            m_outputIndex = outputIndex;

            var app = Application.Current as App;
            if(app != null)
                m_MainController = app.Controller;

            // The controller is chosen by the instance number of the DSK on this output, not by
            // the output index.
            var dkModel = m_MainController.Model.GetOverlays().GetDSKOnOutput(m_outputIndex);
            ExtInputVideoSourceController = m_MainController.ExtDDRInputVideoSourceControllerList[dkModel.InstanceNum];
            ExtInputVideoSourceController.SelectedSourceChanged += ExtInputVideoSourceController_SelectedSourceChanged;

            // avoid attaching in design mode
            if (app == null || app.MainWindow == null || DesignerProperties.GetIsInDesignMode(app.MainWindow))
                return;

            // The name is one-based: output index 0 gives "dsk1_net_input_sel". It is only set
            // outside design mode.
            m_selectNetInputShortcut = string.Format("dsk{0}_net_input_sel", outputIndex + 1);
            Shortcuts.GetShortcuts().AttachToShortcut(m_selectNetInputShortcut, OnSelectNetInputShortcut);
        }

        void ExtInputVideoSourceController_SelectedSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateShortcutState();
        }

        public ExternalInputSourceController ExtInputVideoSourceController { get; private set; }

        /// <summary>
        /// Unsubscribes from the current controller first so a replaced one stops driving this view
        /// model, then notifies bindings and pushes the new selection to the shortcut state.
        /// </summary>
        public void RefreshBindingsToModel()
        {
            ExtInputVideoSourceController.SelectedSourceChanged -= ExtInputVideoSourceController_SelectedSourceChanged;

            var dkModel = m_MainController.Model.GetOverlays().GetDSKOnOutput(m_outputIndex);
            ExtInputVideoSourceController = m_MainController.ExtDDRInputVideoSourceControllerList[dkModel.InstanceNum];
            ExtInputVideoSourceController.SelectedSourceChanged += ExtInputVideoSourceController_SelectedSourceChanged;

            NotifyPropertyChanged("ExtInputVideoSourceController");

            UpdateShortcutState();
        }

        public void UpdateShortcutState()
        {
            Shortcuts.GetShortcuts().SetState(m_selectNetInputShortcut, ExtInputVideoSourceController.SelectedSourceDisplayName);
        }

        void OnSelectNetInputShortcut(object sender, ShortcutEventArgs e)
        {
            // Null, empty or non-string values are ignored.
            var names = e.Value as string;
            if(!string.IsNullOrEmpty(names))
                ExtInputVideoSourceController.SelectedSourceDisplayName = names;
        }

        /// <summary>
        /// Sends the current selection to the macro system under the same shortcut name.
        /// </summary>
        public void NetInputSelectedByUser()
        {
            var se = new ShortcutEventArgs(m_selectNetInputShortcut, ExtInputVideoSourceController.SelectedSourceDisplayName);
            Shortcuts.GetShortcuts().SendShortcutToMacro(se.ShortcutName, se);
        }
    }
}
