using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.CellSetRegressionTesting.Results;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections.Trees;
using Pelvazo.XpressionGrid;
using Serilog;

namespace GarmeFen.Portal.CellSetRegressionTesting.SolutionTesting
{
    /// <summary>
    /// A solution test's result for one cell set: the cell set is evaluated and laid out as a text table of member
    /// captions and formatted cell values, one line a row. Only the captions' table is filled in (with the query's
    /// MDX): SolutionRegressionTestResourceResultSerializer keeps no other part, so the expected results read back
    /// carry the rest empty. A cell set that fails to evaluate gives an EvaluationFailedResourceResult.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ICellSetTestResultGenerator) })]
    internal class SolutionCellSetTestResultGenerator : ICellSetTestResultGenerator
    {
        private readonly ILogger _logger;

        public SolutionCellSetTestResultGenerator(ILogger logger)
        {
            _logger = logger;
        }

        public IRegressionTestResourceResult GenerateResult(CellSetResource cellSetResource)
        {
            try
            {
                var evaluator = cellSetResource.CreateEvaluator();
                var snapshot = evaluator.Evaluate() ?? new CellSetSnapshot(cellSetResource, null);
                return new EvaluatedResourceResult(cellSetResource)
                {
                    Snapshot = snapshot,
                    AsciiWithCaptions = AsciiTable(snapshot),
                    AsciiWithUniqueNames = string.Empty,
                    Html = string.Empty,
                    Css = string.Empty,
                    Mdx = evaluator.GetMdx() ?? string.Empty
                };
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Solution test: {ResourceName} could not be evaluated", cellSetResource.Name.Value);
                return new EvaluationFailedResourceResult(cellSetResource, e);
            }
        }

        // A header line of column captions, a line of dashes, then each row's caption and its cells.
        private static string AsciiTable(CellSetSnapshot snapshot)
        {
            var columns = snapshot.VisibleColumnNodes.Where(n => !n.IsBlank()).ToList();
            var lines = new List<string> { Line(string.Empty, columns.Select(Caption)), "----" };
            lines.AddRange(snapshot.VisibleRowNodes.Where(n => !n.IsBlank())
                .Select(row => Line(Caption(row), columns.Select(column => snapshot.Cell(column, row)?.Content.FormattedValue ?? string.Empty))));
            return string.Join(Environment.NewLine, lines);
        }

        private static string Line(string rowCaption, IEnumerable<string> cells) =>
            string.Join(" | ", new[] { rowCaption }.Concat(cells));

        // A node's caption with its parents' captions before it, e.g. "2024 / Q1".
        private static string Caption(NTreeNode<PartialTupleTreeNodeInfo> node)
        {
            var captions = new List<string>();
            for (var n = node; n != null && n.NodeValue != null; n = n.Parent)
                captions.Insert(0, n.NodeValue.Caption);
            return string.Join(" / ", captions);
        }
    }
}
