using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New;

/// <summary>
/// The maximum degree of parallelism applied to the warehouse before a model is processed
/// (0, the default, leaves the choice to the server).
/// </summary>
[SingleInstance]
public class WarehouseMaxDop : IntegerSetting<ISystemSettingsStore>
{
    public WarehouseMaxDop(ISystemSettingsStore store) : base(store) { }

    public override string Key => "WarehouseMaxDop";

    public override int Minimum => 0;
}
