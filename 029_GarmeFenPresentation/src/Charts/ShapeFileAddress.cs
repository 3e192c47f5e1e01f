/*
 * Pairs a shape file id with a property value, and both are set only through the constructor.
 */
using System;

namespace GarmeFen.Presentation.Charts
{
    public class ShapeFileAddress
    {
        public ShapeFileAddress(Guid shapeFileId, string propertyValue)
        {
            ShapeFileId = shapeFileId;
            PropertyValue = propertyValue;
        }

        public Guid ShapeFileId { get; private set; }

        public string PropertyValue { get; private set; }
    }
}
