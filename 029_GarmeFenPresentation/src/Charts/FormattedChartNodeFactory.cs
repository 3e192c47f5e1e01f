/*
 * Converts a cell set node tree into formatted chart nodes by recursing through the children. Each
 * node's tuple is its parent's tuple with the node's own hierarchy replaced by its member. That
 * tuple selects the series appearance, which picks the X and Y axes. Geographical chart types also
 * attach geography to nodes that have a member.
 */
using System;
using System.Linq;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.Charts
{
    public class FormattedChartNodeFactory : IFormattedChartNodeFactory
    {
        private readonly IGeographyFactory _geographyFactory;
        private readonly ChartAppearanceSettings _chartAppearance;

        public FormattedChartNodeFactory(
            IGeographyFactory geographyFactory,
            ChartAppearanceSettings chartAppearance)
        {
            if (geographyFactory == null)
            {
                throw new ArgumentNullException("geographyFactory");
            }

            if (chartAppearance == null)
            {
                throw new ArgumentNullException("chartAppearance");
            }

            _geographyFactory = geographyFactory;
            _chartAppearance = chartAppearance;
        }

        public IFormattedChartNode Create(ICellSetNode node, IPelvazoTuple parentTuple)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (parentTuple == null)
            {
                throw new ArgumentNullException("parentTuple");
            }

            // Members of the node's own hierarchy are dropped so the tuple never holds two members
            // of one hierarchy. For example, parent tuple (Region A, Product X) and a Product Y
            // node give (Region A, Product Y).
            var parentMembers = parentTuple.Members.Where(m => m.Hierarchy != node.Hierarchy);

            // A node with no member contributes nothing, so its tuple keeps only the filtered
            // parent members.
            var tuple =
                node.Member == null
                    ? new PelvazoTuple(parentMembers)
                    : new PelvazoTuple(parentMembers.Append(node.Member));

            // A series with no stored settings falls back to a default appearance, and its axis
            // ids then resolve through the lookups below.
            var seriesAppearance = _chartAppearance.Series.Get(tuple) ?? new SeriesAppearance();

            // An axis id that matches no configured axis is replaced by that direction's primary
            // axis id.
            var result = new FormattedChartNode(node.Hierarchy, node.MemberHash.ToString())
            {
                LNum = node.LNum,
                DateTime = node.Date,
                Caption = node.Caption,
                IsLeafMember = node.IsLeafMember,
                IsSummary = node.IsSummary,
                XAxisId = _chartAppearance.XAxes.Get(seriesAppearance.XAxisId) != null ? seriesAppearance.XAxisId : _chartAppearance.XAxes.PrimaryAxisId,
                YAxisId = _chartAppearance.YAxes.Get(seriesAppearance.YAxisId) != null ? seriesAppearance.YAxisId : _chartAppearance.YAxes.PrimaryAxisId,
            };

            if (node.Member != null)
            {
                if (_chartAppearance.ChartType.IsGeographical())
                {
                    result.Geography = _geographyFactory.CreateGeography(node.Member);
                }
            }

            // Children receive this node's tuple, so deeper nodes gather members from every level
            // above.
            result.AddChildren(node.Children.Select(child => Create(child, tuple)));

            return result;
        }
    }
}
