/*
 * Process options that also say whether Tableau data sources are refreshed.
 */
namespace ObmeDor.Core.DomainModel.Processing;

public interface ITableauProcessOptions : IProcessOptionsBase
{
    bool RefreshTableauDatasources { get; }
}
