namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The state string built here round-trips through the OAuth login and is read back with
    /// ParseState.
    /// </summary>
    public interface IOAuthLoginStateProvider
    {
        /// <summary>
        /// Serialize the state into an opaque string
        /// </summary>
        string BuildState<T>(T state);

        /// <summary>
        /// Deserialize the opaque string into a known type
        /// </summary>
        T ParseState<T>(string state);
    }
}
