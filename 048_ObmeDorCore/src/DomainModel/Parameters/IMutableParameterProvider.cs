/*
 * Extends the parameter provider with adding a user parameter and removing a parameter by its
 * Guid.
 */
using System;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IMutableParameterProvider : IParameterProvider
{
    void AddParameter(UserParameter userParameter);
    void RemoveParameter(Guid parameterId);
}
