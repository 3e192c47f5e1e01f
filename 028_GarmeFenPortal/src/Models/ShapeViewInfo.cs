/*
 * View info for shape file resources, adding nothing to its generic base.
 */
using GarmeFen.Resources;
using GarmeFen.Resources.Shapes;

namespace GarmeFen.Portal.Models
{
    public class ShapeViewInfo : ResourceViewInfo<ShapeFile>
    {
    }
}
