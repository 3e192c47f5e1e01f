/*
 * Plain data models for client-side controls: a base that carries an Id, standalone controls that
 * add a state key and a view-state object, and concrete combo box, progress bar and resolution
 * controls. The resolution classes set view-state flags in their constructors. The
 * ResourceResolution base constructor runs first and marks every resolution refreshable, and
 * MissingMemberResolution then also marks itself savable.
 */
namespace GarmeFen.Portal.ClientControls
{
    using System.Collections.Generic;
    using Pelvazo.UI.OptionItems;

    [System.Serializable]
    public abstract class ClientControlBase
    {
        public string Id { get; set; }
    }

    [System.Serializable]
    public abstract class ClientStandaloneControl : ClientControlBase
    {
        public string StatePocketKey { get; set; }

        /// <summary>
        /// Created inline, so derived constructors can set flags on it without a null check.
        /// </summary>
        public StandaloneControlViewState ViewState { get; set; } = new StandaloneControlViewState();
    }

    public class StandaloneControlViewState
    {
        public bool IsRefreshable { get; set; }

        public bool CanBeSaved { get; set; }
    }

    [System.Serializable]
    public class ComboBox : ClientControlBase
    {
        /// <summary>
        /// A new combo box starts enabled, while ReadOnly and MultipleSelections start false.
        /// </summary>
        public bool Enabled { get; set; } = true;

        public bool ReadOnly { get; set; }

        public int Width { get; set; }

        public bool MultipleSelections { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new combo box has no options instead of null.
        /// </summary>
        public IEnumerable<PelvazoOptionItem> Items { get; set; } = new List<PelvazoOptionItem>();

        public string Value { get; set; }

        public object Attributes { get; set; }
    }

    [System.Serializable]
    public class ProgressBar : ClientControlBase
    {
        public int DisplayDelay { get; set; }

        public int PollInterval { get; set; }
    }

    public abstract class ResourceResolution : ClientStandaloneControl
    {
        protected ResourceResolution()
        {
            this.ViewState.IsRefreshable = true;
        }
    }

    public class ResolutionWizard : ResourceResolution
    {
        public string PromptOnImportResourceProvider { get; set; }

        public string MissingMembersProvider { get; set; }

        public string ValidateResourceProvider { get; set; }

        public string ViewStateKey { get; set; }
    }

    public class ReviewCalculationsResolution : ResourceResolution
    {
        public string PromptOnImportResourceProvider { get; set; }
    }

    public class MissingMemberResolution : ResourceResolution
    {
        public MissingMemberResolution()
        {
            // This runs after the base constructor, so the instance ends with both IsRefreshable
            // and CanBeSaved set to true.
            this.ViewState.CanBeSaved = true;
        }

        public string MissingMembersProvider { get; set; }
    }

    public class ValidateResolution : ResourceResolution
    {
        public string ResourceProvider { get; set; }
    }

    public class Div
    {
    }

    public class ViewerRibbon
    {
    }
}
