/*
 * A client event that reports a finished model server sign-in: the resource id, the signed-in
 * user's name and authorization time, and whether directory access was requested.
 * ModelServerOAuthController sends it after it stores the tokens.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Controllers;

[UsedInTypeScript]
public class ModelServerOAuthTokensGrantedEvent : IClientEvent
{
    public ModelServerOAuthTokensGrantedEvent(Guid resourceId, InteractiveAuthUserViewModel userViewModel, bool enableEntraIdDirectoryAccess)
    {
        ResourceId = resourceId;
        UserViewModel = userViewModel;
        EnableEntraIdDirectoryAccess = enableEntraIdDirectoryAccess;
    }

    public Guid ResourceId { get; }
    public InteractiveAuthUserViewModel UserViewModel { get; }
    public bool EnableEntraIdDirectoryAccess { get; }
}
