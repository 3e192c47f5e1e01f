using System.Diagnostics.CodeAnalysis;

using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  /// <summary>
  /// One setting as written in the JSON. The layout, option, default and validation members are all
  /// optional.
  /// </summary>
  public class MDataSourceSetting
  {
    public int? Row { get; set; }
    public int? Column { get; set; }
    public required string Key { get; set; }
    public required MSettingType Type { get; set; }
    public MControlType? Control { get; set; }
    public MDataSourceSettingOptions? Options { get; set; }
    public MSystemParameter? SystemParameter { get; set; }
    public required string LabelKey { get; set; }
    public string? ItemLabelKey { get; set; }
    public string? Tooltip { get; set; }
    public string? Placeholder { get; set; }
    /// <summary>
    /// Newtonsoft fills an object property with the token's natural type: integers arrive as long,
    /// and objects or arrays as JToken. Readers must convert according to Type.
    /// </summary>
    public object? DefaultValue { get; set; }
    public bool AffectsTables { get; set; }
    public bool AffectsConnection { get; set; }
    public bool AffectsOAuth { get; set; }
    public bool Overridable { get; set; }
    public Maybe<string> DisableOn { get; set; }
    public string[]? FilePathKeys { get; set; }
    public string[]? SupportedExtensions { get; set; }
    public MSettingInitialization? Initialize { get; set; }
    public bool CanBeEmpty { get; set; }
    public string? ForUserName { get; set; }
    public int? DefaultYearOffset { get; set; }
    public int? DefaultMonth { get; set; }
    public int? DefaultDay { get; set; }
    public bool IsSensitive { get; set; }
    //Include this in place of the systemParameter if you want to allow defining a email user name to be just a string even if setting to {sys.username} isn't working correctly.
    public bool UserNameWithDomain { get; set; }
    public string? MustContain { get; set; }
    /// <summary>
    /// Minimum value for control types: Number
    /// </summary>
    public long? MinimumValue { get; set; }
    /// <summary>
    /// Maximum value for control types: Number
    /// </summary>
    public long? MaximumValue { get; set; }

    /// <summary>
    /// Code that checks this flag may treat DeprecationMessageKey as non-null. JSON that marks a
    /// setting deprecated needs to supply the key as well.
    /// </summary>
    [MemberNotNullWhen(true, nameof(DeprecationMessageKey))]
    public bool IsDeprecated { get; set; }
    public string? DeprecationMessageKey { get; set; }
  }
}
