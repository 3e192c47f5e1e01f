/*
 * Option provider for cell-set views: it reports whether column summaries are visual, exposes
 * summary menus and selection-dependent context items, assigns client owner ids recursively
 * through items, and updates items.
 */
using System.Collections.Generic;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public interface ICellSetViewOptionProvider : IOptionProvider
    {
        bool VisualColumnSummaries { get; }

        IEnumerable<PelvazoOptionItemBase> SummaryMenus();

        IEnumerable<PelvazoOptionItemBase> GetContextItems(CellSetSelectionContext context);

        void SetClientOwnerIdRecursive(IEnumerable<PelvazoOptionItemBase> items);
        void Update(IEnumerable<PelvazoOptionItemBase> items);
    }
}
