using OneOf;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Reasons a workbook could not be deployed. Each case carries the name of the datasource involved.
/// </summary>
public abstract class DeployWorkbookError : OneOfBase<
        DeployWorkbookError.CouldNotFindDatasourceMapping,
        DeployWorkbookError.DatasourceDoesNotHaveRepositoryLocation>
{
    // OneOf 3 takes the case as a value passed to its constructor, which a case class can't pass
    // (itself); as with OneOf 2's parameterless constructor, the case is the runtime type (as ActualLoadType).
    protected DeployWorkbookError() : base(default(OneOf<CouldNotFindDatasourceMapping, DatasourceDoesNotHaveRepositoryLocation>))
    {
    }

    public new TResult Match<TResult>(System.Func<CouldNotFindDatasourceMapping, TResult> f0, System.Func<DatasourceDoesNotHaveRepositoryLocation, TResult> f1) =>
        this switch { CouldNotFindDatasourceMapping v => f0(v), DatasourceDoesNotHaveRepositoryLocation v => f1(v), _ => throw new System.InvalidOperationException() };

    public class DatasourceDoesNotHaveRepositoryLocation : DeployWorkbookError
    {
        public DatasourceDoesNotHaveRepositoryLocation(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }

    public class CouldNotFindDatasourceMapping : DeployWorkbookError
    {
        public CouldNotFindDatasourceMapping(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}
