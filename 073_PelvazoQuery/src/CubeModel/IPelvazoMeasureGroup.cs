namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// A measure group of the cube, found by its unique name.
    /// </summary>
    public interface IPelvazoMeasureGroup : IUniqueNameCubeObject, ICubeObject
    {
    }
}
