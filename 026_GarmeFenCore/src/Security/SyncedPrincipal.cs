/*
 * Serializes access to a directory Principal. Each member takes a lock from a per-instance
 * KeyedLocks under its own string key, so reads of the same member wait on each other while
 * different members can be read at once. Subclasses add their own keys.
 */
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using Pelvazo.Threading;

namespace GarmeFen.Core.Security;

public abstract class SyncedPrincipal : IPrincipal
{
    /// <summary>
    /// Handed to subclasses, whose members draw their keys from it as well.
    /// </summary>
    protected readonly KeyedLocks KeyedLocks = new();

    protected SyncedPrincipal(Principal principal)
    {
        Principal = principal;
    }

    protected virtual Principal Principal { get; }

    public SecurityIdentifier Sid
    {
        get
        {
            lock (KeyedLocks.Get("Sid"))
            {
                return Principal.Sid;
            }
        }
    }

    public string Name
    {
        get
        {
            lock (KeyedLocks.Get("Name"))
            {
                return Principal.Name;
            }
        }
    }

    public string DisplayName
    {
        get
        {
            lock (KeyedLocks.Get("DisplayName"))
            {
                return Principal.DisplayName;
            }
        }
    }

    public string SamAccountName
    {
        get
        {
            lock (KeyedLocks.Get("SamAccountName"))
            {
                return Principal.SamAccountName;
            }
        }
    }

    public string DistinguishedName
    {
        get
        {
            lock (KeyedLocks.Get("DistinguishedName"))
            {
                return Principal.DistinguishedName;
            }
        }
    }

    public string UserPrincipalName
    {
        get
        {
            lock (KeyedLocks.Get("UserPrincipalName"))
            {
                return Principal.UserPrincipalName;
            }
        }
    }

    public IPrincipalContext Context
    {
        get
        {
            lock (KeyedLocks.Get("Context"))
            {
                // Builds a new PrincipalContextWrapper on each read, so two reads do not return
                // the same object.
                return new PrincipalContextWrapper(Principal.Context);
            }
        }
    }

    public void RefreshCache(string[] propertyNames)
    {
        lock (KeyedLocks.Get("RefreshCache"))
        {
            var directoryEntry = UnderlyingObject;
            // With no underlying DirectoryEntry, the refresh is skipped without error.
            if (directoryEntry is null)
            {
                return;
            }
            directoryEntry.RefreshCache(propertyNames);
        }
    }

    public PropertyValueCollection Properties(string propertyName)
    {
        // The key is the literal "propertyName", so every call shares one lock whatever name is
        // asked for; returns null when there is no DirectoryEntry.
        lock (KeyedLocks.Get("propertyName"))
        {
            return UnderlyingObject?.Properties[propertyName];
        }
    }

    /// <summary>
    /// Hard cast: an underlying object that is not a DirectoryEntry throws InvalidCastException; it
    /// runs inside each caller's lock, not one of its own.
    /// </summary>
    private DirectoryEntry UnderlyingObject => (DirectoryEntry)Principal.GetUnderlyingObject();
}
