/*
 * Turns one setting's metadata into the validation rules that apply to it, using the data source
 * and context captured at construction. CreateRules dispatches on the metadata kind. Plain kinds
 * build their rules here, while optioned kinds (string, character, long, enum and string list) are
 * handed to the generic optioned rule set together with the matching type-specific rule set. The
 * plain-kind methods are iterators, so they read setting values and decide on rules only when the
 * result is enumerated. Every plain kind starts with the deprecation rule, then adds emptiness,
 * format or range rules as its metadata demands.
 */
using System.Collections.Generic;
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

/// <summary>
/// Built per call by DataSourceSettingRuleSet, so its captured data source and context belong to
/// the setting currently being validated.
/// </summary>
public class DataSourceValidationRuleFactory
{
    private IConfiguredDataSource dataSource;
    private ICultureProvider cultureProvider;
    /// <summary>
    /// Already carries the key of the setting being validated and its connection flag, and is
    /// shared by every rule this factory yields.
    /// </summary>
    private ValidationContext validationContext;
    private ITextCollectionProvider textCollectionProvider;
    private IGenericOptionedDataSourceSettingRuleSet genericOptionedDataSourceSettingRuleSet;
    private IOptionedDataSourceSettingRuleSet<IOptionedStringDataSourceSettingMetadata> optionedStringDataSourceSettingRuleSet;
    private IOptionedDataSourceSettingRuleSet<IOptionedCharacterDataSourceSettingMetadata> optionedCharacterDataSourceSettingRuleSet;
    private IOptionedDataSourceSettingRuleSet<IOptionedLongDataSourceSettingMetadata> optionedLongDataSourceSettingRuleSet;
    private IOptionedDataSourceSettingRuleSet<IOptionedStringListDataSourceSettingMetadata> optionedStringListDataSourceSettingRuleSet;
    private IOptionedDataSourceSettingRuleSet<IEnumDataSourceSettingMetadata> enumDataSourceSettingRuleSet;
    /// <summary>
    /// Consulted only by file settings, and only when no file is stored.
    /// </summary>
    private IIsInCloudSetting isInCloud;

    public DataSourceValidationRuleFactory(
        IConfiguredDataSource dataSource, 
        ICultureProvider cultureProvider, 
        ValidationContext validationContext,
        ITextCollectionProvider textCollectionProvider, 
        IGenericOptionedDataSourceSettingRuleSet genericOptionedDataSourceSettingRuleSet, 
        IOptionedDataSourceSettingRuleSet<IOptionedStringDataSourceSettingMetadata> optionedStringDataSourceSettingRuleSet, 
        IOptionedDataSourceSettingRuleSet<IOptionedCharacterDataSourceSettingMetadata> optionedCharacterDataSourceSettingRuleSet, 
        IOptionedDataSourceSettingRuleSet<IOptionedLongDataSourceSettingMetadata> optionedLongDataSourceSettingRuleSet, 
        IOptionedDataSourceSettingRuleSet<IOptionedStringListDataSourceSettingMetadata> optionedStringListDataSourceSettingRuleSet, 
        IOptionedDataSourceSettingRuleSet<IEnumDataSourceSettingMetadata> enumDataSourceSettingRuleSet, 
        IIsInCloudSetting isInCloud)
    {
        this.dataSource = dataSource;
        this.cultureProvider = cultureProvider;
        this.validationContext = validationContext;
        this.textCollectionProvider = textCollectionProvider;
        this.genericOptionedDataSourceSettingRuleSet = genericOptionedDataSourceSettingRuleSet;
        this.optionedStringDataSourceSettingRuleSet = optionedStringDataSourceSettingRuleSet;
        this.optionedCharacterDataSourceSettingRuleSet = optionedCharacterDataSourceSettingRuleSet;
        this.optionedLongDataSourceSettingRuleSet = optionedLongDataSourceSettingRuleSet;
        this.optionedStringListDataSourceSettingRuleSet = optionedStringListDataSourceSettingRuleSet;
        this.enumDataSourceSettingRuleSet = enumDataSourceSettingRuleSet;
        this.isInCloud = isInCloud;
    }
    

    /// <summary>
    /// Each lambda handles one metadata kind. The arguments are positional, so their order must
    /// follow the parameter order of Match. Only the optioned kinds receive the cancellation token.
    /// </summary>
    public IEnumerable<IValidationRule> CreateRules(IDataSourceSettingMetadata metadata, CancellationToken cancellationToken)
    {
        return metadata.Match(_ => FileRules(_), _ => StringRules(_), _ => OptionedStringRules(_, cancellationToken),
            _ => PasswordRules(_), _ => CharRules(_), _ => OptionedCharRules(_, cancellationToken), _ => BoolRules(_),
            _ => LongRules(_), _ => OptionedLongRules(_, cancellationToken), _ => DateTimeRules(_),
            _ => EnumRules(_, cancellationToken), _ => StringListRules(_),
            _ => OptionedStringListRules(_, cancellationToken));
    }

    private IEnumerable<IValidationRule> FileRules(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata)
    {
        // Cast to the file setting type; its value feeds both the local-file rule and the
        // not-empty rule below.
        var fileSetting =
            dataSource.Settings.FindUsingMetadata(fileDataSourceSettingMetadata) as IDataSourceFileSetting;
            
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(fileDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
        // Example: in the cloud, with no stored file, not ambiguous and CanBeEmpty false, three
        // rules result: deprecation, local file and not empty.
        if (!dataSource.StoredFile.HasFile && isInCloud.Value)
        {
            yield return new IsNotLocalFileValidationRule(dataSource.DataGatewayId, fileSetting, validationContext);
        }
        
        // An ambiguous stored file takes precedence: the ambiguity rule replaces the not-empty
        // check rather than joining it.
        if (dataSource.StoredFile.AmbiguousFile)
        {
            yield return new AmbiguousDataSourceFileValidationRule(validationContext);
        }
        else if (!dataSource.StoredFile.HasFile && !fileDataSourceSettingMetadata.CanBeEmpty)
        {
            // The path is trimmed, so a value of only spaces counts as empty.
            yield return new MetadataBasedDataSourceFieldIsNotEmptyValidationRule(fileDataSourceSettingMetadata, fileSetting.Value.Trim(),
                cultureProvider, validationContext, textCollectionProvider);
        }
    }

    private IEnumerable<IValidationRule> StringRules(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
    {
        // Trimmed once and reused by every rule below, so a value of only spaces becomes empty.
        var settingValue = dataSource.Settings
            .FindUsingMetadata(stringDataSourceSettingMetadata).Value
            .Trim();
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(stringDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
        if (!stringDataSourceSettingMetadata.CanBeEmpty)
        {
            yield return new MetadataBasedDataSourceFieldIsNotEmptyValidationRule(stringDataSourceSettingMetadata, settingValue, cultureProvider, validationContext, textCollectionProvider);
        }

        // Format checks run only on a non-empty value. An empty optional string yields just the
        // deprecation rule, and an empty required one yields deprecation plus not-empty.
        if (settingValue.IsNotEmpty())
        {
            // The substring rule is added only when the metadata defines a required substring.
            if (stringDataSourceSettingMetadata.RequiredSubstring.IsNotEmpty())
            {
                yield return new DataSourceFieldContainsSubstringValidationRule(
                    stringDataSourceSettingMetadata, settingValue, cultureProvider, validationContext, textCollectionProvider);
            }

            if (stringDataSourceSettingMetadata.IsUserNameWithDomain)
            {
                yield return new UserNameInCorrectFormatValidationRule(validationContext, settingValue,
                    stringDataSourceSettingMetadata, cultureProvider, textCollectionProvider);
            }
        }
    }

    private IEnumerable<IValidationRule> OptionedStringRules(
        IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata,
        CancellationToken cancellationToken)
    {
        // Not an iterator: the generic rule set is called as soon as Match selects this branch and
        // builds the rules for string values using the optioned string rule set.
        return genericOptionedDataSourceSettingRuleSet
            .Rules<string, IOptionedStringDataSourceSettingMetadata>(dataSource, optionedStringDataSourceSettingMetadata, optionedStringDataSourceSettingRuleSet,
                validationContext, cancellationToken);
    }

    private IEnumerable<IValidationRule> PasswordRules(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
    {
        var passwordSetting =
            dataSource.Settings.FindUsingMetadata(passwordDataSourceSettingMetadata) as IDataSourcePasswordSetting;
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(passwordDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
        // An optional password gets only the deprecation rule.
        if (passwordDataSourceSettingMetadata.CanBeEmpty)
        {
            yield break;
        }

        var userNameKey = passwordDataSourceSettingMetadata.LinkedUserNameSettingKey;
        // With a linked user-name setting, a password is demanded only once that user name is
        // entered. A missing, non-string or empty user name ends the sequence after the
        // deprecation rule. Example: user name "admin" with an empty password yields deprecation
        // plus not-empty, while an empty user name yields deprecation only.
        if (userNameKey != null)
        {
            var userNameSetting = dataSource.Settings.GetSetting(userNameKey) as IDataSourceStringSetting;
            if (userNameSetting == null || !userNameSetting.Value.IsNotEmpty())
            {
                yield break;
            }
        }
    
        // Reached when no user name is linked or the linked one has a value; unlike string
        // settings, the password value is passed without trimming.
        yield return new MetadataBasedDataSourceFieldIsNotEmptyValidationRule(passwordDataSourceSettingMetadata,
            passwordSetting.Value, cultureProvider, validationContext, textCollectionProvider);
    }

    private IEnumerable<IValidationRule> CharRules(
        ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
    {
        // Character settings carry only the deprecation rule; character options go through
        // OptionedCharRules instead.
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(charDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
    }
    
    private IEnumerable<IValidationRule> OptionedCharRules(
        IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata,
        CancellationToken cancellationToken)
    {
        // Same delegation as optioned strings, with char as the value type.
        return genericOptionedDataSourceSettingRuleSet.Rules<char, IOptionedCharacterDataSourceSettingMetadata>(
            dataSource, optionedCharDataSourceSettingMetadata, optionedCharacterDataSourceSettingRuleSet, validationContext, cancellationToken);
    }
        
    private IEnumerable<IValidationRule> BoolRules(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
    {
        // Boolean settings carry only the deprecation rule.
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(boolDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
    }
        
    /// <summary>
    /// Long settings get the deprecation rule; of the range bounds, only those that are set produce rules.
    /// </summary>
    private IEnumerable<IValidationRule> LongRules(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
    {
        // Read once and shared by both bound rules; with a range of only a maximum, only the
        // maximum bound rule is returned.
        var currentValue = dataSource.Settings.FindUsingMetadata(longDataSourceSettingMetadata).Value;
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(longDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
        // Each bound is tested on its own. With both bounds set, three rules result in this order:
        // deprecation, maximum, minimum.
        if (longDataSourceSettingMetadata.AcceptableRange.MaximumValue.HasValue)
        {
            yield return new DataSourceLongSettingLessThanMaximumValueValidationRule(longDataSourceSettingMetadata,
                currentValue, cultureProvider, validationContext, textCollectionProvider);
        }

        if (longDataSourceSettingMetadata.AcceptableRange.MinimumValue.HasValue)
        {
            yield return new DataSourceLongSettingGreaterThanMinimumValueValidationRule(longDataSourceSettingMetadata,
                currentValue, cultureProvider, validationContext, textCollectionProvider);
        }
    }
        
    private IEnumerable<IValidationRule> OptionedLongRules(
        IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata,
        CancellationToken cancellationToken)
    {
        // Same delegation as optioned strings, with long as the value type.
        return genericOptionedDataSourceSettingRuleSet.Rules<long, IOptionedLongDataSourceSettingMetadata>(
            dataSource, optionedLongDataSourceSettingMetadata, optionedLongDataSourceSettingRuleSet, validationContext, cancellationToken);
    }
        
    private IEnumerable<IValidationRule> DateTimeRules(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
    {
        // Date-time settings carry only the deprecation rule; no range or format rule is built
        // here.
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(dateTimeDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
    }

    private IEnumerable<IValidationRule> EnumRules(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata,
        CancellationToken cancellationToken)
    {
        // Enum values are handled as strings and paired with the enum rule set.
        return genericOptionedDataSourceSettingRuleSet.Rules<string, IEnumDataSourceSettingMetadata>(
            dataSource, enumDataSourceSettingMetadata, enumDataSourceSettingRuleSet, validationContext, cancellationToken);
    }

    private IEnumerable<IValidationRule> StringListRules(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
    {
        // String lists without options get only the deprecation rule.
        yield return new DataSourceSettingIsNotDeprecatedValidationRule(stringListDataSourceSettingMetadata, validationContext, cultureProvider, textCollectionProvider);
    }
        
    private IEnumerable<IValidationRule> OptionedStringListRules(
        IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata, CancellationToken cancellationToken)
    {
        // Optioned string lists also use string as the value type; their rule set additionally
        // holds the company setting rule set supplied by DataSourceSettingRuleSet.
        return genericOptionedDataSourceSettingRuleSet.Rules<string, IOptionedStringListDataSourceSettingMetadata>(
            dataSource, optionedStringListDataSourceSettingMetadata, optionedStringListDataSourceSettingRuleSet, validationContext, cancellationToken);
    }
}
