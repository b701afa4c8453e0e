using System.Windows;
using System.Windows.Controls;

using Components.UI.Styles;
using Utilities.ProtocolBuffers;
using Framework.UI.Config;

namespace Modules2.Replay.WPF
{
  /// <summary>
  /// Interaction logic for PlaybackVideoPreview.xaml
  /// </summary>
  public partial class PlaybackVideoPreview : PreviewWindow
  {
    private FrameworkElement m_PreviewArea;

    public PlaybackVideoPreview()
    {
      InitializeComponent();

      // We know that PreviewGrid is the control that we care about, so we explicitly
      // get a reference to that control, rather than using the base class mechanism
      // to get it.
      m_PreviewArea = this.FindName("PreviewGrid") as FrameworkElement;
      if (m_PreviewArea == null)
      {
        m_PreviewArea = this;
      }

      // Add handlers
      SetSubControlEvents();
    }

    public int PlaybackNum
    {
      set;
      get;
    }

    public override FrameworkElement PreviewArea
    {
      get
      {
        return m_PreviewArea;
      }
    }
    
  }

}
