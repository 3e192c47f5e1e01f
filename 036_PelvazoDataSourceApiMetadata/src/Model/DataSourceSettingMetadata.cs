/*
 * Base class for all typed setting metadata. It holds the shared definition and exposes each
 * common attribute as a read-through property, while subclasses add their typed defaults and
 * implement Accept to choose the matching visitor overload.
 */
using System.Diagnostics.CodeAnalysis;

using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public abstract class DataSourceSettingMetadata : IDataSourceSettingMetadata
  {
    /// <summary>
    /// Set only in the constructor; the properties below read it on every access.
    /// </summary>
    private CommonDataSourceSettingDefinition _setting;

    protected DataSourceSettingMetadata(CommonDataSourceSettingDefinition setting)
    {
      _setting = setting;
    }

    public string Key => _setting.Key;
    public int Row => _setting.Row;
    public int Column => _setting.Column;
    public string LabelKey => _setting.LabelKey;
    public bool AffectsTables => _setting.AffectsTables;
    public bool AffectsConnection => _setting.AffectsConnection;
    public bool AffectsOAuth => _setting.AffectsOAuth;
    public SystemParameterSetting SystemParameterSetting => _setting.SystemParameterSetting;
    /// <summary>
    /// Exposed under the name DisabledCondition, not the definition's DisabledOnCondition.
    /// </summary>
    public Maybe<IDisabledOnCondition> DisabledCondition => _setting.DisabledOnCondition;
    public bool Overridable => _setting.Overridable;
    public bool IsDeprecated => _setting.IsDeprecated;
    public string? DeprecationMessageKey => _setting.DeprecationMessageKey;

    public abstract T Accept<T>(IDataSourceSettingMetadataVisitor<T> visitor);
  }
}
