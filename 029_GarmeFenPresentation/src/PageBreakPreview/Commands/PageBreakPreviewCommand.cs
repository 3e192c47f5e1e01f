/*
 * Base for page break preview commands. It takes the view state's print design once, in the
 * constructor, and gives subclasses its pagination info.
 */
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.PageBreakPreview.Commands
{
    public abstract class PageBreakPreviewCommand : ICommand
    {
        /// <inheritdoc/>
        public abstract void Execute();
        /// <inheritdoc/>
        public abstract void Revert();

        protected PageBreakPreviewCommand(ICellSetViewState viewState)
        {
            PrintDesign = viewState.PrintDesign;
        }
        protected CellSetPrintDesign PrintDesign { get; }
        /// <summary>
        /// This is read through PrintDesign on every access and is not stored.
        /// </summary>
        protected PaginationInfo PaginationInfo => PrintDesign.PaginationInfo;
    }
}
