using System;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    internal class SolutionUpgradePane : AngularBootstrapPane
    {
        public const string SolutionUpgradeTemplatePath = "solutionUpgrade";

        /// <summary>
        /// The pane of a model resource taking part in a running solution upgrade; the client gets
        /// the model resource id (clean JSON, the form ResourceLoadManager matches open panes by).
        /// </summary>
        public SolutionUpgradePane(Guid modelResourceId)
            : base(
                SolutionUpgradeTemplatePath,
                "Solution Upgrade",
                WebCoreContent.Images_Upgrade_svg,
                IconNames.Upgrade,
                null,
                modelResourceId.PelvazoToCleanJson(),
                typeof(SolutionUpgradePane).FullName)
        {
            ModelResourceId = modelResourceId;
        }

        /// <summary>
        /// The model resource whose upgrade the pane shows.
        /// </summary>
        public Guid ModelResourceId { get; }
    }
}
