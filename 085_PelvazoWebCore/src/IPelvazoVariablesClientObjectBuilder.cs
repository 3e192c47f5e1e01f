using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Builds the "PelvazoVariables" client object (PelvazoVariablesViewModel): application path,
    /// name, version and settings every page script reads.
    /// </summary>
    public interface IPelvazoVariablesClientObjectBuilder : IClientObjectBuilder
    {
    }
}
