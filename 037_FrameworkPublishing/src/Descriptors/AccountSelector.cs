/*
 * Declares a callback type that receives the sender and an AccountInfo.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Framework.Publishing;

namespace Framework.Publishing.Descriptors
{
    public delegate void SelectionChangedEvent(object sender, AccountInfo account);
}
