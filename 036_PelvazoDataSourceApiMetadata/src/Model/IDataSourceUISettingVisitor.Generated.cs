/*
 * A visitor over eleven UI setting kinds, returning T. Unlike the general setting visitor, it has
 * no plain string-list or optioned string-list overloads, so those kinds have no UI-specific
 * dispatch here.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceUISettingVisitor<out T>
    {
        T Visit(IFileDataSourceUISettingMetadata fileDataSourceUISettingMetadata);
        T Visit(IStringDataSourceUISettingMetadata stringDataSourceUISettingMetadata);
        T Visit(IPasswordDataSourceUISettingMetadata passwordDataSourceUISettingMetadata);
        T Visit(ICharacterDataSourceUISettingMetadata characterDataSourceUISettingMetadata);
        T Visit(IBoolDataSourceUISettingMetadata boolDataSourceUISettingMetadata);
        T Visit(ILongDataSourceUISettingMetadata longDataSourceUISettingMetadata);
        T Visit(IDateTimeDataSourceUISettingMetadata dateTimeDataSourceUISettingMetadata);
        T Visit(IEnumDataSourceUISettingMetadata enumDataSourceUISettingMetadata);
        /// <summary>
        /// The overloads are listed in a different order from the general visitor. C# resolves an
        /// overload by parameter type, so this order has no effect on dispatch.
        /// </summary>
        T Visit(IOptionedStringDataSourceUISettingMetadata optionedStringDataSourceUISettingMetadata);
        T Visit(IOptionedCharacterDataSourceUISettingMetadata optionedCharacterDataSourceUISettingMetadata);
        T Visit(IOptionedLongDataSourceUISettingMetadata optionedLongsDataSourceUISettingMetadata);
    }
}
