namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Runs a piece of download work and reports its outcome to the waiting client, so callers do
    /// not signal completion or failure themselves.
    /// </summary>
    public interface IDownloadNotifier
    {
        void NotifyAfter(System.Action func);

        T NotifyAfter<T>(System.Func<T> func);

        System.Threading.Tasks.Task<T> NotifyAfter<T>(System.Func<System.Threading.Tasks.Task<T>> func);

        /// <summary>
        /// Notify client that we have completed sending the data and it is 
        /// ready for download.
        /// </summary>
        void Completed();

        void Failed(System.Exception exception);
    }    
}
