using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILocalColumnReference : IColumnReference
{
    /// <summary>
    /// Returns the reference updated to the given schema's current column.
    /// </summary>
    ILocalColumnReference GetLatestReference(IPipelineTableSchema schema);
}

/*
 * NOTE: the reference ties an upstream column to a downstream column - this is mandatory because this flow matters
 * (in reverse, an expression on an upstream column may exist in multiple downstream columns (up to a branch, at least), but
 * a downstream column (pointed to in a chain of two or more columns by say a filter) may only reference one upstream column)
 *
 */
