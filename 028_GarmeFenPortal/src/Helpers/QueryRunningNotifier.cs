/*
 * Tells a browser page whether a query is running for it and whether a cancelable query is
 * running. Two sources update two per-page maps: connections loaned from and returned to an
 * AdomdConnection pool, and query start and end events from a tracker. After each event a
 * QueryTrackingEvent goes to the page. The page is whatever PageKey.Current is when the callback
 * runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.AdomdClient;
using Pelvazo.Attributes;
using GarmeFen.Core.Pooling;
using GarmeFen.Resources.Olap.QueryTracking;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IResourceLoanListener<AdomdConnection>), typeof(ITrackedQueryListener) })]
    internal class QueryRunningNotifier : IResourceLoanListener<AdomdConnection>, ITrackedQueryListener
    {
        private readonly IClientMessageSender _clientMessageSender;

        // Maps each loaned connection to the page that borrowed it; TryAdd keeps the first page if
        // the same connection is reported twice.
        private readonly ConcurrentDictionary<AdomdConnection, Pelvazo.Web.Core.PageKey> _connectionLoans = new ConcurrentDictionary<AdomdConnection, Pelvazo.Web.Core.PageKey>();
        // Holds a page only while its tracker reports active queries; the stored value is always
        // true.
        private readonly ConcurrentDictionary<Pelvazo.Web.Core.PageKey, bool> _runningCancelableQueries = new ConcurrentDictionary<Pelvazo.Web.Core.PageKey, bool>();

        public QueryRunningNotifier(IClientMessageSender clientMessageSender)
        {
            _clientMessageSender = clientMessageSender;
        }

        public void OnLoan(AdomdConnection resource)
        {
            _connectionLoans.TryAdd(resource, CurrentPageKey);
            UpdateClient();
        }

        public void OnReturn(AdomdConnection resource)
        {
            _connectionLoans.TryRemove(resource, out _);
            UpdateClient();
        }

        public void OnQueryStart(IQueryTracker tracker)
        {
            OnQueryStartOrEnd(tracker);
        }

        public void OnQueryEnd(IQueryTracker tracker)
        {
            OnQueryStartOrEnd(tracker);
        }

        private void OnQueryStartOrEnd(IQueryTracker tracker)
        {
            // Start and end both recompute from AnyQueriesActive, so when one of two concurrent
            // queries ends, the page stays marked.
            if (tracker.AnyQueriesActive)
            {
                _runningCancelableQueries[CurrentPageKey] = true;
            }
            else
            {
                _runningCancelableQueries.TryRemove(CurrentPageKey, out bool _);
            }

            UpdateClient();
        }


        private void UpdateClient()
        {
            // QueryExecuting is true when any loaned connection belongs to the current page.
            _clientMessageSender.SendEventToPage(CurrentPageKey, new QueryTrackingEvent(
                QueryExecuting: _connectionLoans.Values.Contains(CurrentPageKey),
                CancelableQueryExecuting: _runningCancelableQueries.Get(CurrentPageKey)));
        }

        private static Pelvazo.Web.Core.PageKey CurrentPageKey => new Pelvazo.Web.Core.PageKey(PageKey.Current);
    }

    [UsedInTypeScript]
    public record QueryTrackingEvent(bool QueryExecuting, bool CancelableQueryExecuting) : IClientEvent;
}
