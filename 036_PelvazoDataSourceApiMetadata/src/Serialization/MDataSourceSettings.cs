/*
 * Versioned settings container with required setting groups, plus an optional array of advanced
 * settings kept outside any group.
 */
using System;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MDataSourceSettings
  {
    public required Version Version { get; set; }
    public required MDataSourceSettingGroup[] SettingGroups { get; set; }
    public MDataSourceSetting[]? AdvancedSettings { get; set; }
  }
}
