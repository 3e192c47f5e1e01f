/*
 * Immutable event objects that the persistence layer puts on the service bus when a resource, a
 * resource's descendants, a role, a profile, a policy, a language or an organization changes. Each
 * class fills its values once in its constructor, and the private setters keep them from being
 * changed afterwards. Every event records SourceMachine, the machine it came from. The resource,
 * role, profile, policy and organization events also carry a Binary Version value.
 */
using System;
using System.Data.Linq;
using System.Globalization;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Core.Persistence;

/// <summary>
/// ParentId is always a Guid here, while GrandparentId is nullable. PolicyChanged is a separate
/// flag set by the caller alongside the resource identity and version.
/// </summary>
internal class ResourceChangedEvent : IResourceChangedEvent, IBusEvent
{
    public ResourceChangedEvent(Guid resourceId, Guid parentId, Guid? grandparentId, string resourceName, string resourceTypeName, bool policyChanged, Binary version, string sourceMachine)
    {
        ResourceId = resourceId;
        ParentId = parentId;
        GrandparentId = grandparentId;
        ResourceName = resourceName;
        ResourceTypeName = resourceTypeName;
        PolicyChanged = policyChanged;
        Version = version;
        SourceMachine = sourceMachine;
    }

    public Guid ResourceId { get; private set; }
    public Guid ParentId { get; private set; }
    public Guid? GrandparentId { get; private set; }
    public string ResourceName { get; private set; }
    public string ResourceTypeName { get; private set; }
    public bool PolicyChanged { get; private set; }
    public Binary Version { get; private set; }
    public string SourceMachine { get; private set; }
}

/// <summary>
/// Unlike ResourceChangedEvent, this event has no ResourceId, Version or PolicyChanged. It names
/// the parent whose descendants changed, plus the resource name and type.
/// </summary>
internal class ResourceDescendantsChangedEvent : IResourceDescendantsChangedEvent, IBusEvent
{
    public ResourceDescendantsChangedEvent(Guid parentId, Guid? grandparentId, string resourceName, string resourceTypeName, string sourceMachine)
    {
        ParentId = parentId;
        GrandparentId = grandparentId;
        ResourceName = resourceName;
        ResourceTypeName = resourceTypeName;
        SourceMachine = sourceMachine;
    }

    public Guid ParentId { get; private set; }
    public Guid? GrandparentId { get; private set; }
    public string ResourceName { get; private set; }
    public string ResourceTypeName { get; private set; }
    public string SourceMachine { get; private set; }
}

/// <summary>
/// OrganizationId is nullable, so a role event can be raised without any organization.
/// </summary>
internal class RoleChangedEvent : IRoleChangedEvent, IBusEvent
{
    public RoleChangedEvent(Guid roleId, Guid? organizationId, Binary version, string sourceMachine)
    {
        RoleId = roleId;
        OrganizationId = organizationId;
        Version = version;
        SourceMachine = sourceMachine;
    }

    public Guid RoleId { get; private set; }
    public Guid? OrganizationId { get; private set; }
    public Binary Version { get; private set; }
    public string SourceMachine { get; private set; }
}

internal class ProfileChangedEvent : IProfileChangedEvent, IBusEvent
{
    /// <summary>
    /// ChangeType tells subscribers which kind of persistence change happened to the profile. The
    /// principal id comes in untyped and is stored only as a string.
    /// </summary>
    public ProfileChangedEvent(PersistenceChangeType changeType, Guid profileId, object securityPrincipalId, Binary version, string sourceMachine)
    {
        ChangeType = changeType;
        ProfileId = profileId;
        // The invariant culture makes formattable ids render the same on every machine whatever
        // the thread culture. A null id becomes an empty string rather than null.
        SecurityPrincipalId = Convert.ToString(securityPrincipalId, CultureInfo.InvariantCulture);
        Version = version;
        SourceMachine = sourceMachine;
    }

    public PersistenceChangeType ChangeType { get; private set; }
    public Guid ProfileId { get; private set; }
    public string SecurityPrincipalId { get; private set; }
    public Binary Version { get; private set; }
    public string SourceMachine { get; private set; }
}

internal class PolicyChangedEvent : IPolicyChangedEvent, IBusEvent
{
    /// <summary>
    /// IsOrganizationPolicy lets subscribers tell organization policies from other policies without
    /// loading the policy.
    /// </summary>
    public PolicyChangedEvent(Guid policyId, Binary version, bool isOrganizationPolicy, string sourceMachine)
    {
        PolicyId = policyId;
        Version = version;
        IsOrganizationPolicy = isOrganizationPolicy;
        SourceMachine = sourceMachine;
    }

    public Guid PolicyId { get; private set; }
    public Binary Version { get; private set; }
    public bool IsOrganizationPolicy { get; private set; }
    public string SourceMachine { get; private set; }
}

internal class LanguageChangedEvent : ILanguageChangedEvent, IBusEvent
{
    /// <summary>
    /// A language change carries only the language name and the source machine, with no id or
    /// version.
    /// </summary>
    public LanguageChangedEvent(string languageName, string sourceMachine)
    {
        LanguageName = languageName;
        SourceMachine = sourceMachine;
    }

    public string LanguageName { get; private set; }
    public string SourceMachine { get; private set; }
}

internal class OrganizationChangedEvent : IOrganizationChangedEvent, IBusEvent
{
    public OrganizationChangedEvent(Guid organizationId, Binary version, string sourceMachine)
    {
        OrganizationId = organizationId;
        Version = version;
        SourceMachine = sourceMachine;
    }

    public Guid OrganizationId { get; private set; }
    public Binary Version { get; private set; }
    public string SourceMachine { get; private set; }
}
