/*
 * Common shape of every setting: a string Key, and Accept, which takes a visitor and returns its
 * typed result.
 */
namespace ObmeDor.Core.Source;

public interface IDataSourceSetting
{
    string Key { get; }
    T Accept<T>(IDataSourceSettingVisitor<T> settingVisitor);
}
