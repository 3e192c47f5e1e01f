/*
 * Sets whether a role's permission for one cube dimension filters measures. Execute finds the
 * first dimension permission with a matching id and overwrites its FilterMeasures flag. First
 * throws InvalidOperationException if the role has no permission for that dimension.
 */
using System.Linq;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class SetDimensionFilterMeasuresCommand : ICommand
{
    readonly IModelRole _role;

    public SetDimensionFilterMeasuresCommand(
        IModelRole role)
    {
        _role = role;
    }

    public string CubeDimensionId { get; set; }
    public bool FilterMeasures { get; set; }

    public void Execute()
    {
        _role.Permissions.DimensionPermissions.First(p => p.CubeDimensionId == new CubeDimensionId(CubeDimensionId))
            .FilterMeasures = FilterMeasures;
    }

    public void Revert() { }
}
