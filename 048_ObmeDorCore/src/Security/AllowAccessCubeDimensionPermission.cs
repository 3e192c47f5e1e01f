/*
 * Permission that grants access to one cube dimension with no filter and always reports itself as
 * not dynamic.
 */
namespace ObmeDor.Core.Security;

public class AllowAccessCubeDimensionPermission : ICubeDimensionPermission
{
    public AllowAccessCubeDimensionPermission(CubeModel.CubeDimensionId cubeDimensionId)
    {
        CubeDimensionId = cubeDimensionId;
    }

    public CubeModel.CubeDimensionId CubeDimensionId { get; }
    public bool AllowAccess => true;
    public bool IsDynamic => false;
}
