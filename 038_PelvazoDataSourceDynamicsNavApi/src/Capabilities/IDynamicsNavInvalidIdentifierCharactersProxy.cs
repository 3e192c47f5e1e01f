/*
 * Capability contract returning the invalid identifier characters as one string for the given data
 * source settings; its attribute gives the procedure name it is registered under.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.CustomCapability;
using Pelvazo.DataSource.Api.Common.Dto;

namespace Pelvazo.DataSource.DynamicsNav.Api.Capabilities
{
    public interface IDynamicsNavInvalidIdentifierCharactersProxy
    {
        [CapabilityProcedure("IDynamicsNavInvalidIdentifierCharactersProxyGetInvalidIdentifierCharacters")]
        Task<string> GetInvalidIdentifierCharacters(DataSourceSettingCollection settings, CancellationToken cancellationToken);
    }
}
