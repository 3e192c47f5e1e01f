/*
 * Runs the saver steps that happen before a model resource is saved. The old simple model view
 * saver stores data sources only while the new simple model view switch is off. The date pipeline
 * saver runs only when its feature is enabled. The two checks are independent, so either, both or
 * neither may run, old view first. A new handler is created for each resolution.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    [InstancePerDependency(As = new[] { typeof(IResourceControlBeforeSaveHandler<ModelResource>) })]
    internal class ModelResourceOnBeforeSaveHandler :
        IResourceControlBeforeSaveHandler<ModelResource>
    {
        private readonly OldSimpleModelViewSaver _oldSimpleModelViewSaver;
        private readonly DatePipelineSaver _datePipelineSaver;
        private readonly ISimpleModelDatePipelineFeature _simpleModelDatePipelineFeature;

        public ModelResourceOnBeforeSaveHandler(
            OldSimpleModelViewSaver oldSimpleModelViewSaver,
            DatePipelineSaver datePipelineSaver,
            ISimpleModelDatePipelineFeature simpleModelDatePipelineFeature)
        {
            _oldSimpleModelViewSaver = oldSimpleModelViewSaver;
            _datePipelineSaver = datePipelineSaver;
            _simpleModelDatePipelineFeature = simpleModelDatePipelineFeature;
        }

        public void OnBeforeSave(ModelResource modelResource)
        {
            if (!ModellerSwitch.NewSimpleModelView.Enabled)
                _oldSimpleModelViewSaver.SaveDataSources();

            if (_simpleModelDatePipelineFeature.Enabled)
                _datePipelineSaver.SaveDatePipeline();
        }
    }
}
