/*
 * Reads and writes web farm settings and derives the WebSocket router address from them. Settings
 * arrive as injected typed values. EnableWebFarm and DisableWebFarm write back through the
 * settings store in one change batch. GetRouterUri chooses the address, using RouterUriForHost to
 * put the master node's host into the external URL and RouterUriForApplication to switch to ws or
 * wss with a ws path segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.WebFarm;

[SingleInstance(As =
    [typeof(IWebFarmConfiguration), typeof(IRouterConnectionInfoProvider)])]
public class WebFarmConfiguration(
    WebFarmEnabled webFarmEnabled,
    MasterNode node,
    BackgroundTaskServers backgroundTaskServers,
    MasterNodeUri masterNodeUri,
    ExternalUrl externalUrl,
    ExternalRouterUrl externalRouterUrl,
    ISystemSettingsStore settingsStore,
    IServerNameChecker serverNameChecker,
    IIsInCloudSetting isInCloud)
    : IWebFarmConfiguration
{
    public string MasterNode => node;

    /// <summary>
    /// Names are normalised by the checker, which keeps the configured name when it returns null;
    /// each read builds a new list.
    /// </summary>
    public IReadOnlyCollection<string> BackgroundTaskServers =>
        backgroundTaskServers.Value.Select(s => serverNameChecker.GetNormalizedServerName(s)
                                                ?? s).ToList();

    public bool IsWebFarmEnabled => webFarmEnabled;

    public string CurrentMachineName => serverNameChecker.CurrentMachineName;

    public bool HasRouterUri => GetRouterUri() != null;

    public Uri RouterUri => GetRouterUri() ?? throw new InvalidWebFarmConfigurationException();

    /// <summary>
    /// Priority: an explicit external router URL first. Next, with the web farm on, the stored
    /// master node URI or one built from the master node name. Otherwise the external URL, if it is
    /// absolute. Null when none applies.
    /// </summary>
    private Uri? GetRouterUri()
    {
        if (!externalRouterUrl.Value.IsNullOrEmpty())
        {
            return RouterUriForApplication(new(externalRouterUrl.Value));
        }

        if (webFarmEnabled)
        {
            return masterNodeUri.Value.IsNotEmpty()
                ? new(masterNodeUri.Value)
                : RouterUriForHost(node);
        }

        return Uri.TryCreate(externalUrl.Value, UriKind.Absolute, out var appUri)
            ? RouterUriForApplication(appUri)
            : null;
    }

    public void EnableWebFarm(string? masterNode, IEnumerable<string> backgroundTaskNodes)
    {
        if (masterNode.IsNullOrEmpty())
        {
            // An empty argument falls back to the stored master node, then to this machine's name.
            masterNode = node.Value.IsNullOrEmpty() ? serverNameChecker.CurrentMachineName : node;
        }

        var masterRouterUri = RouterUriForHost(masterNode)?.ToString() ?? string.Empty;

        settingsStore.ChangeSettings(w =>
        {
            w.Set(webFarmEnabled, true);
            w.Set(node, masterNode);
            w.Set(masterNodeUri, masterRouterUri);
            w.Set(backgroundTaskServers, backgroundTaskNodes.ToList());
        });
    }

    private Uri? RouterUriForHost(string? masterNode)
    {
        if (externalUrl.Value.IsNullOrEmpty() || masterNode.IsNullOrEmpty())
        {
            return null;
        }

        // Port -1 drops any explicit port so the scheme's default applies; outside the cloud the
        // host becomes the master node name.
        var builder = new UriBuilder(externalUrl.Value) { Port = -1 };
        if (!isInCloud.Value)
        {
            builder.Host = masterNode;
        }

        return RouterUriForApplication(builder.Uri);
    }

    private static Uri RouterUriForApplication(Uri applicationRoot)
    {
        var builder = new UriBuilder(applicationRoot);
        // http becomes ws and https becomes wss; the path "/app" becomes "/app/ws", and "/"
        // becomes "/ws".
        builder.Scheme = builder.Scheme.Replace("http", "ws");
        builder.Path = VirtualPathUtility.AppendTrailingSlash(builder.Path) + "ws";
        return builder.Uri;
    }

    /// <summary>
    /// Only the enabled flag is cleared; the master node, its URI and the background servers stay
    /// stored.
    /// </summary>
    public void DisableWebFarm() =>
        settingsStore.ChangeSettings(w => w.Set(webFarmEnabled, false));
}
