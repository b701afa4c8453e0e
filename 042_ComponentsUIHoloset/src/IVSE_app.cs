/*
 * Declares the operations the Holoset UI expects from its host application: listing remote
 * sources, switching preview overlays, handling menu commands, installing effects and keeping a
 * recent-projects list.
 */
using System.Collections.Generic;

using FrameWork.RemoteSource.IdentifySources.CLR;


namespace Components.UI.Holoset
{
    public interface IVSE_app
    {
        List<RemoteSource> GetRemoteSources();

        void SetOverlays(bool actionSafe, bool titleSafe, bool centerCross);

        /// <summary>
        /// These handlers use the WPF RoutedEventHandler signature, so an implementation can be
        /// attached directly to menu or button Click events.
        /// </summary>
        void OnOpenHelp(object sender, System.Windows.RoutedEventArgs e);
        void OnAboutBoxOpen(object sender, System.Windows.RoutedEventArgs e);
        void OnUpdateClicked(object sender, System.Windows.RoutedEventArgs e);
        void OnViewMenuClick(object sender, System.Windows.RoutedEventArgs e);
        void OnFileNewClick(object sender, System.Windows.RoutedEventArgs e);
        void OnOpenClick(object sender, System.Windows.RoutedEventArgs e);
        void OnCloseClick(object sender, System.Windows.RoutedEventArgs e);
        string OpenInstallDialog(string projectName);
        void CreateEffectInstaller(string srcEffect);
        void AddMRUproject(string project);
        List<string> GetRecentProjects();
    }
}
