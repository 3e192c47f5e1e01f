using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Web.UI;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using Pelvazo.IO;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    ///     Encapsulates a Resource Pane associated with a particular Resource Reference and View Mode.
    ///     NOTE: This is a some-what temporary solution, to represent the PaneControl created for
    ///     a Resource Reference, but it has some constraints on it.  The return type of the
    ///     <see cref="CreateControlInstance" /> method must be TemplateControl derived.
    /// </summary>
    /// <remarks>
    ///     This class may require more modifications in the future for generalization to both
    ///     WebForms and otherwise control implemented Widgets.  For now, we are going to implement
    ///     this class similar to the one in CMS, but focused on Analysis Resources.
    /// </remarks>
    public class WebFormsResourcePane : ResourcePane
    {
        /// <summary>
        /// Both values pass straight to the base pane, which owns the reference and view mode used
        /// when the control is created.
        /// </summary>
        public WebFormsResourcePane(IResourceReference resourceReference, ResourceControlType viewMode) : base(resourceReference, viewMode)
        {
        }

        public override PanedControl CreateControlInstance(TemplateControl container, string id)
        {
            // The container argument is not used; the instance is kept in ControlInstance so later
            // callers reach the same control, and each call replaces it.
            this.ControlInstance = new InteractiveResourceControlContainer(this.ResourceReferenceContainer, this.ViewMode) { ID = id };
            return ControlInstance;
        }

        /// <summary>
        /// <copydocfrom cref="CreateControlInstance(TemplateControl,string)"/>
        /// </summary>
        [ScriptIgnore]
        [JsonIgnore]
        public InteractiveResourceControlContainer ControlInstance { get; private set; }
    }
}
