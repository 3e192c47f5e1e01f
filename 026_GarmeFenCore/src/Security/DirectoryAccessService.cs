namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Provides access to a <see cref="ISyncDirectoryAccess"/> implementation.
    /// </summary>
    public static class DirectoryAccessService
    {
        /// <summary>
        /// Null until a setter runs; assigning null restores the fallback below.
        /// </summary>
        private static ISyncDirectoryAccess _directoryAccess;
        /// <summary>
        /// Gets and sets the <see cref="ISyncDirectoryAccess"/> instance.
        /// </summary>
        /// <value>
        /// If <c>null</c> when retrieved, an <see cref="NullDirectoryAccess"/> instance is returned.
        /// </value>
        public static ISyncDirectoryAccess DirectoryAccess 
        {
            // A new NullDirectoryAccess is built on every read while unset, so callers never
            // receive null but also never share one fallback instance.
            get { return _directoryAccess ?? new NullDirectoryAccess(); }
            set { _directoryAccess = value; }
        }
    }
}
