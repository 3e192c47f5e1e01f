namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// Where a cube object is defined.
    /// </summary>
    public enum ObjectSource
    {
        AnalysisServices,
        Pelvazo,
        // 028's DimensionTreeNodeSpecifierFactory (another version) names the portal's own calculated
        // resources this way.
        PelvazoCalculatedResource = Pelvazo,
        // 028's copilot DimensionTreeBuilder names the portal's saved resources (named sets, calculated members kept
        // on the portal server, not in the cube) this way.
        Server = Pelvazo
    }
}
