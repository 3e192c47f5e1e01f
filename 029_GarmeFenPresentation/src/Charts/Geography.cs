/*
 * Holds where a member sits on a map: a point, and the shape file entries it matches.
 */
#nullable disable
namespace GarmeFen.Presentation.Charts
{
    using System.Collections.Generic;
    using GarmeFen.Resources.Charts;

    public class Geography
    {
        public GeographicPoint Position { get; set; }
        public IEnumerable<ShapeFileAddress> ShapeAddresses { get; set; }
    }
}
