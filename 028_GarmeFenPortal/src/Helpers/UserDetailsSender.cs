/*
 * Sends user names and emails to the API service as a background action, keyed by a tenant alias.
 * Run takes either the given items or, when asked for all profiles, one entry per stored profile.
 * It then logs the names and saves the whole list in one call.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Threading;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.ApiService.Models;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using System.Collections.ObjectModel;

namespace GarmeFen.Portal.Helpers;

/// <summary>
/// ItemsToSend is ignored when SendAllProfiles is true.
/// </summary>
public record UserEmailPusherConfig(
    bool SendAllProfiles,
    IReadOnlyList<UserDetail> ItemsToSend,
    System.Threading.CancellationToken CancellationToken);

public class UserDetailsSender : IBackgroundAction<UserEmailPusherConfig>
{
    public UserDetailsSender(
        ILogger logger,
        IProfileService profileService,
        IApiServiceClient apiService,
        IIsInCloudSetting isInCloud,
        TenantAlias tenantAlias,
        ApplicationInsightsTenantName appInsightsTenant,
        DatabaseId databaseId)
    {
        _logger = logger;
        _profileService = profileService;
        _apiService = apiService;
        _isInCloud = isInCloud;
        _tenantAlias = tenantAlias;
        _appInsightsTenant = appInsightsTenant;
        _databaseId = databaseId;
    }

    public async Task Run(UserEmailPusherConfig config)
    {
        var items = config.SendAllProfiles
            ? _profileService.AllProfiles().Select(p => new
                UserDetail(p.User.Name,p.User.ActiveEmail))
            : config.ItemsToSend;

        // Materialized once, so the profile query runs a single time for both the log and the
        // send. If ItemsToSend is null while SendAllProfiles is false, ToList throws here.
        var userDetailList = items.ToList();
        
        _logger.ForContext("Users", userDetailList.Select(u=>u.Name), false).Debug("Sending user details to api service");

        await _apiService.SaveUserDetails(Alias, new ReadOnlyCollection<UserDetail>(userDetailList),
            config.CancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// In cloud the tenant alias value is used. Otherwise the ToString forms of the tenant name and
    /// the database id are joined by an underscore, so texts t1 and 42 give t1_42.
    /// </summary>
    private string Alias => (_isInCloud.Value ? _tenantAlias.Value : $"{_appInsightsTenant}_{_databaseId}");

    private readonly ILogger _logger;
    private readonly IProfileService _profileService;
    private readonly IApiServiceClient _apiService;
    private readonly IIsInCloudSetting _isInCloud;
    private readonly TenantAlias _tenantAlias;
    private readonly ApplicationInsightsTenantName _appInsightsTenant;
    private readonly DatabaseId _databaseId;
}
