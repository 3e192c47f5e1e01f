/*
 * Converts a reference from a processing script to a pipeline. The reference holds the persisted
 * pipeline reference and a flag saying whether the script modifies that pipeline. Pipeline
 * conversion is delegated to the injected persisted pipeline reference converter in both
 * directions, and the flag is copied as is.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class ProcessScriptPipelineReferenceConverter :
        ReferenceTypeConverter
            <IProcessScriptPipelineReferenceState, SProcessScriptPipelineReference>, IProcessScriptPipelineReferenceConverter
    {
        private IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter;

        public ProcessScriptPipelineReferenceConverter(
            IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter)
        {
            this.persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
        }

        /// <summary>
        /// The flag is copied directly. The pipeline part is produced by the injected converter
        /// from domainModel.Pipeline.
        /// </summary>
        protected override SProcessScriptPipelineReference ToSerializationModelWhenNotNull(IProcessScriptPipelineReferenceState domainModel)
        {
            return new SProcessScriptPipelineReference
            {
                PipelineReference = persistedPipelineReferenceConverter.ToSerializationModel(domainModel.Pipeline),
                ScriptModifiesPipeline = domainModel.ScriptModifiesPipeline
            };
        }

        /// <summary>
        /// The constructor takes the flag first and the converted pipeline reference second, the
        /// reverse of the initializer order above.
        /// </summary>
        protected override IProcessScriptPipelineReferenceState ToDomainModelWhenNotNull(SProcessScriptPipelineReference serializationModel)
        {
            return new ProcessScriptPipelineReferenceState(serializationModel.ScriptModifiesPipeline, persistedPipelineReferenceConverter.ToDomainModel(serializationModel.PipelineReference));
        }
    }
}
