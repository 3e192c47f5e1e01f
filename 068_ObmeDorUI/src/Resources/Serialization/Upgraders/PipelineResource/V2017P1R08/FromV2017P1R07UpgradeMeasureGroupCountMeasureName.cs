/*
 * Moves a pipeline from V2017P1R07 to V2017P1R08 by collapsing two count-measure settings under
 * Analytics.MeasureGroupAnalytics into one localizable CountMeasureName. When
 * ShouldUsePipelineNameForCountMeasureName is true the name is the pipeline's default-culture
 * display name plus " Count"; otherwise CustomCountMeasureName is used. The old settings are
 * removed afterwards, so the new value must be computed first. The pipeline name is read through
 * Name.Display.Translations.$values, so Display must already be a translations object rather than
 * a plain string.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R08
{
    [Component(ComponentLifestyle.SingleInstance)]
    class FromV2017P1R07UpgradeMeasureGroupCountMeasureName : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private readonly StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader;

        public FromV2017P1R07UpgradeMeasureGroupCountMeasureName(StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader)
        {
            this.stringToLocalizableStringUpgrader = stringToLocalizableStringUpgrader;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            JsonObject measureGroupAnalytics = json
                .ValueAs<JsonObject>("Analytics")
                .ValueAs<JsonObject>("MeasureGroupAnalytics");

            // The pipeline name is passed as a delegate so the Name path is walked only when the
            // flag asks for it; a pipeline using a custom name never touches it.
            this.AddCountMeasureName(measureGroupAnalytics, () => GetPipelineName(json));
            RemoveCountMeasureNameOverrideElements(measureGroupAnalytics);
        }

        private void AddCountMeasureName(JsonObject measureGroupAnalytics, global::System.Func<string> getPipelineName)
        {
            string currentCountMeasureName = GetCurrentCountMeasureName(measureGroupAnalytics, getPipelineName);
            // Whichever string is chosen, including the custom name, is stored as localizable
            // JSON, replacing any existing CountMeasureName.
            measureGroupAnalytics["CountMeasureName"] = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(currentCountMeasureName);
        }

        static string GetCurrentCountMeasureName(JsonObject measureGroupAnalytics, global::System.Func<string> getPipelineName)
        {
            if (measureGroupAnalytics.ValueAs<bool>("ShouldUsePipelineNameForCountMeasureName"))
            {
                // Example: a pipeline whose default translation is "Sales" gets "Sales Count".
                return $"{getPipelineName()} Count";
            }
            var customCountMeasureName = measureGroupAnalytics.ValueAs<string>("CustomCountMeasureName");
            return customCountMeasureName;
        }

        private static string GetPipelineName(JsonObject root)
        {
            // Single throws unless exactly one translation has Culture "default", so zero or
            // duplicate default entries stop the upgrade.
            return root
                .ValueAs<JsonObject>("Name")
                .ValueAs<JsonObject>("Display")
                .ValueAs<JsonObject>("Translations")
                .ValueAs<JsonArray>("$values")
                .Cast<JsonObject>().Single(translation => translation.ValueAs<string>("Culture") == "default")
                .ValueAs<string>("Value");
        }

        private static void RemoveCountMeasureNameOverrideElements(JsonObject measureGroupAnalytics)
        {
            measureGroupAnalytics.Remove("ShouldUsePipelineNameForCountMeasureName");
            measureGroupAnalytics.Remove("CustomCountMeasureName");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }

        public global::System.Version FromVersion => PipelineResourceVersion.V2017P1R07;
        public global::System.Version ToVersion => PipelineResourceVersion.V2017P1R08;
    }
}
