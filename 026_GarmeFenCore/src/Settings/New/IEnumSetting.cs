namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// An enum setting whatever its enum type: written from the name of the enum member.
    /// </summary>
    public interface IEnumSetting : ISetting
    {
        void WriteTo(ISettingWriter writer, string serializedValue);
    }
}
