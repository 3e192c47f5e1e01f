/*
 * A sequence of member properties that also exposes the latitude and longitude properties as two
 * separate sequences.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    public interface IGeographicalMemberProperties : IEnumerable<IPelvazoMemberProperty>
    {
        IEnumerable<IPelvazoMemberProperty> Latitudes { get; }

        IEnumerable<IPelvazoMemberProperty> Longitudes { get; }
    }
}
