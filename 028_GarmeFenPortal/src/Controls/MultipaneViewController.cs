namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The panes open on one page (page key): their order, which one is active, and which changed
    /// since the view last rendered (so only those slots are rebuilt). Kept in the page's state
    /// pocket, so it lasts across the page's postbacks.
    /// </summary>
    [Serializable]
    public class MultipaneViewController
    {
        /// <summary>
        /// Number of pane slots the multipane view renders.
        /// </summary>
        public const int MaxPanes = 12;

        private const string PocketEntry = "MultipaneViewController";

        private readonly List<PortalPane> _panes = new List<PortalPane>();
        private readonly HashSet<PortalPane> _modifiedPanes = new HashSet<PortalPane>();

        private MultipaneViewController(string statePocketKey)
        {
            StatePocketKey = statePocketKey;
        }

        public static MultipaneViewController ForPageKey(string pageKey)
        {
            var pocket = StaticStatePocketProvider.GetOrCreate("MultipaneView_" + pageKey);
            lock (pocket.Mutex)
            {
                if (!(pocket[PocketEntry] is MultipaneViewController controller))
                {
                    controller = new MultipaneViewController(pocket.StatePocketKey);
                    pocket[PocketEntry] = controller;
                }
                return controller;
            }
        }

        public string StatePocketKey { get; }

        public IList<PortalPane> Panes => _panes;

        public PortalPane ActivePane { get; private set; }

        /// <summary>
        /// Set while the active pane holds changes its page has not applied yet.
        /// </summary>
        public bool ActiveHasChanged { get; set; }

        /// <summary>
        /// Adds the pane in the first free slot and makes it active.
        /// </summary>
        public void CreatePaneAndSwitch(PortalPane pane)
        {
            var slot = Enumerable.Range(0, MaxPanes).Cast<int?>().FirstOrDefault(i => _panes.All(p => p.Slot != i));
            if (slot == null)
                throw new InvalidOperationException($"No more than {MaxPanes} panes can be open.");

            pane.Slot = slot;
            _panes.Add(pane);
            _modifiedPanes.Add(pane);
            SwitchPane(pane);
        }

        public void SwitchPane(PortalPane pane)
        {
            if (!_panes.Contains(pane))
                throw new ArgumentException("The pane is not open on this page.", nameof(pane));

            ActivePane = pane;
            ActiveHasChanged = false;
            EventManager.Current.InvokePortalPaneCollectionChanged(this);
        }

        /// <summary>
        /// Removes the pane; when it was active, the pane before it (else the first) becomes active.
        /// </summary>
        public void ClosePane(PortalPane pane)
        {
            var index = _panes.IndexOf(pane);
            if (index < 0)
                return;

            _panes.RemoveAt(index);
            _modifiedPanes.Add(pane);
            if (ActivePane == pane)
            {
                ActivePane = _panes.Count == 0 ? null : _panes[Math.Max(0, index - 1)];
                ActiveHasChanged = false;
            }
            EventManager.Current.InvokePortalPaneCollectionChanged(this);
        }

        /// <summary>
        /// The panes added or closed since the last call.
        /// </summary>
        public IEnumerable<PortalPane> FetchAndClearModifiedPanes()
        {
            var modified = _modifiedPanes.Where(pane => pane.Slot != null).ToArray();
            _modifiedPanes.Clear();
            return modified;
        }

        /// <summary>
        /// The ephemeral panes other than the given one.
        /// </summary>
        public IEnumerable<PortalPane> OtherEphemeralPanes(PortalPane startingPane)
        {
            return _panes.Where(pane => pane.IsEphemeral && pane != startingPane).ToArray();
        }
    }
}
