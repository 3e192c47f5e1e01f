/*
 * Gives the Tableau deploy job when it should run, otherwise None.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.Tableau;

public interface IDeployToTableauJobFactory
{
    Maybe<IDeployToTableauJob> CreateDeployToTableauJobOrNull();
}
