using GalveDor.Core.Licensing;
using Pelvazo.Attributes;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Fills one part of the machine information sent with a licence request.
    /// </summary>
    [RegisterAllImplementations]
    public interface IMachineInformationPartSetter
    {
        void Set(MachineInformation machineInformation);
    }
}
