using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// Client event sent to browsers to notify that interactive OAuth tokens
/// have been granted for a data source.
/// </summary>
/// <param name="dataSourceId">ID of the data source.</param>
/// <param name="user">User that granted the tokens.</param>
[UsedInTypeScript]
public class DataSourceOAuthTokensGrantedEvent(
    Guid dataSourceId,
    InteractiveAuthUserViewModel user) : IClientEvent
{
    /// <summary>
    /// ID of the data source that OAuth tokens has been granted for.
    /// </summary>
    public Guid DataSourceId { get; } = dataSourceId;

    /// <summary>
    /// User that the OAuth token grant belong to.
    /// </summary>
    public InteractiveAuthUserViewModel User { get; } = user;
}
