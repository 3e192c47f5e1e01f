/*
 * Prints a cell set into a fixed page size for a dashboard cell. Any exception from the fragment
 * factory is logged as a warning, with this type's name, and becomes an error fragment, so the
 * caller always gets a fragment back.
 */
using System;
using Serilog;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Resources.CellSets;
using GarmeFen.Portal.Printing.Resources.Errors;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class ConstrainedCellSetHtmlPrinter :
        IConstrainedHtmlPrinter
    {
        private IScreenSizedCellSetFragmentFactory _fragmentFactory;
        private IErrorHtmlFragmentFactory _errorHtmlFragmentFactory;

        public ConstrainedCellSetHtmlPrinter(
            IScreenSizedCellSetFragmentFactory fragmentFactory,
            IErrorHtmlFragmentFactory errorHtmlFragmentFactory)
        {
            _fragmentFactory = fragmentFactory;
            _errorHtmlFragmentFactory = errorHtmlFragmentFactory;
        }

        public IScriptedHtmlFragment Print(GarmeFen.Resources.Printing.Size<Pixels> pageSize)
        {
            try
            {
                // The catch covers only this call; exceptions from the error fragment factory
                // still propagate.
                return _fragmentFactory.Create(pageSize);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "An error occurred in {TypeName}", this.GetType().Name);
                return _errorHtmlFragmentFactory.Create(ex);
            }
        }
    }
}
