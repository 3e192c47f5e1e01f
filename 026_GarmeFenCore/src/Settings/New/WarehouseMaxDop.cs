namespace GarmeFen.Core.Settings.New;

/// <summary>
/// The maximum degree of parallelism applied to the warehouse database when a model is processed (048's process job
/// factory passes it to ApplyMaxDopJob, which hands Value to the warehouse command executor). Written from those callers;
/// 0, SQL Server's own default, lets the server choose.
/// </summary>
[SingleInstance]
public class WarehouseMaxDop : IntegerSetting<ISystemSettingsStore>
{
    public WarehouseMaxDop(ISystemSettingsStore store) : base(store) { }

    public override string Key => "WarehouseMaxDop";

    public override int Minimum => 0;
    public override bool IsDebugSetting => true;
}
