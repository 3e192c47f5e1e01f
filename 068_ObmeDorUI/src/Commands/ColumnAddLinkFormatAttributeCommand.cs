using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class ColumnAddLinkFormatAttributeCommand : ICommand
    {
        private IValidationRunner validationRunner;
        private IPipeline pipeline;
        private ILinkTemplateResolver linkTemplateResolver;
        private IPipelineParametersProvider parametersProvider;

        public ColumnAddLinkFormatAttributeCommand(IValidationRunner validationRunner, IPipeline pipeline,
            ILinkTemplateResolver linkTemplateResolver, IPipelineParametersProvider parametersProvider)
        {
            this.validationRunner = validationRunner;
            this.pipeline = pipeline;
            this.linkTemplateResolver = linkTemplateResolver;
            this.parametersProvider = parametersProvider;
        }

        public string ColumnId { get; set; }

        public string FormatColumnId { get; set; }

        /// <summary>
        /// The change runs inside RunAndValidate so validation follows the edit.
        /// </summary>
        public void Execute()
        {
            this.validationRunner.RunAndValidate(() =>
            {
                // An unknown FormatColumnId makes the command a silent no-op rather than an error.
                IColumn formatColumn = this.pipeline.Schema.Columns.FirstOrDefault(c => c.Id.Value == this.FormatColumnId);
                if (formatColumn != null)
                {
                    // Throws if ColumnId has no entry in Analytics; the format column is
                    // referenced by the column object found above, not by raw id.
                    // Link formats are keyed by token here: the column fills the first token of the
                    // column's link template that has no column yet; with none free nothing is added.
                    var attributeAnalytics = this.pipeline.Analytics[new ColumnId(this.ColumnId)].AttributeAnalytics;
                    var token = (this.linkTemplateResolver.Resolve(attributeAnalytics, new ParameterResolver(this.parametersProvider.ParametersFor(this.pipeline)))
                        .Safe(NamedLinkTemplateConverter.ExtractTokens) ?? new string[0])
                        .FirstOrDefault(t => !attributeAnalytics.LinkFormatAttributes.ContainsKey(t));
                    if (token != null)
                        attributeAnalytics.SetLinkFormat(token, new LocalColumnReference(formatColumn));
                }
            });
        }

        /// <summary>
        /// Empty, so undo does nothing here.
        /// </summary>
        public void Revert()
        {
        }
    }
}
