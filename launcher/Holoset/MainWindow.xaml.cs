// The host's window: it holds the holoset editor and is the editor's IVSE_app, each member doing the plainest
// thing the editor's calls need.
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Components.UI.Holoset;
using FrameWork.RemoteSource.IdentifySources.CLR;
using FrameWork.Versions.Base.CLR;

namespace Holoset
{
    public partial class MainWindow : Window, IVSE_app
    {
        readonly List<string> recentProjects = new List<string>();

        public MainWindow()
        {
            // The editor reads the registration once it is loaded; its export checks the same category.
            Registration.InitRegistrationObject(ProductCategory.LiveFX);
            InitializeComponent();
            Editor.ParentApp = this;
        }

        /// <summary>No mirroring clients: the engine's search for them is not here.</summary>
        public List<RemoteSource> GetRemoteSources() { return new List<RemoteSource>(); }

        public void SetOverlays(bool actionSafe, bool titleSafe, bool centerCross) { Editor.SetOverlays(actionSafe, titleSafe, centerCross); }

        // The host's help pages and update check are not in the sources; the editor raises no view menu of the host's.
        public void OnOpenHelp(object sender, RoutedEventArgs e) { }
        public void OnUpdateClicked(object sender, RoutedEventArgs e) { }
        public void OnViewMenuClick(object sender, RoutedEventArgs e) { }

        public void OnAboutBoxOpen(object sender, RoutedEventArgs e) { MessageBox.Show(this, Title + " " + typeof(HolosetEditorControl).Assembly.GetName().Version, Title); }

        public void OnFileNewClick(object sender, RoutedEventArgs e) { Editor.CreateNewProject(); }

        public void OnOpenClick(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Holoset Project|*.hsproj" };
            if (dialog.ShowDialog(this) != true)
                return;
            Editor.Open(dialog.FileName);
            AddMRUproject(dialog.FileName);
        }

        public void OnCloseClick(object sender, RoutedEventArgs e) { Close(); }

        /// <summary>The folder the installer's effect is exported to, or null when the installer is cancelled.</summary>
        public string OpenInstallDialog(string projectName)
        {
            var installer = new Installer { Owner = this };
            return installer.ShowDialog() == true ? Path.Combine(installer.tempdir, "Effect") : null;
        }

        /// <summary>The setup compiler that builds the installer from its script is the host's, and not here.</summary>
        public void CreateEffectInstaller(string srcEffect) { }

        public void AddMRUproject(string project)
        {
            recentProjects.Remove(project);
            recentProjects.Insert(0, project);
        }

        public List<string> GetRecentProjects() { return recentProjects; }
    }
}
