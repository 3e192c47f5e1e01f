namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    /// <summary>
    /// One column mapping of a union step: both sides, the host side only or the union side only
    /// (UnionMappingExtensions.Match dispatches on the kind); each gives the output column's id.
    /// </summary>
    public interface IUnionMapping : ICommonColumnSettings
    {
    }
}
