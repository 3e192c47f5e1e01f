/*
 * Converts an API serialization model of an org hierarchy into the domain DynamicsAxOrgHierarchy.
 * RecId becomes the OrgHierarchyCode, Name is copied, and OrganizationType is translated one enum
 * member at a time. The attribute registers one shared instance under
 * IDynamicsAxOrgHierarchyConverter.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using DynamicsAxOrgHierarchy = ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies.DynamicsAxOrgHierarchy;
using DynamicsAxOrgHierarchySerializationModel = Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAxOrgHierarchy;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    /// <summary>
    /// Registered as a single instance and exposed as the interface, so the same converter is
    /// handed to every consumer.
    /// </summary>
    [SingleInstance(As = new [] { typeof(IDynamicsAxOrgHierarchyConverter) })]
    public class DynamicsAxOrgHierarchyConverter : IDynamicsAxOrgHierarchyConverter
    {
        // The argument is not null-checked, so a null model throws NullReferenceException on the
        // first member access.
        public DynamicsAxOrgHierarchy FromSerializationModel(DynamicsAxOrgHierarchySerializationModel serializationModel)
        {
            return new DynamicsAxOrgHierarchy(
                new OrgHierarchyCode(serializationModel.RecId),
                serializationModel.Name,
                FromSerializationModel(serializationModel.OrganizationType));
        }

        // Every DTO member is mapped explicitly. Any value without an arm, such as a member added
        // to the DTO enum later, throws ArgumentOutOfRangeException, so such a member needs a new
        // arm here.
        private static OrganizationType FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType serializationModel)
        {
            return serializationModel switch
            {
                Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType.None => OrganizationType.None,
                Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType.LegalEntity => OrganizationType.LegalEntity,
                Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType.Department => OrganizationType.Department,
                Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType.CostCenter => OrganizationType.CostCenter,
                Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType.BusinessUnit => OrganizationType.BusinessUnit,
                Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType.ValueStream => OrganizationType.ValueStream,
                Pelvazo.DataSource.DynamicsAx.Api.Dto.OrganizationType.RetailChannel => OrganizationType.RetailChannel,
                _ => throw new ArgumentOutOfRangeException(nameof(serializationModel), serializationModel, null)
            };
        }
    }
}
