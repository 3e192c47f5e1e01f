/*
 * Chooses the drop handler for a placeholder by testing its runtime type in a fixed order: set
 * list, formula, tuple, then generic query-part placeholder. Each match is passed to an abstract
 * factory method that subclasses implement, and a placeholder matching none yields null.
 */
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    public abstract class DropHandlerFactory
    {
        protected DropHandlerFactory(PlaceholderHelper placeholderHelper)
        {
            PlaceholderHelper = placeholderHelper;
        }

        protected PlaceholderHelper PlaceholderHelper { get; }
        protected ICubeConnectionInfo Connection => PlaceholderHelper.Connection;

        public virtual IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
        {
            // Order matters: a placeholder that is several of these types gets the handler for the
            // first type tested.
            if (placeholder is SetListQueryPlaceholder)
            {
                return GetSetListDropHandler(dropInfo);
            }
            if (placeholder is IFormulaQueryPlaceholder)
            {
                return GetFormulaDropHandler(dropInfo);
            }
            if (placeholder is TupleQueryPlaceholder)
            {
                return GetTupleDropHandler(dropInfo);
            }
            if (placeholder is QueryPartQueryPlaceholder)
            {
                return GetQueryPartDropHandler(dropInfo);
            }
            // Callers must be ready for null when no placeholder kind matches.
            return null;
        }

        protected abstract IDropHandler GetSetListDropHandler(TabDropInfo dropInfo);
        protected abstract IDropHandler GetQueryPartDropHandler(TabDropInfo dropInfo);
        protected abstract IDropHandler GetTupleDropHandler(TabDropInfo dropInfo);
        protected abstract IDropHandler GetFormulaDropHandler(TabDropInfo dropInfo);
    }
}
