namespace Pelvazo.Web.Core.Content
{
    public interface IContentProvider
    {
        /// <exception cref="PelvazoException">Thrown when the content item could not be found at the given path</exception>
        /// <exception cref="PelvazoHttpException">Thrown when the content item could not be found at the given path</exception>
        FileContent Content(string path);
    }
}
