using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The option providers of one page (page key): the ribbon's items are the merged items of the
    /// advertising providers; postbacks go to the providers that handle the item; a requested
    /// ribbon tab is kept until the ribbon fetches it. Kept in the session (a process-wide table
    /// when there is none).
    /// </summary>
    [Serializable]
    public class GlobalOptions
    {
        private const string SessionKeyPrefix = "GlobalOptions.";
        private static readonly ConcurrentDictionary<string, GlobalOptions> WithoutSession = new ConcurrentDictionary<string, GlobalOptions>();

        private readonly List<OptionProviderBase> _providers = new List<OptionProviderBase>();
        private List<PelvazoOptionItemBase> _items;
        private Type _preferredRibbonTab;

        public static GlobalOptions ForPageKey(string pageKey)
        {
            var session = HttpContext.Current?.Session;
            if (session == null)
            {
                return WithoutSession.GetOrAdd(pageKey, _ => new GlobalOptions());
            }

            var key = SessionKeyPrefix + pageKey;
            if (!(session[key] is GlobalOptions options))
            {
                options = new GlobalOptions();
                session[key] = options;
            }
            return options;
        }

        internal void Register(OptionProviderBase provider)
        {
            lock (_providers)
            {
                if (!_providers.Contains(provider))
                {
                    _providers.Add(provider);
                    _items = null;
                }
            }
        }

        private List<OptionProviderBase> Providers
        {
            get { lock (_providers) return _providers.ToList(); }
        }

        /// <summary>The ribbon's items: those of the advertising providers, merged by id and sorted.</summary>
        public IEnumerable<PelvazoOptionItemBase> Items
        {
            get
            {
                if (_items == null)
                {
                    var all = Providers.Where(p => p.Advertising).SelectMany(p => p.Items).ToList();
                    _items = PelvazoOptionItemBase.MergeAndSort(all, OptionDisplayTargets.None).ToList();
                }
                return _items;
            }
        }

        public void MarkAdvertisingAsDirty()
        {
            _items = null;
        }

        public IEnumerable<T> OptionProvidersOfType<T>() where T : OptionProviderBase
        {
            return Providers.OfType<T>();
        }

        public IEnumerable<IControlOptionProvider> ControlOptionProvidersFor(PelvazoOptionItemBase item)
        {
            return Providers.OfType<IControlOptionProvider>().Where(p => p.HandlesPostbackAction(item.Name)).ToList();
        }

        public void RequestRibbonTabChange(Type tab)
        {
            _preferredRibbonTab = tab;
        }

        /// <summary>The tab last requested, once: the request is cleared when read.</summary>
        public Type FetchPreferredRibbonTab()
        {
            var tab = _preferredRibbonTab;
            _preferredRibbonTab = null;
            return tab;
        }
    }
}
