/*
 * Decides whether a pipeline that loads from a data source must fall back to a full load, and
 * returns the reason. ComputeFullLoadMessage resolves the loader's data source and returns a
 * reason at once when no incremental column name is set. Otherwise it runs the timestamp-column
 * rules against the materialization's source schema, staging schema and staging keys. The first
 * failing rule's code is mapped to a reason by GetRuleMessage, and a null result means incremental
 * loading may go ahead.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IDataSourceIncrementalSettingsFullLoadMessageProvider) })]
    internal class DataSourceIncrementalSettingsFullLoadMessageProvider : IDataSourceIncrementalSettingsFullLoadMessageProvider
    {
        private readonly TimestampColumnSettingsRuleSet _timestampColumnSettingsRuleSet;

        public DataSourceIncrementalSettingsFullLoadMessageProvider(
            TimestampColumnSettingsRuleSet timestampColumnSettingsRuleSet)
        {
            _timestampColumnSettingsRuleSet = timestampColumnSettingsRuleSet;
        }

        public IFullLoadReason? ComputeFullLoadMessage(
            IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition)
        {
            var dataSource = pipeline.Loader.DataSource.Resolve();
            var incrementalLoadSettings = dataSource.IncrementalLoadSettings;

            // Without a column name none of the rules below can apply, so this case is reported
            // under its own reason code.
            if (incrementalLoadSettings.ColumnName.IsNullOrEmpty())
            {
                return new FullLoadReason(FullLoadReasonCode.NoDataSourceIncrementalSettings);
            }

            foreach (var rule in _timestampColumnSettingsRuleSet.GetRulesForOverrideSettings(new ValidationContext(), incrementalLoadSettings, materializationDefinition.Schemas.SourceSchema, materializationDefinition.Schemas.StagingSchema, materializationDefinition.Schemas.StagingKeys))
            {
                // Rules run in the order the rule set yields them, and the method returns on the
                // first failure, so only one reason is ever reported and later rules are not
                // validated.
                if (rule.Validate() == false)
                {
                    return GetRuleMessage((ValidationCode)rule.Code, incrementalLoadSettings.ColumnName);
                }
            }

            return null;
        }

        // Only the two missing-column codes carry the column name. Any code not listed here,
        // including codes the rule set may add later, maps to Unknown.
        private static IFullLoadReason GetRuleMessage(ValidationCode code, string columnName)
            => code switch
            {
                ValidationCode.TimestampIncrementalLoadColumnMissingFromSource => new FullLoadReason(
                    FullLoadReasonCode.TimestampColumnDoesNotExistInTable, columnName),

                ValidationCode.TimestampIncrementalLoadColumnMissingFromStaging => new FullLoadReason(
                    FullLoadReasonCode.TimestampColumnNotSelected, columnName),

                ValidationCode.StagingKeyNotDefinedWhenIncremental => new FullLoadReason(FullLoadReasonCode.NoStagingKeysDefined),

                _ => new FullLoadReason(FullLoadReasonCode.Unknown),
            };
    }
}
