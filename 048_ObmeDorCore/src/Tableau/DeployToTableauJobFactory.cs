/*
 * Decides whether the Tableau deploy job should run in this process. It always initializes the
 * workbook mappings first, because they are read in the check. It then returns the injected job
 * only when warehouse processing is on, the model has a Tableau connection, at least one workbook
 * is configured, and no workbook mappings exist yet. In every other case it returns None.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Tableau;

namespace ObmeDor.Core.Tableau;



public class DeployToTableauJobFactory : IDeployToTableauJobFactory
{
    ProcessOptions processOptions;
    private Maybe<IDeployToTableauJob> deployToTableauJob;
    private ITableauPublishedWorkbookResourceMappings tableauPublishedMappings;
    private IModelHasTableauConnectionJudge hasTableauConnectionJudge;
    private ITableauPropertiesProvider tableauPropertiesProvider;

    public DeployToTableauJobFactory(
        ProcessOptions processOptions, Maybe<IDeployToTableauJob> deployToTableauJob,
        ITableauPublishedWorkbookResourceMappings tableauPublishedMappings,
        IModelHasTableauConnectionJudge hasTableauConnectionJudge, 
        ITableauPropertiesProvider tableauPropertiesProvider)
    {
        this.processOptions = processOptions;
        this.deployToTableauJob = deployToTableauJob;
        this.tableauPublishedMappings = tableauPublishedMappings;
        this.hasTableauConnectionJudge = hasTableauConnectionJudge;
        this.tableauPropertiesProvider = tableauPropertiesProvider;
    }

    public Maybe<IDeployToTableauJob> CreateDeployToTableauJobOrNull()
    {
        // This runs before the check and even when the check fails, because GetWorkbookMappings
        // below needs the mappings loaded.
        tableauPublishedMappings.Initialize();

        // For example, with warehouse processing on, a connection present, two workbooks and zero
        // mappings, no condition holds, so the job is returned. A single existing mapping is
        // enough to return None.
        if (!processOptions.ProcessWarehouse || !hasTableauConnectionJudge.HasTableauConnection() || !tableauPropertiesProvider.TableauWorkbooks.Any() ||
            tableauPublishedMappings.GetWorkbookMappings().Keys.Count != 0)
            return Maybe.None<IDeployToTableauJob>();

        // This is the Maybe injected in the constructor, returned as it is.
        return deployToTableauJob;
    }
}
