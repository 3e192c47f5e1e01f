using GarmeFen.Licensing.AccessPointProvider;
using GalveDor.Core.Licensing;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// Builds the machine, database and usage snapshot shown on the diagnostics page and sent with a licence request.
/// </summary>
public interface IMachineInformationBuilder
{
    MachineInformation Build(IAccessPoint accessPoint);
}
