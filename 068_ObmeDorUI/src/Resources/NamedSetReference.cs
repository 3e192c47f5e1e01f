/*
 * Adapts a ResourceReference<PelvazoNamedSet> to the INamedSetReference interface by forwarding
 * every member to the wrapped reference. It keeps no state or logic of its own, so its behaviour
 * is entirely that of the wrapped reference.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Resources;

internal class NamedSetReference : ObmeDor.Core.Security.INamedSetReference
{
    /// <summary>
    /// Assigned only in the constructor and read by every member below.
    /// </summary>
    private ResourceReference<PelvazoNamedSet> _resourceReference;

    public NamedSetReference(ResourceReference<PelvazoNamedSet> resourceReference)
    {
        _resourceReference = resourceReference;
    }

    /// <summary>
    /// Id and Name are read through on each access rather than copied, so they follow any redirect
    /// or refresh made on the wrapped reference.
    /// </summary>
    public Guid Id => _resourceReference.Id;

    public LocalizableString Name => _resourceReference.Name;

    /// <summary>
    /// Both redirect methods pass straight through; this adapter does nothing before or after them.
    /// </summary>
    public void RedirectToPersistedResource(Guid persistedResourceId)
    {
        _resourceReference.RedirectToPersistedResource(persistedResourceId);
    }

    public void RedirectToResource(ResourceProperties resourceProperties)
    {
        _resourceReference.RedirectToResource(resourceProperties);
    }

    /// <summary>
    /// The write and read resource accessors are forwarded unchanged.
    /// </summary>
    public Resource ResourceForWrite => _resourceReference.ResourceForWrite;

    public Resource ResourceForRead => _resourceReference.ResourceForRead;

    public ResourceProperties ResourceProperties => _resourceReference.ResourceProperties;

    public ResourceReferenceType ReferenceType => _resourceReference.ReferenceType;

    public string ResourceTypeName => _resourceReference.ResourceTypeName;

    /// <summary>
    /// Refresh is forwarded, and later reads of the properties here come from the refreshed
    /// reference.
    /// </summary>
    public void RefreshFromPersistence()
    {
        _resourceReference.RefreshFromPersistence();
    }

    public bool ResourceExists => _resourceReference.ResourceExists;

    public bool IsUsable => _resourceReference.IsUsable;

    public string FolderPath => _resourceReference.FolderPath;
    public LocalizableString Description => _resourceReference.Description;
}
