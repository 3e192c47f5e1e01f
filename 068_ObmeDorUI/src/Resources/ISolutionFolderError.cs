namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// One fault found in a solution folder's merges and model references; the kinds are listed in
    /// <see cref="SolutionFolderErrorExtensions.Match{T}"/>.
    /// </summary>
    public interface ISolutionFolderError
    {
    }
}
