using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;

/// <summary>
/// Фабрика <see cref="IInitialStepCompanyColumnProvider"/>
/// </summary>
public interface IInitialStepCompanyColumnProviderFactory
{
    /// <inheritdoc cref="IInitialStepCompanyColumnProviderFactory"/>
    IInitialStepCompanyColumnProvider Create(IPipeline pipeline,
        IConfiguredDataSource dataSource);
}
