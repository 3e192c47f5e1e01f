namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// What pipelines to add from a data source: <see cref="AddPipelinesOptions"/> (one pipeline a
    /// selected table) or <see cref="AddUnionPipelineOptions"/> (one union pipeline); told apart by
    /// <see cref="AddPipelineOptionsExtensions.Match{T}"/>.
    /// </summary>
    public interface IAddPipelinesOptions
    {
    }
}
