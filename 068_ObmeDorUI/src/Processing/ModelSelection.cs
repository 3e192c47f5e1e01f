/*
 * Turns a model and its ProcessOptions into the lists of pipelines, data scripts and data sources
 * a run should process, plus a company filter. Each list class picks objects from the model on
 * first access. When the matching "all" flag is set it returns everything; otherwise it matches by
 * id and throws a dedicated exception if any selected id is not found. Companies are checked one
 * at a time instead of being listed.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Processing;

public abstract class ProcessedDomainObjects<T> : TypedList<T>
where T : IDomainObject
{
    /// <summary>
    /// Holds the selection until the list is first read. A Missing... exception therefore surfaces
    /// on that first read, not in the constructor, and Lazy's default mode rethrows it on every
    /// later read.
    /// </summary>
    private readonly Lazy<IReadOnlyList<T>> _selectedDomainObjects;

    protected abstract IReadOnlyList<T> GetSelectedObjects(IReadOnlyModel model, ProcessOptions processOptions);

    protected ProcessedDomainObjects(IReadOnlyModel model, ProcessOptions processOptions)
    {
        this._selectedDomainObjects = new Lazy<IReadOnlyList<T>>(valueFactory: () => GetSelectedObjects(model, processOptions));
    }

    protected override IReadOnlyList<T> WrappedList => this._selectedDomainObjects.Value;
}

public class ProcessedPipelines : ProcessedDomainObjects<IPipeline>, ISelectedPipelines
{
    public ProcessedPipelines(IReadOnlyModel model, ProcessOptions processOptions)
    : base(model, processOptions)
    {
    }

    protected override IReadOnlyList<IPipeline> GetSelectedObjects(IReadOnlyModel model, ProcessOptions processOptions)
    {
        if (processOptions.AllPipelinesSelected)
        {
            return model.AllPipelines;
        }

        // Filtering the model rather than the selection keeps the model's order and yields only
        // pipelines that exist.
        var pipelines = model.AllPipelines.Where(predicate: p => processOptions.SelectedPipelines.Contains(value: p.Id)).ToList();

        // Example: three ids are selected and two are found, giving counts of 3 and 2, so this
        // throws. Repeated ids in the selection also make the counts differ.
        if (processOptions.SelectedPipelines.Count != pipelines.Count)
        {
            throw new MissingPipelineException();
        }

        return pipelines;
    }
}

public class MissingPipelineException : Exception
{
    public MissingPipelineException()
    : base("One or more pipelines selected in the process configuration don't exist anymore")
    {
    }
}

public class ProcessedDataScripts : ProcessedDomainObjects<IDataScript>, ISelectedDataScripts
{
    public ProcessedDataScripts(IReadOnlyModel model, ProcessOptions processOptions)
    : base(model, processOptions)
    {
    }

    protected override IReadOnlyList<IDataScript> GetSelectedObjects(IReadOnlyModel model, ProcessOptions processOptions)
    {
        if (processOptions.AllDataScriptsSelected)
        {
            return model.DataScripts;
        }

        // Selected ids are converted to DomainObjectId by value before being compared with each
        // script's Id, and the conversion runs again for every script.
        var dataScripts = model.DataScripts.Where(predicate: p => processOptions.SelectedDataScripts.Select(selector: id => new DomainObjectId(id.Value)).Contains(value: p.Id)).ToList();

        if (processOptions.SelectedDataScripts.Count != dataScripts.Count)
        {
            throw new MissingDataScriptException();
        }
        return dataScripts;
    }
}

public class MissingDataScriptException : Exception
{
    public MissingDataScriptException()
    : base("One or more database scripts selected in the process configuration don't exist anymore")
    {
    }
}

public class ProcessedDataSources : ProcessedDomainObjects<IConfiguredDataSource>, ISelectedDataSources
{
    public ProcessedDataSources(IReadOnlyModel model, ProcessOptions processOptions)
    : base(model, processOptions)
    {
    }

    protected override IReadOnlyList<IConfiguredDataSource> GetSelectedObjects(IReadOnlyModel model, ProcessOptions processOptions)
    {
        if (processOptions.AllDataSourcesSelected)
        {
            return model.DataSources;
        }

        var dataSources = model.DataSources.Where(predicate: p => processOptions.SelectedDataSources.Contains(value: p.Id)).ToList();

        // This follows the same rule as for pipelines: a count mismatch means at least one
        // selected data source was not found.
        if (processOptions.SelectedDataSources.Count != dataSources.Count)
        {
            throw new MissingDataSourceException();
        }

        return dataSources;
    }
}

public class MissingDataSourceException : Exception
{
    public MissingDataSourceException()
    : base("One or more data sources selected in the process configuration don't exist anymore")
    {
    }
}

public class ProcessedCompanies : ISelectedCompanies
{
    private ProcessOptions processOptions;

    public ProcessedCompanies(ProcessOptions processOptions) => this.processOptions = processOptions;

    public bool IsCompanySelected(CompanyValue company)
    {
        // Every company passes when all are selected or when the PerCompanyProcessing switch is
        // off, whatever the selected list holds.
        if (this.processOptions.AllCompaniesSelected || !ModellerSwitch.PerCompanyProcessing.Enabled)
        {
            return true;
        }

        // Otherwise membership is tested with the == operator of CompanyValue.
        return this.processOptions.SelectedCompanies.Any(predicate: c => c == company);
    }
}
