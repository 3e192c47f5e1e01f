/*
 * Permission that denies all access to one cube dimension and always reports itself as not
 * dynamic.
 */
namespace ObmeDor.Core.Security;

public class DenyAccessCubeDimensionPermission : ICubeDimensionPermission
{
    public DenyAccessCubeDimensionPermission(CubeModel.CubeDimensionId cubeDimensionId)
    {
        CubeDimensionId = cubeDimensionId;
    }

    public CubeModel.CubeDimensionId CubeDimensionId { get; }
    public bool AllowAccess => false;
    public bool IsDynamic => false;
}
