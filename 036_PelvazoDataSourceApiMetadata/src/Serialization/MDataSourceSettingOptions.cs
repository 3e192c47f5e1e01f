/*
 * Describes where a setting's options come from and how they behave: a source type, dependency and
 * cache keys, optional fixed values, list-membership flags and a default option.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MDataSourceSettingOptions
  {
    public required MDataSourceOptionsType Type { get; set; }
    public IReadOnlyList<string>? Dependencies { get; set; }
    public IReadOnlyList<string>? UsesCacheKeys { get; set; }
    public MDataSourceSettingOption[]? Values { get; set; }
    public bool AllowValueNotFromList { get; set; }
    public bool MustContainSomeValuesFromList { get; set; }
    public bool UsesConnection { get; set; }
    public bool UsesOAuth { get; set; }
    public MDefaultOption? Default { get; set; }
  }
}
