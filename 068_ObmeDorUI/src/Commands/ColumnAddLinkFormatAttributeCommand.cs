using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class ColumnAddLinkFormatAttributeCommand : ICommand
    {
        private IValidationRunner validationRunner;
        private IPipeline pipeline;

        public ColumnAddLinkFormatAttributeCommand(IValidationRunner validationRunner, IPipeline pipeline)
        {
            this.validationRunner = validationRunner;
            this.pipeline = pipeline;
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
                    this.pipeline.Analytics[new ColumnId(this.ColumnId)].AttributeAnalytics.AddLinkFormatAttribute(
                        new LocalColumnReference(formatColumn));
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
