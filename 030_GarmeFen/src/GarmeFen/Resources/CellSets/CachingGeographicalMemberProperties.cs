/*
 * Wraps a geographical member property source and computes its latitude and longitude lists once,
 * on first access, while plain enumeration still passes straight through to the wrapped source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets;

public class CachingGeographicalMemberProperties: IGeographicalMemberProperties
{
    private readonly IGeographicalMemberProperties _decorated;
    /// <summary>
    /// These hold the materialized lists, so later reads do not enumerate the wrapped source again;
    /// Lazy's default mode lets only one thread run each factory.
    /// </summary>
    private readonly Lazy<IEnumerable<IPelvazoMemberProperty>> _latitudes;
    private readonly Lazy<IEnumerable<IPelvazoMemberProperty>> _longitudes;

    public CachingGeographicalMemberProperties(IGeographicalMemberProperties decorated)
    {
        _decorated = decorated;
        _latitudes = new Lazy<IEnumerable<IPelvazoMemberProperty>>(() => _decorated.Latitudes.ToList());
        _longitudes = new Lazy<IEnumerable<IPelvazoMemberProperty>>(() => _decorated.Longitudes.ToList());
    }

    public IEnumerable<IPelvazoMemberProperty> Latitudes => _latitudes.Value;
    public IEnumerable<IPelvazoMemberProperty> Longitudes => _longitudes.Value;

    [Pelvazo.Attributes.MustDisposeResource]
    public IEnumerator<IPelvazoMemberProperty> GetEnumerator()
    {
        return _decorated.GetEnumerator();
    }

    /// <inheritdoc />
    [Pelvazo.Attributes.MustDisposeResource]
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
