#pragma warning disable 1591

namespace Pelvazo.Web.Core
{
    using Pelvazo.FeatureSwitching;

    /// <summary>
    /// Toggles of the web core (read where each feature is served), in the form of the other
    /// switch classes (e.g. the portal's); the switch list reads them by reflection.
    /// </summary>
    public static class WebCoreSwitch
    {
        public static readonly FeatureSwitch LoadContentFromSource = new FeatureSwitch(
            name: "LoadContentFromSource",
            group: FeatureSwitchGroup.Development,
            description: "Serve content files from the source tree beside the site instead of the deployed copies.",
            stage: FeatureSwitchStage.Private);

        public static readonly FeatureSwitch UnsupportedContentCultures = new FeatureSwitch(
            name: "UnsupportedContentCultures",
            group: FeatureSwitchGroup.Development,
            description: "Use the browser's cultures as they are, even where no content is translated for them.",
            stage: FeatureSwitchStage.Private);

        public static readonly FeatureSwitch NoToolCallApproval = new FeatureSwitch(
            name: "NoToolCallApproval",
            group: FeatureSwitchGroup.Development,
            description: "Run copilot tool calls without asking the user to approve them.",
            stage: FeatureSwitchStage.Private);

        public static readonly FeatureSwitch SolutionDevelopment = new FeatureSwitch(
            name: "SolutionDevelopment",
            group: FeatureSwitchGroup.Development,
            description: "Offer the solution development tools, such as starting a solution test.",
            stage: FeatureSwitchStage.Private);
    }
}
