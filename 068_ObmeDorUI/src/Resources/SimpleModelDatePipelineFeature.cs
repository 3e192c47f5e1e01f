/*
 * Reports the simple model date pipeline as enabled only when the lite solutions feature is
 * licensed and both the new simple model view switch and its date pipeline switch are on. It is
 * re-evaluated on every read.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(ISimpleModelDatePipelineFeature) })]
    public class SimpleModelDatePipelineFeature : ISimpleModelDatePipelineFeature
    {
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
        public SimpleModelDatePipelineFeature(ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            this.licensedFeaturesProvider = licensedFeaturesProvider;
        }

        public bool Enabled => licensedFeaturesProvider.IsLicensed("Feature.LiteSolutions")
                            && ModellerSwitch.NewSimpleModelView.Enabled
                            && ModellerSwitch.NewSimpleModelViewDatePipeline.Enabled;
    }
}
