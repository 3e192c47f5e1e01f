namespace Pelvazo.Query.UI.DimensionTree
{
    // Moved here from 030's Pelvazo.CubeModel (PelvazoCubeModel.cs): the dimension tree files in
    // 028 read it from this namespace, and 030's display folders use the same type.
    /// <summary>
    /// None is the zero value, so a default DisplayFolderType reads as None.
    /// </summary>
    public enum DisplayFolderType
    {
        None = 0,
        Measures = 1,
        Hierarchies = 2,
        SetsAndCalculatedMeasures = 3
    }
}
