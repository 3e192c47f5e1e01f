/*
 * Turns shape file mappings into ChartShape values, pairing the shape file's id and key property
 * with the mapping's location property and auto-map flag. The factory is registered as a single
 * instance for IChartShapeFactory.
 */
namespace GarmeFen.Presentation.Charts
{
    using System.Collections.Generic;
    using System.Linq;
    using GarmeFen.Resources.Shapes;
    using global::Autofac.AttributeExtensions;
    using global::Pelvazo.Collections;

    [SingleInstance(As = new[] { typeof(IChartShapeFactory) })]
    public class ChartShapeFactory: IChartShapeFactory
    {
        public IEnumerable<ChartShape> ChartShapes(IEnumerable<ShapeFileMapping> shapes)
        {
            // Mappings with no readable shape file come back as null and are dropped, so the
            // result can be shorter than the input.
            return shapes.Select(CreateChartShape).NotNull();
        }

        private static ChartShape CreateChartShape(ShapeFileMapping mapping)
        {
            ShapeFile shapeFile = mapping.Resource.ResourceForRead;

            // ResourceId and KeyProperty come from the shape file, while LocationProperty and
            // IsAutoMapped come from the mapping itself.
            return shapeFile is null ? null : new ChartShape() { ResourceId = shapeFile.Id, KeyProperty = shapeFile.KeyProperty, LocationProperty = mapping.LocationProperty, IsAutoMapped = mapping.IsAutoMapped};
        }
    }
}
