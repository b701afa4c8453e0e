/*
 * Main routing window. The constructor fills the Rx and Tx host lists and the shared
 * RxRowViewModel.Senders list with fixed entries, then builds the Controllers over a new
 * ViewModels before loading the XAML. The Tx host toggle shows or hides that host's block in the
 * shared sender list, starting at its TxOffset, and the route buttons pass the tree views'
 * selections to MainController.ReceiversController.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using MessageBox = System.Windows.MessageBox;
using SysIO = System.IO;
using FrameWork.Communication3.CLR;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Application.UI.NDIRouting
{
    public partial class MainWindow : Window
    {
        ObservableCollection<RxHostViewModel> _RxHostVMs = new ObservableCollection<RxHostViewModel>();
        ObservableCollection<TxHostViewModel> _TxHostVMs = new ObservableCollection<TxHostViewModel>();

        public ObservableCollection<RxHostViewModel> RxHostVMs
        {
            get { return _RxHostVMs; }
        }

        public ObservableCollection<TxHostViewModel> TxHostVMs
        {
            get { return _TxHostVMs; }
        }

        public MainWindow()
        {
            var rcv1List = new ObservableCollection<RxRowViewModel>();
            rcv1List.Add(new RxRowViewModel("TC1 (Rx1)"));
            rcv1List.Add(new RxRowViewModel("TC1 (Rx2)"));
            rcv1List.Add(new RxRowViewModel("TC1 (Rx3)"));
            _RxHostVMs.Add(new RxHostViewModel("VMC") { Receivers = rcv1List });

            var rcv2List = new ObservableCollection<RxRowViewModel>();
            rcv2List.Add(new RxRowViewModel("VMC (Rx1)"));
            rcv2List.Add(new RxRowViewModel("VMC (Rx2)"));
            _RxHostVMs.Add(new RxHostViewModel("TC1") { Receivers = rcv2List });

            var txList1 = new ObservableCollection<string>();
            txList1.Add("Sirius (Out 1)");
            txList1.Add("Sirius (Out 2)");
            // RxRowViewModel.Senders is reached through the type, so it is one list for all rows;
            // each Tx host adds its own entry first and then each output, and TxOffset values
            // index into this order.
            RxRowViewModel.Senders.Add(new SenderViewModel("Sirius"));
            RxRowViewModel.Senders.Add(new SenderViewModel("Sirius (Out 1)"));
            RxRowViewModel.Senders.Add(new SenderViewModel("Sirius (Out 2)"));
            _TxHostVMs.Add(new TxHostViewModel("SiriusHost", 0) { Senders = txList1 });

            var txList2 = new ObservableCollection<string>();
            txList2.Add("ZennoNia Connect (HDMI 1)");
            txList2.Add("ZennoNia Connect (HDMI 2)");
            txList2.Add("ZennoNia Connect (HDMI 3)");
            RxRowViewModel.Senders.Add(new SenderViewModel("ZennoNia Connect"));
            RxRowViewModel.Senders.Add(new SenderViewModel("ZennoNia Connect (HDMI 1)"));
            RxRowViewModel.Senders.Add(new SenderViewModel("ZennoNia Connect (HDMI 2)"));
            RxRowViewModel.Senders.Add(new SenderViewModel("ZennoNia Connect (HDMI 3)"));
            // Offset 3 follows the three Sirius entries at indices 0 to 2; this host's entry and
            // its 3 outputs take indices 3 to 6.
            _TxHostVMs.Add(new TxHostViewModel("ZennoNia Connect", 3) { Senders = txList2 });

            // Set before InitializeComponent so it already holds a value when the XAML loads; the
            // property raises no change notification.
            MainController = new Controllers(new ViewModels());
            InitializeComponent();
        }

        void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            var toggle = sender as ToggleButton;
            if (toggle != null)
            {
                var isChecked = toggle.IsChecked.Value;

                var item = toggle.DataContext as TxHostViewModel;
                if (item != null)
                {
                    // Count plus one covers the host's own entry and every output from TxOffset
                    // on; for ZennoNia Connect, Count 3 and offset 3 give indices 3 to 6.
                    for (int i = 0; i < item.Senders.Count + 1; i++)
                        RxRowViewModel.Senders[item.TxOffset + i].Visibility = isChecked ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        void OnRouteButtonClicked(object sender, RoutedEventArgs e)
        {
            var txSelected = TxTreeView.SelectedItem as TxTreeItemVM;
            var rxSelected = RxTreeView.SelectedItem as RxTreeItemVM;
            // Routing needs a selection in both trees; the Tx side is passed as its FullName, not
            // its Label.
            if ((txSelected != null) && (rxSelected != null))
            {
                MainController.ReceiversController.AssignRoute(rxSelected, txSelected.FullName);
            }
        }

        void OnClearRouteClicked(object sender, RoutedEventArgs e)
        {
            // Anything other than an RxTreeItemVM, or no selection, casts to null, so the click
            // does nothing.
            var rxSelected = RxTreeView.SelectedItem as RxTreeItemVM;
            if (rxSelected != null)
            {
                MainController.ReceiversController.ClearRoute(rxSelected);
            }
        }

        public Controllers MainController { get; private set; }
    }
}
