using OneOf;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Reasons a workbook could not be deployed. Each case carries the name of the datasource involved.
/// </summary>
public abstract class DeployWorkbookError : OneOfBase<
        DeployWorkbookError.CouldNotFindDatasourceMapping,
        DeployWorkbookError.DatasourceDoesNotHaveRepositoryLocation>
{
    protected DeployWorkbookError()
    {
    }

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
