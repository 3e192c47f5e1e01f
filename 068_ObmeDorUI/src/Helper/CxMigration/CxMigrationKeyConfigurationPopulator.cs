namespace ObmeDor.UI.Helper.CxMigration
{
    using System;
    using System.Linq;

    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.Relational;
    using ObmeDor.MigrationAssistant.CubeModel;
    using ObmeDor.MigrationAssistant.CubeSettings;

    public class CxMigrationKeyConfigurationPopulator : ICxMigrationKeyConfigurationPopulator
    {
        private readonly IPipeline                            _pipeline;
        private readonly AttributeInformationProvider         _attributeInfoProvider;
        private readonly CubeSettingsTableInformation         _tableInformation;
        private readonly CxMigrationDimensionPrimaryKeyColumnSelector _primaryKeyColumnSelector;
        private readonly CxMigrationLocalColumnReferenceProvider      _columnReferenceProvider;
        private readonly CxMigrationColumnAnalyticsPopulator _columnAnalyticsPopulator;

        private class ColumnInformation
        {
            public ColumnInformation(ColumnId columnId, string columnName)
            {
                ColumnId   = columnId;
                ColumnName = columnName;
            }

            public ColumnId ColumnId { get; private set; }
            public string   ColumnName { get; private set; }
        }

        /// <summary>
        /// Constructor for CxMigration_KeyConfigurationPopulator - a helper class for the CxMigrationWorker responsible for adding primary and warehouse keys for a given pipeline
        /// </summary>
        /// <param name="pipeline">The pipeline to configure</param>
        /// <param name="attributeInfoProvider">Object that extracts attribute information for this source table from the dimension's attrs/attr values</param>
        /// <param name="tableInformation">Information from the cube settings bookmarklet for this pipeline's source table</param>
        /// <param name="primaryKeySelector">Determines which column should be set as the primary key column</param>
        /// <param name="columnReferenceProvider">Converts a column name into an ILocalColumnReference</param>
        /// <param name="columnAnalyticsPopulator">Helper that sets the appropriate column analytics for a column</param>
        public CxMigrationKeyConfigurationPopulator(IPipeline pipeline, AttributeInformationProvider attributeInfoProvider, CubeSettingsTableInformation tableInformation, CxMigrationDimensionPrimaryKeyColumnSelector primaryKeySelector, CxMigrationLocalColumnReferenceProvider columnReferenceProvider, CxMigrationColumnAnalyticsPopulator columnAnalyticsPopulator)
        {
            _pipeline = pipeline;
            _attributeInfoProvider = attributeInfoProvider;
            _tableInformation = tableInformation;
            _primaryKeyColumnSelector = primaryKeySelector;
            _columnReferenceProvider = columnReferenceProvider;
            _columnAnalyticsPopulator = columnAnalyticsPopulator;
        }

        /// <summary>
        /// For a given pipeline, adds the needed primary and warehouse keys based on the columnInfo and dimInfo passed in
        /// </summary>
        public void ConfigurePipelineKeys()
        {
            // Any existing primary key is cleared first, so a repeated run never keeps a stale
            // key. Warehouse keys are not cleared here.
            _pipeline.ClearPrimaryKey();

            var primaryKeyColumnReference = ChoosePrimaryKeyColumn();

            // In lite mode, or when the dimension has no key attribute, no primary key is set and
            // every table key column becomes a warehouse key instead.
            if (_pipeline.Analytics.DimensionAnalytics.LiteMode || primaryKeyColumnReference == null)
            {
                SetAllWarehouseKeys();
                return;
            }

            var primaryKeyAttribute = _attributeInfoProvider.FindKeyAttribute();
            _pipeline.Analytics.SetPrimaryKeyColumn(primaryKeyColumnReference);
            // The key column is chosen a second time only to get its raw database name. The
            // reference above carries the latest id in the schema, which may differ from that
            // name.
            _columnAnalyticsPopulator.PopulateAttributeAnalytics(primaryKeyColumnReference.ColumnId, new DatabaseName(_primaryKeyColumnSelector.ChoosePrimaryKeyColumn()),
                                                                 primaryKeyAttribute);

            // Key attribute columns are excluded from the warehouse keys, since the primary key
            // already covers them. A composite key's unchosen columns are therefore also excluded.
            SetAdditionalWarehouseKeys(primaryKeyAttribute);
        }

        private ILocalColumnReference ChoosePrimaryKeyColumn()
        {
            var chosenPrimaryKey = _primaryKeyColumnSelector.ChoosePrimaryKeyColumn();

            if (chosenPrimaryKey == null)
            {
                return null;
            }

            // GetLatestReference maps the raw column id onto the pipeline schema's current
            // reference, so a column renamed in earlier steps still resolves.
            return _columnReferenceProvider.CreateColumnReference(chosenPrimaryKey)
                                          .GetLatestReference(_pipeline.Schema);
        }

        private void SetAllWarehouseKeys()
        {
            _tableInformation.KeyColumns.ForEach(AddColumnToWarehouseKey);
        }

        private void SetAdditionalWarehouseKeys(CubeModelAttributeInformation keyAttribute)
        {
            // Except also removes duplicate names from the table key columns, so each warehouse
            // key is added only once.
            _tableInformation.KeyColumns.Except(keyAttribute.KeyColumns).ForEach(AddColumnToWarehouseKey);
        }

        private void AddColumnToWarehouseKey(string columnName)
        {
            _pipeline.AddWarehouseKey(_columnReferenceProvider.CreateColumnReference(columnName));
        }
    }
}
