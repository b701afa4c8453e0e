/*
 * A change-notifying object that reports the index it follows.
 */
namespace Components.UI.Services.Interfaces.Entities
{
    public interface IFollowSource : System.ComponentModel.INotifyPropertyChanged 
    {
        int FollowingIndex { get; }
    }
}
