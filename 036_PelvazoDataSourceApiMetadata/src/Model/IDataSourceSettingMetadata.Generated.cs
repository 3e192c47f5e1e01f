/*
 * The common shape of one data source setting. It has a key, a grid position by Row and Column,
 * and a label key. It has flags for what the setting affects, deprecation data and an optional
 * disabling condition. Accept hands the setting to a visitor for handling specific to its kind.
 */
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceSettingMetadata
    {
        string Key { get; }
        int Row { get; }
        int Column { get; }
        string LabelKey { get; }
        bool AffectsTables { get; }
        bool AffectsConnection { get; }
        bool AffectsOAuth { get; }
        bool Overridable { get; }
        /// <summary>
        /// MemberNotNullWhen tells nullable analysis that DeprecationMessageKey is non-null once
        /// IsDeprecated returns true. Callers may therefore skip the null check only inside that
        /// branch.
        /// </summary>
        [MemberNotNullWhen(true, "DeprecationMessageKey")]
        bool IsDeprecated { get; }
        string DeprecationMessageKey { get; }
        T Accept<T>(IDataSourceSettingMetadataVisitor<T> visitor);
        SystemParameterSetting SystemParameterSetting { get; }
        Maybe<IDisabledOnCondition> DisabledCondition { get; }
    }
}
