/*
 * Adds a parameter with the given id to a mutable parameter provider.
 */
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Updaters;

public interface IAddParameterUpdater
{
    void AddParameter(
        IMutableParameterProvider hasParameters,
        Guid id);
}
