/*
 * Represents a blank page in a report pack, reports its item type, and sends visitors to their
 * Visit overload for this item.
 */
using System;

namespace GarmeFen.Resources.ReportPacks
{
    [Serializable]
    public class BlankPageReportPackItem : ReportPackItem
    {
        public override ReportPackItemType ItemType { get { return ReportPackItemType.BlankPage; } }

        public override T Accept<TArg, T>(IReportPackItemVisitor<TArg, T> visitor, TArg arg)
        {
            return visitor.Visit(this, arg);
        }
    }
}
