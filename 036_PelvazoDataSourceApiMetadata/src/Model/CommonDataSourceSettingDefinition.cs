/*
 * Immutable bundle of the attributes every setting kind shares: key, grid position, label key,
 * effect flags, system parameter, optional disable condition and deprecation info. Each typed
 * setting metadata class receives one through the base constructor and forwards its common
 * properties to it.
 */
using System.Diagnostics.CodeAnalysis;

using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class CommonDataSourceSettingDefinition
  {
    /// <summary>
    /// Stores each argument as given, with no range or null checks.
    /// </summary>
    public CommonDataSourceSettingDefinition(
      string key, 
      int row, 
      int column, 
      string labelKey, 
      bool affectsTables, 
      bool affectsConnection, 
      bool overridable, 
      SystemParameterSetting systemParameterSetting,
      Maybe<IDisabledOnCondition> disabledOnCondition, 
      bool affectsOAuth, 
      bool isDeprecated, 
      string? deprecationMessageKey
    )
    {
      Key = key;
      Row = row;
      Column = column;
      LabelKey = labelKey;
      AffectsTables = affectsTables;
      AffectsConnection = affectsConnection;
      AffectsOAuth = affectsOAuth;
      Overridable = overridable;
      this.SystemParameterSetting = systemParameterSetting;
      DisabledOnCondition = disabledOnCondition;
      IsDeprecated = isDeprecated;
      DeprecationMessageKey = deprecationMessageKey;
    }

    public string Key { get; }
    public int Row { get; }
    public int Column { get; }
    public string LabelKey { get; }
    public bool AffectsTables { get; }
    public bool AffectsConnection { get; }
    public bool AffectsOAuth { get; }
    public bool Overridable { get; }
    public SystemParameterSetting SystemParameterSetting { get; }
    public Maybe<IDisabledOnCondition> DisabledOnCondition { get; }
    /// <summary>
    /// Tells nullable analysis that DeprecationMessageKey is non-null when this is true. The
    /// constructor does not check this, so callers passing isDeprecated as true must supply a
    /// message key themselves.
    /// </summary>
    [MemberNotNullWhen(true, nameof(DeprecationMessageKey))]
    public bool IsDeprecated { get; }
    public string? DeprecationMessageKey { get; }
  }
}
