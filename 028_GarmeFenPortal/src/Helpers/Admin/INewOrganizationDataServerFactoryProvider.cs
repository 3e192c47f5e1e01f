/*
 * Exposes one INewOrganizationDataServerFactory through the Factory property.
 */
using Pelvazo.Web.Core.Models.DataSource;

namespace GarmeFen.Portal.Helpers.Admin;

public interface INewOrganizationDataServerFactoryProvider
{
    INewOrganizationDataServerFactory Factory { get; }
}
