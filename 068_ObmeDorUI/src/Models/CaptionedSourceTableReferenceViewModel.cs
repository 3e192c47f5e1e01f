/*
 * Extends a source table reference with a caption read live from the wrapped table's label.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class CaptionedSourceTableReferenceViewModel : SourceTableReferenceViewModel
    {
        private ISourceTable sourceTable;

        /// <summary>
        /// A null table throws here, because its TableId is read to build the base.
        /// </summary>
        public CaptionedSourceTableReferenceViewModel(ISourceTable sourceTable) : base(sourceTable.TableId)
        {
            this.sourceTable = sourceTable;
        }

        public string Caption => sourceTable.Label;
    }
}
