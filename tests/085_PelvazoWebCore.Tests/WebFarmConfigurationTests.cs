/*
 * Checks how WebFarmConfiguration derives the router URI from settings. Every setting comes from
 * one dictionary store. This machine is "node2" and never matches the configured server, and the
 * installation is not in the cloud. With the farm on, the master node set to "node1" and an https
 * external URL, the router URI must use wss on the master host at /ws.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core.WebFarm;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class WebFarmConfigurationTests
    {
        /// <summary>
        /// Reads from the dictionary, null for missing keys; ChangeSettings throws, so the
        /// configuration may only read.
        /// </summary>
        private class Store(Dictionary<string, string> values) : ISystemSettingsStore
        {
            public string GetSetting(ISetting setting) => values.TryGetValue(setting.Key, out var value) ? value : null;
            public void RemoveSetting(string key) => values.Remove(key);
            public void ChangeSettings(Action<ISettingWriter> doChanges) => throw new NotSupportedException();
        }

        private class ServerNames : IServerNameChecker
        {
            /// <summary>
            /// No server name matches this machine, so node1 is always a remote master here.
            /// </summary>
            public bool MatchesThisMachine(string serverName) => false;
            public string CurrentMachineName => "node2";
            public string GetNormalizedServerName(string server) => server;
        }

        private class OnPremises : IIsInCloudSetting
        {
            public bool Value => false;
        }

        [Fact]
        public void A_farm_behind_a_secure_public_url_reaches_its_master_router_over_secure_websockets()
        {
            var store = new Store(new Dictionary<string, string> { ["WebFarm"] = "True", ["EventEngineServer"] = "node1", ["ExternalUrl"] = "https://bi.example.com/" });
            var configuration = new WebFarmConfiguration(new WebFarmEnabled(store), new MasterNode(store), new BackgroundTaskServers(store), new MasterNodeUri(store),
                new ExternalUrl(store), new ExternalRouterUrl(store), store, new ServerNames(), new OnPremises());

            // The https scheme of ExternalUrl turns into wss, but the host is the master node, not
            // the external host.
            Assert.Equal(new Uri("wss://node1/ws"), configuration.RouterUri);
        }
    }
}
