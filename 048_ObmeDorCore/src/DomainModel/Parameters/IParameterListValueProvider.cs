/*
 * Produces a sequence of string values for a given parameter, as opposed to its single Value.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IParameterListValueProvider
{
    IEnumerable<string> GetValues(IParameter parameter);
}
