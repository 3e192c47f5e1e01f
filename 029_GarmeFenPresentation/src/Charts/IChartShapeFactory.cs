/*
 * Maps shape file mappings to chart shapes; neither the input nor the result is null.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Shapes;

namespace GarmeFen.Presentation.Charts;

public interface IChartShapeFactory
{
    [NotNull] IEnumerable<ChartShape> ChartShapes([NotNull] IEnumerable<ShapeFileMapping> shapes);
}
