/*
 * Boolean system setting shown under the miscellaneous category.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class NewUIByDefault : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public NewUIByDefault(ISystemSettingsStore store) : base(store) { }

    public override string Key => "NewUIByDefault";
	/// <summary>
	/// True is the value this setting supplies as its default, overriding the value BooleanSetting
	/// would otherwise give.
	/// </summary>
	protected override bool DefaultValue => true;
	public string Category => CoreSettingsText.cMiscellaneous;
    public string Caption => CoreSettingsText.pUseNewUIByDefault;
    public string Description => CoreSettingsText.pUseNewUIByDefault_Desc;
}
