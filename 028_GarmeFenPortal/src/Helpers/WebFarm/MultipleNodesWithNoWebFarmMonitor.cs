/*
 * Logs a warning when more than one node is reported while the web farm setting is off, and
 * answers the same question on demand. In the cloud, Start does nothing and the check always
 * answers false. Otherwise Start keeps the latest distinct node list and subscribes the warning to
 * it, and both subscriptions live until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.WebFarm;

namespace GarmeFen.Portal.Helpers.WebFarm
{
    [SingleInstance(As = new[] { typeof(IMultipleNodesWithNoWebFarmMonitor), typeof(IStartable) })]
    public class MultipleNodesWithNoWebFarmMonitor : IStartable, IDisposable, IMultipleNodesWithNoWebFarmMonitor
    {
        readonly IIsInCloudSetting _isInCloudSetting;
        readonly IWebFarmNodesProvider _knownNodes;
        readonly WebFarmEnabled _webFarmEnabled;
        readonly ILogger _log;
        readonly CompositeDisposable _subscriptions;
        // Set only by Start outside the cloud. The on-demand check reads its latest value, so
        // Start must have run first.
        BehaviorObservable<IEnumerable<string>> _farmNodesWhenWebFarmDisabled;
        
        public MultipleNodesWithNoWebFarmMonitor(
            IIsInCloudSetting isInCloudSetting,
            IWebFarmNodesProvider knownNodes,
            WebFarmEnabled webFarmEnabled,
            ILogger log)
        {
            _isInCloudSetting = isInCloudSetting;
            _knownNodes = knownNodes;
            _webFarmEnabled = webFarmEnabled;
            _log = log;
            _subscriptions = new CompositeDisposable();
        }
        public void Start()
        {
            if (_isInCloudSetting.Value)
                return;
            
            _farmNodesWhenWebFarmDisabled = _knownNodes
                .Observe()
                .DistinctUntilChanged(new CollectionEqualityComparer<string>())
                .SubscribeLatest(Array.Empty<string>())
                .DisposeWith(_subscriptions);
            
            _farmNodesWhenWebFarmDisabled
                .Where(HasMultipleNodesButWebFarmDisabled)
                .Subscribe(nodes =>
                {
                    _log.ForContext("Nodes", nodes).Warning("{NodeCount} nodes connected to database, but web farm is not enabled", nodes.Count());
                })
                .DisposeWith(_subscriptions);
        }

        // In the cloud this returns false without reading the field, which stays null there.
        public bool HasMultipleNodesButWebFarmDisabled()
        {
            if (_isInCloudSetting.Value)
                return false;
            
            return HasMultipleNodesButWebFarmDisabled(_farmNodesWhenWebFarmDisabled.Value);
        }

        bool HasMultipleNodesButWebFarmDisabled(IEnumerable<string> nodes)
            => nodes.CountExceeds(1) && !_webFarmEnabled;

        public void Dispose()
        {
            _subscriptions.Dispose();
        }
    }
}
