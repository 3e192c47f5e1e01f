/*
 * Loads the feature collection of a resource, given the resource id and a set of key property
 * values.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public interface IShapeLoader
    {
        ResourceFeatureCollection GetFeatureCollection(Guid resourceId, HashSet<string> keyPropertyValues);
    }
}
