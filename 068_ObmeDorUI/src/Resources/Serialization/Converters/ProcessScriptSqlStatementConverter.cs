/*
 * Converts a processing script SQL statement, meaning its statement text plus its pipeline tokens.
 * Text is copied unchanged, and each token goes through the injected pipeline reference converter.
 */
using System.Linq;

using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    public class ProcessScriptSqlStatementConverter :
        ReferenceTypeConverter
            <IProcessScriptSqlStatementState, SProcessScriptSqlStatement>, IProcessScriptSqlStatementConverter
    {
        private IProcessScriptPipelineReferenceConverter processScriptPipelineReferenceConverter;

        public ProcessScriptSqlStatementConverter(IProcessScriptPipelineReferenceConverter processScriptPipelineReferenceConverter)
        {
            this.processScriptPipelineReferenceConverter = processScriptPipelineReferenceConverter;
        }

        /// <summary>
        /// Tokens are converted one at a time and copied into a list at once, so the serialization
        /// model holds finished objects.
        /// </summary>
        protected override SProcessScriptSqlStatement ToSerializationModelWhenNotNull(IProcessScriptSqlStatementState domainModel)
        {
            return new SProcessScriptSqlStatement
            {
                PipelineTokens = domainModel.PipelineTokens.Select(t => processScriptPipelineReferenceConverter.ToSerializationModel(t)).ToList(),
                Statement = domainModel.Statement
            };
        }

        /// <summary>
        /// The token Select is passed without ToList, so token conversion happens only when
        /// ProcessScriptSqlStatementState or later code enumerates the sequence. If the same
        /// sequence is enumerated again, the conversion runs again.
        /// </summary>
        protected override IProcessScriptSqlStatementState ToDomainModelWhenNotNull(SProcessScriptSqlStatement serializationModel)
        {
            return new ProcessScriptSqlStatementState(
                serializationModel.Statement, 
                serializationModel.PipelineTokens.Select(t => processScriptPipelineReferenceConverter.ToDomainModel(t)));
        }
    }
}
