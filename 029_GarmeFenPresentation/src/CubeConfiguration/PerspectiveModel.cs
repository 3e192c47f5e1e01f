/*
 * Shapes the perspective data the client receives. Each ClientPerspective lists, by name, the
 * measure groups, measures, named sets, dimensions and hierarchies it exposes. ClientState groups
 * these perspectives with a default perspective id and a date dimension key format.
 */
#nullable disable
#pragma warning disable IDE1006 // Naming Styles
namespace GarmeFen.Presentation.CubeConfiguration;

using System;
using System.Collections.Generic;
using global::GarmeFen.Core;

public class ClientPerspective
{
    public Guid Id { get; set; }
    public string Caption { get; set; }
    public IEnumerable<string> MeasureGroup { get; set; }
    public IEnumerable<string> Measure { get; set; }
    public IEnumerable<string> NamedSet { get; set; }
    public IEnumerable<string> Dimension { get; set; }
    public IEnumerable<string> Hierarchy { get; set; }
}


[AllowLegacyDeserialization]
public class ClientState
{
    public IEnumerable<ClientPerspective> Perspectives { get; set; }
    public Guid DefaultPerspectiveId { get; set; }
    public string DateDimensionKeyFormat { get; set; }
}
