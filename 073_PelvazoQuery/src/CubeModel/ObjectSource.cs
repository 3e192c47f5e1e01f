namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// Where a cube object is defined.
    /// </summary>
    public enum ObjectSource
    {
        AnalysisServices,
        Pelvazo
    }
}
