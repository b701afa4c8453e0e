/*
 * Loads saved camera entries from HKCU\SOFTWARE\NDI\URLs into the manager's camera list, lets the
 * user add, edit and delete them, and writes the list back. At construction, _initData turns each
 * registry subkey into a string dictionary, finds the camera brand whose CameraType matches, and
 * asks that brand to build a model; the brand picker creates new models through the same brands.
 * Loaded subkey names are remembered, so saving can delete them before writing the list again as
 * Camera0, Camera1 and so on. The remaining handlers drag and minimize the window and animate the
 * logo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Framework.UI;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows.Media;

namespace PrisaDex.NdiSourceManager
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
       
        
        /// <summary>
        /// Writable handle to the URLs key, opened or created in _initData; every save deletes and
        /// creates subkeys through it.
        /// </summary>
        RegistryKey cameraKey;

        public NdiSourceManager ndiSourceManager = new NdiSourceManager();

        private string regPath = @"SOFTWARE\NDI\URLs";
        /// <summary>
        /// Names of the subkeys that were loaded into the camera list; saving deletes exactly
        /// these.
        /// </summary>
        private List<string> cameraKeyNames = new List<string>();
        public MainWindow()
        {
            // The window's DataContext is set to the manager before the XAML content is created.
            _initData();
            this.InitializeComponent();
        }
        
        void Header_grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            // Resetting the selection below raises this handler again with index -1, and this
            // guard ends that call at once.
            if(combo.SelectedIndex == -1) return;

            var selectedCameraBrand = ndiSourceManager.CameraBrands[combo.SelectedIndex];
            // Clearing the selection lets the same brand be picked again for another camera.
            combo.SelectedIndex = -1;
            
            // Figure out the new camera integer
            var counterOfCameraManufacturer = 1;
            // Default name numbers one past the count of same-manufacturer entries: with two
            // Lorvolin cameras listed, the new one is "Lorvolin 3".
            for(var i = 0; i < ndiSourceManager.CameraList.Count; i++)
            {
                if(ndiSourceManager.CameraList[i].Manufacturer == selectedCameraBrand.Manufacturer)
                {
                    counterOfCameraManufacturer++;
                }
            }

            // Create the model
            var newModel = selectedCameraBrand.CreateCameraModel();
            newModel.CameraName = selectedCameraBrand.Manufacturer + " " + counterOfCameraManufacturer;
            // The dialog returns the model it edited; only a true DialogResult adds it, so a
            // cancelled dialog leaves the list unchanged.
            var finishedNewModel = (IpCameraModel)DialogModel.OpenDialog(newModel, Application.Current.MainWindow);
            finishedNewModel.Close();

            if (finishedNewModel.DialogResult == true)
            {
                // Append the model
                this.ndiSourceManager.CameraList.Add(finishedNewModel);
            }
        }

        public void OpenEditDialog(IpCameraModel model)
        {
            var finishedEditedModel = (IpCameraModel)DialogModel.OpenDialog(model, Application.Current.MainWindow);
            finishedEditedModel.Close();

            if (finishedEditedModel.DialogResult != true)
            {
                // The returned model takes the original's slot at the same index, so the list
                // keeps its order.
                var oldModelIndex = this.ndiSourceManager.CameraList.IndexOf(model);
                this.ndiSourceManager.CameraList.RemoveAt(oldModelIndex);
                this.ndiSourceManager.CameraList.Insert(oldModelIndex, finishedEditedModel);
            }
        }

        public void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on empty list areas have a DataContext that is not a camera model, so
            // the cast gives null and nothing opens.
            var dataContext = ((FrameworkElement)e.OriginalSource).DataContext as IpCameraModel;
            if(dataContext != null)
            {
                OpenEditDialog(dataContext);
            }
        }

        public void OnEditItemClicked(object sender, RoutedEventArgs args)
        {
            var selectedModel = (sender as Button).DataContext as IpCameraModel;
            OpenEditDialog(selectedModel);
        }

        public void OnDeleteItemClicked(object sender, RoutedEventArgs args)
        {
            var selectedModel = (sender as Button).DataContext as IpCameraModel;
            this.ndiSourceManager.CameraList.Remove(selectedModel);
        }

        void SaveCameraDataToRegistry()
        {
            // Clear out all the cameras in the registry
            while (cameraKeyNames.Count > 0)
            {                
                string subKeyName = cameraKeyNames[0];
                // Only subkeys that were loaded at start are removed here; subkeys of unmatched
                // camera types are not deleted by this loop.
                cameraKey.DeleteSubKey(subKeyName);
                cameraKeyNames.RemoveAt(0);                
            }
           
            // Re-write the entire contents of the registry
            for (var i = 0; i < this.ndiSourceManager.CameraList.Count; i++)
            {
                var model = this.ndiSourceManager.CameraList[i];

                // Names follow list order: three cameras become Camera0, Camera1 and Camera2, and
                // each model's SaveToRegistry closes its own subkey.
                var keyName = "Camera" + i;
                var key = cameraKey.CreateSubKey(keyName);
                model.SaveToRegistry(key);
            }            
        }

        public void OnMinimizeClicked(object sender, RoutedEventArgs args)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }
        public void OnCloseClicked(object sender, RoutedEventArgs args)
        {
            SaveCameraDataToRegistry();
            // Saves first, then ends the whole application with exit code 1.
            Application.Current.Shutdown(1);
        }
        public void OnOkayClicked(object sender, RoutedEventArgs args)
        {
            SaveCameraDataToRegistry();
            this.Close();
        }
        public void OnCancelClicked(object sender, RoutedEventArgs args)
        {
            this.Close();
        }

        public T GetAncestorOfType<T>(FrameworkElement child) where T : FrameworkElement
        {
            if (child == null) return null;

            var parent = VisualTreeHelper.GetParent(child);
            // Moves up one parent per call until it finds a T; reaching the root returns null.
            if (parent != null && !(parent is T))
                return GetAncestorOfType<T>((FrameworkElement)parent);
            return (T)parent;
        }

        void OnKeyDownHandler(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                var focusedUi = System.Windows.Input.FocusManager.GetFocusedElement(this);
                // Only a focused ListViewItem leads to a list; focus anywhere else makes the cast
                // null, and the method returns.
                var listView = this.GetAncestorOfType<ListView>(focusedUi as ListViewItem);
                if (listView == null) return;

                this.ndiSourceManager.CameraList.RemoveAt(listView.SelectedIndex);
            }
        }

        public virtual void OnLogoMouseLeave(object sender, MouseEventArgs e)
        {
            Storyboard flareoffSb = this.FindResource("flareoff") as Storyboard;
            flareoffSb.Begin();

            Storyboard flareonSb = this.FindResource("flareon") as Storyboard;
            flareonSb.Pause();

            // The check runs after 1200 ms on a continuation off the UI thread, so it reaches the
            // UI through Dispatcher.Invoke. Rotation stops only if the fade-out has brought the
            // image to near-zero opacity, so an image still visible at that point keeps spinning.
            Task.Delay(1200).ContinueWith(_ =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    if (flareimage.Opacity < 0.001)
                    {
                        Storyboard flareSb = this.FindResource("flarerotate2") as Storyboard;
                        flareSb.Pause();

                        flareoffSb.Pause();
                        flareonSb.Pause();
                    }
                });
            });
        }

        public virtual void OnLogoMouseEnter(object sender, MouseEventArgs e)
        {
            // Resumes the rotation paused by OnLogoMouseLeave and fades the flare in again.
            Storyboard flareSb = this.FindResource("flarerotate2") as Storyboard;
            flareSb.Resume();

            Storyboard flareonSb = this.FindResource("flareon") as Storyboard;
            flareonSb.Begin();
        }

        public void OnUrlClicked(object sender, RoutedEventArgs e)
        {
            // open URL
            string url = "http://www.vendor.example";
            try
            {
                // Any failure to start the handler is swallowed, so the click never throws.
                Process.Start(url);
            }
            catch { }
        }

        private void _initData()
        {
            // Opened writable because SaveCameraDataToRegistry deletes and creates subkeys through
            // this handle.
            cameraKey = Registry.CurrentUser.OpenSubKey(regPath, true);
            if (cameraKey != null)
            {
                var cameras = cameraKey.GetSubKeyNames();
                for (var i = 0; i < cameras.Length; i++)
                {
                    // Each camera subkey is opened read-only; a missing value falls back to the
                    // default passed to GetValue.
                    var cameraSubkey = Registry.CurrentUser.OpenSubKey(regPath + @"\" + cameras[i], false);
                    var cameraConfig = new Dictionary<string, string>();

                    cameraConfig["cameraType"] = (string)cameraSubkey.GetValue("CameraType", "");
                    cameraConfig["name"] = (string)cameraSubkey.GetValue("Name", "");
                    cameraConfig["memo"] = (string)cameraSubkey.GetValue("Memo", "");
                    cameraConfig["ip"] = (string)cameraSubkey.GetValue("IP", "");
                    // Port and StreamIndex are DWORDs turned into strings, because brands parse
                    // every setting from the string dictionary; a missing StreamIndex becomes
                    // "-1".
                    cameraConfig["port"] = ((int)cameraSubkey.GetValue("Port", 554)).ToString();
                    cameraConfig["username"] = (string)cameraSubkey.GetValue("Username", "");
                    cameraConfig["password"] = (string)cameraSubkey.GetValue("Password", "");
                    cameraConfig["cameraPath"] = (string)cameraSubkey.GetValue("CameraPath", "");
                    cameraConfig["streamIndex"] = ((int)cameraSubkey.GetValue("StreamIndex", -1)).ToString();
                    // PreviewMode and UdpMode become "True" only when stored as 1, and a missing
                    // value counts as 1.
                    cameraConfig["previewMode"] = (((int)cameraSubkey.GetValue("PreviewMode", 1)==1)?"True":"False");
                    cameraConfig["udpMode"] = (((int)cameraSubkey.GetValue("UdpMode", 1) == 1) ? "True" : "False");

                    CameraBrand targetedCameraBrand = null;
                    foreach (var cameraBrand in ndiSourceManager.CameraBrands)
                    {
                        // The first brand whose CameraType equals the saved one wins; entries with
                        // no match are neither listed nor remembered for deletion.
                        if (cameraBrand != null && cameraBrand.CameraType == cameraConfig["cameraType"])
                        {
                            targetedCameraBrand = cameraBrand;
                            break;
                        }
                    }
                    if (targetedCameraBrand != null)
                    {
                        ndiSourceManager.CameraList.Add(targetedCameraBrand.CreateCameraModel(cameraConfig));
                        cameraKeyNames.Add(cameras[i]);
                    }
                }
            }
            else
            {
                cameraKey = Registry.CurrentUser.CreateSubKey(regPath);
            }
            this.DataContext = this.ndiSourceManager;
        }
    }
}
