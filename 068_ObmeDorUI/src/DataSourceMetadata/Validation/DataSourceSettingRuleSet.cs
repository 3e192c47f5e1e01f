/*
 * Decides which validation rules apply to one data source setting. CreateRules first asks the
 * condition judge whether the setting's disabled condition holds for the current settings, stored
 * file and gateway presence. If it does, no rules are returned. Otherwise it copies the validation
 * context with the setting's key and connection flag and builds a fresh
 * DataSourceValidationRuleFactory for that data source, which picks rules by metadata kind. The
 * generic optioned rule set receives an adapter over this same instance, so rules for other
 * settings can be requested by key and come back through CreateRules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSource.OAuth;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

/// <summary>
/// Holds only the collaborators given to its constructor; per-setting state lives in the context
/// and factory built on each call, so nothing carries over between calls.
/// </summary>
public class DataSourceSettingRuleSet : IDataSourceSettingRuleSet
{
    private ICultureProvider cultureProvider;
    private IUnsafeLabeledOptionProvider unsafeLabeledOptionProvider;
    private ILogger logger;
    private IDataGatewayRepository dataGatewayRepository;
    private ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider;
    private IIsInCloudSetting isInCloud;
    private IDataSourceConditionSatisfiedJudge dataSourceSettingEnabledJudge;
    private ISettingUsesConnectionJudge settingUsesConnectionJudge;
    private ISettingDependsOnOAuthJudge settingDependsOnOAuthJudge;
    private OrganizationId organizationId;
    private IDataSourceCompanySettingRuleSet dataSourceCompanySettingRuleSet;
    private ILatestDataSourceMetadataProvider metadataProvider;
    private IDependentSettingsRetriever dependentSettingsRetriever;
    private Core.DomainModel.Validation.IValidator validator;

    public DataSourceSettingRuleSet(
        ICultureProvider cultureProvider,
        IUnsafeLabeledOptionProvider unsafeLabeledOptionProvider,
        ILogger logger,
        IDataGatewayRepository dataGatewayRepository,
        ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider,
        IIsInCloudSetting isInCloud,
        IDataSourceConditionSatisfiedJudge dataSourceSettingEnabledJudge,
        ISettingUsesConnectionJudge settingUsesConnectionJudge,
        ISettingDependsOnOAuthJudge settingDependsOnOAuthJudge,
        OrganizationId organizationId,
        IDataSourceCompanySettingRuleSet dataSourceCompanySettingRuleSet,
        ILatestDataSourceMetadataProvider metadataProvider,
        IDependentSettingsRetriever dependentSettingsRetriever,
        Core.DomainModel.Validation.IValidator validator
    )
    {
        this.cultureProvider = cultureProvider;
        this.unsafeLabeledOptionProvider = unsafeLabeledOptionProvider;
        this.logger = logger;
        this.dataGatewayRepository = dataGatewayRepository;
        this.dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
        this.isInCloud = isInCloud;
        this.dataSourceSettingEnabledJudge = dataSourceSettingEnabledJudge;
        this.settingUsesConnectionJudge = settingUsesConnectionJudge;
        this.settingDependsOnOAuthJudge = settingDependsOnOAuthJudge;
        this.organizationId = organizationId;
        this.dataSourceCompanySettingRuleSet = dataSourceCompanySettingRuleSet;
        this.metadataProvider = metadataProvider;
        this.dependentSettingsRetriever = dependentSettingsRetriever;
        this.validator = validator;
    }

    public IEnumerable<Core.DomainModel.Validation.IValidationRule> CreateRules(
        IDataSourceSettingMetadata settingMetadata,
        IConfiguredDataSource dataSource,
        Core.DomainModel.Validation.ValidationContext validationContext,
        CancellationToken cancellationToken)
    {
        // True when the data source carries a data gateway id and false when it has none; it is
        // one of the inputs the disabled-condition judge evaluates.
        var dataGatewaySettingExists = dataSource.DataGatewayId.Select(_ => true).Or(false);

        // When the disabled condition holds, the setting gets an empty rule list whatever its
        // value, and no factory is built.
        return dataSourceSettingEnabledJudge.Satisfies(
            settingMetadata.DisabledCondition,
            dataSource.Settings,
            dataSource.StoredFile,
            dataGatewaySettingExists
        )
            ? Array.Empty<Core.DomainModel.Validation.IValidationRule>()
            : GetRulesForSetting(settingMetadata,
                dataSource,
                validationContext,
                cancellationToken);
    }

    private IEnumerable<Core.DomainModel.Validation.IValidationRule> GetRulesForSetting(
        IDataSourceSettingMetadata settingMetadata,
        IConfiguredDataSource dataSource,
        Core.DomainModel.Validation.ValidationContext validationContext,
        CancellationToken cancellationToken)
    {
        // The context is enriched before the factory is built, because the factory stores it and
        // hands it to every rule it creates.
        return CreateRuleFactory(dataSource, AddRulePropertiesToContext(validationContext, settingMetadata))
            .CreateRules(settingMetadata, cancellationToken);
    }

    private DataSourceValidationRuleFactory CreateRuleFactory(
        IConfiguredDataSource dataSource,
        Core.DomainModel.Validation.ValidationContext validationContext)
    {
        // The text collection is fetched for the data source's package before the factory exists
        // and is shared by every rule that factory creates.
        var textCollectionProvider = dataSourceTextCollectionProvider.BlockAndGetTextCollectionProvider(dataSource.PackageId);
        // Passing this instance into the adapter closes a loop: the dependency judge can obtain
        // rules for another setting by its key, which re-enters CreateRules with that setting's
        // metadata and the same disabled-condition check. Each optioned rule set is typed to the
        // value kind it handles.
        return new DataSourceValidationRuleFactory(dataSource, cultureProvider, validationContext,
            textCollectionProvider,
            new GenericOptionedDataSourceSettingRuleSet(
                unsafeLabeledOptionProvider, 
                new DataSourceSettingDependenciesValidJudge(
                    metadataProvider, 
                    dependentSettingsRetriever, 
                    new Core.DomainModel.Validation.DataSourceSettingRuleSetFactory(new DataSourceSettingRuleSetAdapter(metadataProvider, this)), 
                    validator), 
                logger, 
                dataGatewayRepository, 
                settingUsesConnectionJudge, 
                settingDependsOnOAuthJudge, 
                organizationId
            ),
            new OptionedStringDataSourceSettingRuleSet(cultureProvider, dataSourceTextCollectionProvider),
            new OptionedCharacterDataSourceSettingRuleSet(cultureProvider, dataSourceTextCollectionProvider),
            new OptionedLongDataSourceSettingRuleSet(cultureProvider, dataSourceTextCollectionProvider),
            new OptionedStringListDataSourceSettingRuleSet(cultureProvider, dataSourceTextCollectionProvider, dataSourceCompanySettingRuleSet),
            new EnumDataSourceSettingRuleSet(cultureProvider, dataSourceTextCollectionProvider),
            isInCloud
        );
    }

    private static Core.DomainModel.Validation.ValidationContext AddRulePropertiesToContext(
        Core.DomainModel.Validation.ValidationContext validationContext,
        IDataSourceSettingMetadata settingMetadata)
    {
        // The with expression makes a copy, so the caller's context is left unchanged; each
        // setting's rules see that setting's key, and its AffectsConnection flag is stored as
        // PreventsTestConnection.
        return validationContext with
        {
            DataSourceSettingKey = settingMetadata.Key,
            PreventsTestConnection = settingMetadata.AffectsConnection
        };
    }
}
