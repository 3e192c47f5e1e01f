namespace Pelvazo.DataSource.DynamicsAx.Api.Dto;

/// <summary>
/// An organisation hierarchy, identified by its record id.
/// </summary>
public record DynamicsAxOrgHierarchy(long RecId, string Name, OrganizationType OrganizationType);
