/*
 * A dialog model wrapping a VideoFormatController made by CreateController. Clone hands the
 * original's Controller to the new instance, replacing the one its constructor created.
 */
using Components.UI.ServicesResources;
using Framework.UI;
using System.Windows;

namespace Components.UI.RemoteStreaming.Controls
{
    public sealed class VideoFormatDialog : DialogModel
    {
         public VideoFormatController Controller { get; set; }

        public VideoFormatDialog()
        {
            this.Controller = VideoFormatController.CreateController();
        }

        public override object Clone()
        {
            return new VideoFormatDialog() { Controller = this.Controller };
        }
    }
}
