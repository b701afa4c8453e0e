using System;

namespace Framework.UI.Video
{
    public partial class ThreadSafeObservableCollection<T> : IDisposable
    {
        /// <summary>
        /// Lets go of every change handler, so the views and models that listened are no longer
        /// called or kept alive by this collection. The items stay.
        /// </summary>
        public void Dispose()
        {
            CollectionChanged = null;
        }
    }
}
