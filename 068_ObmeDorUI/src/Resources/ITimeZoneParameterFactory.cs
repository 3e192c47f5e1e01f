/*
 * Creates the model time zone SystemParameter for a given read-only model.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.UI.Resources
{
    public interface ITimeZoneParameterFactory
    {
        SystemParameter CreateModelTimeZoneParameter(IReadOnlyModel model);
    }
}
