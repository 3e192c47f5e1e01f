/*
 * Removes the parameter with the given id from a mutable parameter provider.
 */
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Updaters;

public interface IDeleteParameterUpdater
{
    void Delete(
        IMutableParameterProvider hasParameters,
        Guid parameterId
    );
}
