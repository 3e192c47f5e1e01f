/*
 * Removes the parameter with the given id from a parameter provider by passing the call straight
 * through.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Updaters
{
    public class DeleteParameterUpdater : IDeleteParameterUpdater
    {
        public void Delete(IMutableParameterProvider hasParameters, Guid parameterId)
        {
            hasParameters.RemoveParameter(parameterId);
        }
    }
}
