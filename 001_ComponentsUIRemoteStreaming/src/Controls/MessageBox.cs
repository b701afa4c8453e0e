/*
 * A dialog model that carries one Message string, empty by default. Clone builds a new instance
 * that takes over only Message.
 */
using Components.UI.ServicesResources;
using Framework.UI;
using System.Windows;

namespace Components.UI.RemoteStreaming.Controls
{
    public sealed class MessageBox : DialogModel
    {
        public string Message { get; set; }

        public MessageBox()
        {
            Message = string.Empty;
        }

        public override object Clone()
        {
            return new MessageBox() { Message = this.Message };
        }
    }
}
