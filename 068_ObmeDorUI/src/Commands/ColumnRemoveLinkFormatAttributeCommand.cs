/*
 * Within the validation runner, drops every link-format binding on one column that points at the
 * column named by FormatColumnId. Execute finds the analytics for ColumnId, keeps only the token
 * entries whose reference is to another column, and writes those back as the full set. Revert has
 * an empty body, so the removed bindings are not restored.
 */
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class ColumnRemoveLinkFormatAttributeCommand : ICommand
    {
        private IValidationRunner validationRunner;
        private IPipeline pipeline;

        public ColumnRemoveLinkFormatAttributeCommand(IValidationRunner validationRunner, IPipeline pipeline)
        {
            this.validationRunner = validationRunner;
            this.pipeline = pipeline;
        }

        public string ColumnId { get; set; }

        public string FormatColumnId { get; set; }

        public void Execute()
        {
            this.validationRunner.RunAndValidate(() =>
            {
                // Link formats are keyed by token here: every token bound to the format column is unbound.
                var attributeAnalytics = this.pipeline.Analytics[new ColumnId(this.ColumnId)].AttributeAnalytics;
                // The whole collection is replaced in one call, not edited entry by entry; when
                // nothing matches, the same pairs are written back unchanged.
                attributeAnalytics.SetLinkFormatAttributes(attributeAnalytics.LinkFormatAttributes
                    .Where(a => !a.Value.ColumnId.Equals(new ColumnId(this.FormatColumnId))).Select(a => (a.Key, a.Value)).ToList());
            });
        }

        public void Revert()
        {
        }
    }
}
