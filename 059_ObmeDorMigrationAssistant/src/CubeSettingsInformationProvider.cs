/*
 * Builds a CubeSettingsInformation summary from cube settings loaded over a server connection,
 * keeping only what the given data source can actually supply. LoadCubeSettingsInformation loads
 * the settings and takes the default data source. A visitor then checks that the data source's
 * kind and version match the supplied data source's package, and throws if they do not. Next it
 * flattens the nested denormalized tables into lookup information. It keeps the staging tables
 * that belong to the default data source, pass a per-kind import rule and match an available
 * source table, and turns each one into table information. Financial dimensions, valid languages
 * and date dimension settings are gathered alongside, and private visitor classes hold the rules
 * that differ by data source kind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.Exceptions;
using ObmeDor.Core;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.MigrationAssistant.CubeXpress;
using ObmeDor.MigrationAssistant.CubeXpress.Sources;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Ax;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Crm;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.GSource;
using ObmeDor.MigrationAssistant.CubeXpress.Sources.Nav;
using ObmeDor.MigrationAssistant.CubeXpress.StagingModel;

namespace ObmeDor.MigrationAssistant
{
    public partial class CubeSettingsInformationProvider
    {
        /// <summary>
        /// GetDataType uses these as the string lengths for Text and NText columns; NText gets
        /// Int32.MaxValue / 2, which is 1073741823 after integer division.
        /// </summary>
        private const int MaxTextLength = Int32.MaxValue;
        private const int MaxNTextLength = Int32.MaxValue / 2;
        
        /// <summary>
        /// The steps run in a fixed order: verification comes before any conversion, so a
        /// mismatched data source throws InvalidOperationException before any table, lookup or
        /// column work is done.
        /// </summary>
        public CubeSettingsInformation LoadCubeSettingsInformation(IAmoServerConnectionProvider connectionProvider, string databaseName, IDataSourceState dataSource)
        {
            // Only the settings' default data source is used from here on; every filter and
            // conversion below is tied to it.
            var cubeSettings = new CubeSettingsLoader(connectionProvider, databaseName).LoadCubeSettings();
            var cxDataSource = cubeSettings.DefaultDataSource();

            // Throws InvalidOperationException when the default data source's kind or version does
            // not fit dataSource.PackageId; it returns nothing otherwise.
            cxDataSource.Accept(new VerifyDataSourceTypeVisitor(dataSource));

            // The converter and the name provider are both built from the same cxDataSource and
            // passed to every later step, so table ids and column names are mapped the same way
            // for tables, lookups and relationships.
            IStagingTableIdToNamedTableIdConverter tableIdConverter = new StagingTableIdToNamedTableIdConverter(cxDataSource);
            ITableColumnNameProvider tableColumnNameProvider = new TableColumnNameProvider(cxDataSource);

            // Source tables are keyed by a sanitized schema/table CxTableId, the same form
            // tableIdConverter produces, so staging tables can be matched against them by key.
            var availableSourceTables = dataSource.SourceTables.TableIds.ToDictionarySafe(t => CxTableId.CreateSanitized(t.Schema, t.Table));
            // ToDictionary throws ArgumentException if two relationships share an Id or two table
            // settings encode to the same identifier.
            var relationshipLookup = cubeSettings.StagingSettings.DenormalizedRelationships.ToDictionary(r => r.Id);
            // Keyed by the encoded identifier string, which is the form
            // CreateRelationshipInformation later reads from the last path item's Id.
            var tableLookup = cubeSettings.StagingSettings.TableSettings.ToDictionary(t => t.Identifier.EncodeId());

            // Each denormalized table tree is flattened by GetDenormTables, so nested tables also
            // contribute lookups, not just the top-level ones.
            var denormTables = cubeSettings.StagingSettings.DenormalizedTables.SelectMany(GetDenormTables).ToArray();
            // Lookups are built once for all tables; CreateTableInformation later picks out the
            // ones whose host table matches.
            var lookups = denormTables.SelectMany(t => CreateLookupInformation(t, relationshipLookup, tableLookup, tableIdConverter, tableColumnNameProvider)).ToArray();

            // A table is kept only if one of its source tables belongs to the default data source,
            // the per-kind rule allows importing it, and its converted id is among the available
            // source tables. That last filter is what lets the dictionary indexing inside Select
            // never miss.
            var availableTables = cubeSettings.StagingSettings.TableSettings
                .Where(t => t.SourceTables.Any(s => s.DataSourceId.Id == cxDataSource.Id.Id))
                .Where(t => CanImportTable(cxDataSource, t.Identifier))
                .Where(t => availableSourceTables.ContainsKey(tableIdConverter.Convert(t.Identifier)))
                .Select(t =>
                        {
                            var modellerId = tableIdConverter.Convert(t.Identifier);
                            var availableSourceTable = availableSourceTables[modellerId];

                            return CreateTableInformation(modellerId, availableSourceTable, t, lookups, tableColumnNameProvider);
                        }).ToArray();

            // The date dimension argument is null when the settings define no date dimension.
            return new CubeSettingsInformation(GetFinancialDimensions(cxDataSource), availableTables, GetValidSelectedLanguages(cubeSettings), CreateDateDimensionInformation(cubeSettings));
        }

        private static bool CanImportTable(CubeXpress.Sources.DataSource cxDataSource, StagingTableId tableId)
        {
            return cxDataSource.Accept(new CanImportFromStagingTableVisitor(tableId));
        }

        private static DateDimensionSettingsInformation CreateDateDimensionInformation(CubeXpress.CubeSettings settings)
        {
            var dateDimensionSettings = settings.DateDimensionSettings;
            // A missing date dimension section is not an error; the caller receives null instead.
            if (dateDimensionSettings == null)
            {
                return null;
            }

            return new DateDimensionSettingsInformation(settings.TimeZoneId, dateDimensionSettings.FirstCalendarDay, dateDimensionSettings.LastCalendarDay, dateDimensionSettings.DateMemberFormat, dateDimensionSettings.CalendarHierarchies);
        }

        private static IReadOnlyList<int> GetValidSelectedLanguages(CubeXpress.CubeSettings settings)
        {
            // Unknown LCIDs are dropped. When the filtered sequence is empty, NullIfEmpty yields
            // null and the en-US LCID is used instead. For example, an empty selection or one
            // containing only rejected LCIDs becomes a single-element list.
            var languages = settings.Language.SerializableSelectedLanguages.Where(IsValidLcid).NullIfEmpty()?.ToArray();
            return languages ?? new[] { CultureInfo.GetCultureInfo("en-US").LCID };
        }

        /// <summary>
        /// An LCID counts as valid when CultureInfo can resolve it; the resolved culture itself is
        /// discarded.
        /// </summary>
        private static bool IsValidLcid(int lcid)
        {
            try
            {
                CultureInfo.GetCultureInfo(lcid);
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions flagged by AlwaysThrow are rethrown unchanged; any other exception
                // only marks the LCID as invalid.
                if (ex.AlwaysThrow())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Only the Ax and Nav data source kinds yield financial dimensions; Crm and G return empty
        /// arrays.
        /// </summary>
        private static IReadOnlyList<CubeSettingsFinancialDimensionInformation> GetFinancialDimensions(CubeXpress.Sources.DataSource cxDataSource)
        {
            return cxDataSource.Accept(new FinancialDimensionsProviderVisitor());
        }

        /// <summary>
        /// Turns a data source's analysis dimensions of type Financial into dimension information,
        /// each pointing at a table in the pelvazo schema.
        /// </summary>
        private class FinancialDimensionsProviderVisitor : ICxDataSourceVisitor<IReadOnlyList<CubeSettingsFinancialDimensionInformation>>
        {
            public IReadOnlyList<CubeSettingsFinancialDimensionInformation> Visit(AxDataSource dataSource)
            {
                return GetFinancialDimensionTables(dataSource);
            }

            private static IReadOnlyList<CubeSettingsFinancialDimensionInformation> GetFinancialDimensionTables(AxDataSource axDataSource)
            {
                return axDataSource.AnalysisDimensions.Where(d => d.Id.Type == AnalysisDimensionType.Financial)
                    .Select(CreateAxFinancialDimensionInformation)
                    .ToArray();
            }

            private static CubeSettingsFinancialDimensionInformation CreateAxFinancialDimensionInformation(AnalysisDimension dimension)
            {
                // AX dimension tables are keyed by dimension Name, for example "_Dimension_" +
                // Name in the pelvazo schema.
                var tableId = new CxTableId(@"pelvazo", "_Dimension_" + dimension.Name);

                return new CubeSettingsFinancialDimensionInformation(dimension.Name, dimension.Label, tableId);
            }

            public IReadOnlyList<CubeSettingsFinancialDimensionInformation> Visit(CrmDataSource dataSource)
            {
                return Array.Empty<CubeSettingsFinancialDimensionInformation>();
            }

            public IReadOnlyList<CubeSettingsFinancialDimensionInformation> Visit(GDataSource dataSource)
            {
                return Array.Empty<CubeSettingsFinancialDimensionInformation>();
            }

            public IReadOnlyList<CubeSettingsFinancialDimensionInformation> Visit(NavDataSource dataSource)
            {
                // The same Financial filter as the Ax case, but the table name is built by a
                // different method.
                return dataSource.AnalysisDimensions.Where(d => d.Id.Type == AnalysisDimensionType.Financial).Select(CreateNavFinancialDimensionInformation).ToArray();
            }
            
            private static CubeSettingsFinancialDimensionInformation CreateNavFinancialDimensionInformation(AnalysisDimension dimension)
            {
                // Nav dimension tables are named from the dimension's Id.Code, whereas Ax ones use
                // its Name; the table name prefixes differ as well.
                var tableId = new CxTableId(@"pelvazo", "_Nav_Dimension_" + dimension.Id.Code);

                return new CubeSettingsFinancialDimensionInformation(dimension.Name, dimension.Label, tableId);
            }
        }

        /// <summary>
        /// Yields the tree in depth-first pre-order: the table, then each child subtree in turn.
        /// For example, A with children B (which has child C) and D yields A, B, C, D. The
        /// recursion depth equals the nesting depth.
        /// </summary>
        private static IEnumerable<RDenormalizationTable> GetDenormTables(RDenormalizationTable denormTable)
        {
            yield return denormTable;

            foreach (var table in denormTable.Tables.SelectMany(GetDenormTables))
            {
                yield return table;
            }
        }

        private static CubeSettingsRelationshipInformation CreateRelationshipInformation(IDictionary<string, CubeSettingsTable> tableLookup, RRelationship p, IStagingTableIdToNamedTableIdConverter tableIdConverter, ITableColumnNameProvider tableColumnNameProvider)
        {
            var toTableId = p.ToTable;
            // The last element of the path names the table. The cast through object throws
            // InvalidCastException if that element is not a PathSetItem.
            var toTable = tableLookup.Get(((PathSetItem)(object)toTableId.Path.Last()).Id);

            var fromTableId = p.FromTable;
            var fromTable = tableLookup.Get(((PathSetItem)(object)fromTableId.Path.Last()).Id);

            // Both ends are converted to modeller ids, so the relationship refers to tables the
            // same way CreateTableInformation does.
            var toModellerId = tableIdConverter.Convert(toTable.Identifier);
            var fromModellerId = tableIdConverter.Convert(fromTable.Identifier);

            // Each column mapping's column names are resolved against their own side's table: From
            // against fromModellerId, To against toModellerId.
            var columnMappings = p.ColumnMapping.Select(m => CreateColumnMappingInformation(m, fromModellerId, toModellerId, tableColumnNameProvider)).ToArray();

            return new CubeSettingsRelationshipInformation(fromModellerId, toModellerId, columnMappings);
        }

        /// <summary>
        /// Each side carries both a column name and a constant value; the boolean that follows each
        /// pair is true only when that side's mapping type is Column, which tells consumers which
        /// of the two applies.
        /// </summary>
        private static CubeSettingsRelationshipMappingInformation CreateColumnMappingInformation(RColumnMapping columnMapping, CxTableId fromTableId, CxTableId toTableId, ITableColumnNameProvider tableColumnNameProvider)
        {
            return new CubeSettingsRelationshipMappingInformation(tableColumnNameProvider.GetColumnName(columnMapping.FromColumnName, fromTableId), columnMapping.FromColumnConstantValue,
                columnMapping.FromColumnMappingType == ColumnMappingType.Column, tableColumnNameProvider.GetColumnName(columnMapping.ToColumnName, toTableId), columnMapping.ToColumnConstantValue,
                columnMapping.ToColumnMappingType == ColumnMappingType.Column);
        }

        private static CubeSettingsTableInformation CreateTableInformation(CxTableId cxTableId, VirtualTableId sourceTableId, CubeSettingsTable table, IReadOnlyList<CubeSettingsLookupInformation> lookups, ITableColumnNameProvider tableColumnNameProvider)
        {
            // The Pelvazo_DataSource key column is left out of the logical keys passed on.
            var logicalKeys = table.LogicalKeyInfo.Keys.Where(k => k != "Pelvazo_DataSource").Select(k => tableColumnNameProvider.GetColumnName(k, cxTableId)).ToArray();
            // Plain columns are those without a ComputedColumn. Computed ones appear only in
            // calculations, and only when ShouldImportCalculation accepts them, so a rejected
            // computed column is dropped entirely.
            var columns = table.ColumnSettings.Where(s => s.ComputedColumn == null).Select(c => new CubeSettingsColumnInformation(tableColumnNameProvider.GetColumnName(c.Id, cxTableId))).ToArray();
            var calculations = table.ColumnSettings.Where(s => s.ComputedColumn != null && ShouldImportCalculation(s)).Select(c => CreateCalculatedColumnInformation(tableColumnNameProvider, c, cxTableId)).ToArray();
            // Lookups belong to this table when their HostTableId equals its modeller id, compared
            // with CxTableId's == operator.
            var tableLookups = lookups.Where(l => l.HostTableId == cxTableId).ToArray();

            return new CubeSettingsTableInformation(cxTableId, sourceTableId, logicalKeys, table.LogicalKeyInfo.DuplicateKeyHandlingMethod, columns, calculations, tableLookups);
        }

        /// <summary>
        /// The data type comes from GetDataType and can be null for user-defined data types or
        /// unlisted SQL types.
        /// </summary>
        private static CubeSettingsCalculatedColumnInformation CreateCalculatedColumnInformation(ITableColumnNameProvider tableColumnNameProvider, CubeSettingsColumn c, CxTableId tableId)
        {
            return new CubeSettingsCalculatedColumnInformation(tableColumnNameProvider.GetColumnName(c.Id, tableId), c.ComputedColumn.ComputedExpression, GetCalculationDataType(c.ComputedColumn), c.ComputedColumn.ComputedCalcType);
        }

        /// <summary>
        /// A calculation is imported only if it runs at staging (PopulateStaging or StagingCalc)
        /// and is not a company foreign key column of either special type.
        /// </summary>
        private static bool ShouldImportCalculation(CubeSettingsColumn column)
        {
            if (column.ComputedColumn.ComputedCalcType != ComputedCalcType.PopulateStaging && column.ComputedColumn.ComputedCalcType != ComputedCalcType.StagingCalc)
                return false;

            if (column.ComputedColumn.SpecialColumnType == SpecialColumnType.RelationshipCompanyFK ||
                column.ComputedColumn.SpecialColumnType == SpecialColumnType.CompanyFKName)
                return false;

            return true;
        }

        private static DataType GetCalculationDataType(RColumn computedColumn)
        {
            return GetDataType(computedColumn.DataType);
        }

        /// <summary>
        /// Maps a SQL column type to a modeller data type. For example, NVarChar with MaximumLength
        /// 50 gives StringDataType(50), while a MaximumLength of 0 or -1 gives StringDataType.Max.
        /// Binary-like types follow the same length rule with BinaryDataType.
        /// </summary>
        private static DataType GetDataType(ColumnDataType dataType)
        {
            switch (dataType.SqlDataType)
            {
                case SqlDataType.BigInt:
                case SqlDataType.Int:
                case SqlDataType.SmallInt:
                case SqlDataType.TinyInt:
                    return new IntegerDataType();
                case SqlDataType.Image:
                    return BinaryDataType.Max;
                case SqlDataType.Binary:
                case SqlDataType.Timestamp:
                case SqlDataType.VarBinary:
                case SqlDataType.VarBinaryMax:
                case SqlDataType.HierarchyId:
                case SqlDataType.Geometry:
                case SqlDataType.Geography:
                    return dataType.MaximumLength <= 0 ? BinaryDataType.Max : new BinaryDataType(dataType.MaximumLength);

                case SqlDataType.Decimal:
                case SqlDataType.Float:
                case SqlDataType.Money:
                case SqlDataType.Real:
                case SqlDataType.SmallMoney:
                case SqlDataType.Numeric:
                // Time falls in the numeric group rather than with the date and time types.
                case SqlDataType.Time:
                    return new NumericDataType();
                case SqlDataType.UniqueIdentifier:
                    return StringDataType.Guid;
                case SqlDataType.DateTime:
                case SqlDataType.SmallDateTime:
                case SqlDataType.DateTimeOffset:
                case SqlDataType.DateTime2:
                    return new DateTimeDataType();
                case SqlDataType.Date:
                    return new DateDataType();
                case SqlDataType.Bit:
                    return new BooleanDataType();
                case SqlDataType.Text:
                    return new StringDataType(MaxTextLength);
                case SqlDataType.NText:
                    return new StringDataType(MaxNTextLength);
                case SqlDataType.Char:
                case SqlDataType.NChar:
                case SqlDataType.NVarChar:
                case SqlDataType.NVarCharMax:
                case SqlDataType.VarChar:
                case SqlDataType.VarCharMax:
                case SqlDataType.Variant:
                case SqlDataType.Xml:
                case SqlDataType.SysName:
                    return dataType.MaximumLength <= 0 ? StringDataType.Max : new StringDataType(dataType.MaximumLength);
                // UserDefinedDataType returns null, as does any type not listed, whereas
                // UserDefinedType and UserDefinedTableType become unlimited strings.
                case SqlDataType.UserDefinedDataType:
                    return null;
                case SqlDataType.UserDefinedType:
                case SqlDataType.UserDefinedTableType:
                    return StringDataType.Max;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Checks that the cube's default data source kind and version fit the package of the data
        /// source being migrated to. Each Visit method returns normally on a match and throws
        /// InvalidOperationException otherwise.
        /// </summary>
        private class VerifyDataSourceTypeVisitor : ICxDataSourceVisitor
        {

            private readonly IDataSourceState _source;


            public VerifyDataSourceTypeVisitor(IDataSourceState source)
            {
                this._source = source;
            }


            public void Visit(AxDataSource dataSource)
            {
                // The version strings are compared exactly and are case-sensitive. Ax4 is always
                // rejected, Ax5 requires the DynamicsAx5 package, the three Ax6 variants require
                // DynamicsAx6, and any other string is rejected.
                switch (dataSource.SourceVersion)
                {
                    case "Ax4":
                        throw new InvalidOperationException("Unsupported AX Version: AX4");
                    case "Ax5":
                        if (this._source.PackageId != DataSourcePackageIds.DynamicsAx5)
                        {
                            throw new InvalidOperationException("Data source should be an AX 2009 data source");
                        }

                        break;
                    case "Ax6":
                    case "Ax6R2":
                    case "Ax6R3":
                        if (this._source.PackageId != DataSourcePackageIds.DynamicsAx6)
                        {
                            throw new InvalidOperationException("Data source should be an AX 2012 data source");
                        }

                        break;
                    default:
                        throw new InvalidOperationException("Unrecognised AX Version");
                }
            }

            public void Visit(CrmDataSource dataSource)
            {
                var version = dataSource.SourceVersion;
                // Only Crm40, Crm50 and Crm60 are accepted, and each needs the DynamicsCrm
                // package; every other version throws.
                if ((version == "Crm40") || (version == "Crm50") || (version == "Crm60"))
                {
                    if (this._source.PackageId != DataSourcePackageIds.DynamicsCrm)
                    {
                        throw new InvalidOperationException("Data source should be a CRM data source");
                    }
                }
                else
                {
                    throw new InvalidOperationException("Unrecognised CRM Version");
                }
            }

            public void Visit(GDataSource dataSource)
            {
                // G data sources have no version check; only the MsSqlServer package is required.
                if (this._source.PackageId != DataSourcePackageIds.MsSqlServer)
                {
                    throw new InvalidOperationException("Data source should be a SQL Server data source");
                }
            }

            public void Visit(NavDataSource dataSource)
            {
                if (this._source.PackageId != DataSourcePackageIds.DynamicsNav)
                {
                    throw new InvalidOperationException("Data source should be a NAV data source");
                }
            }
        }

        /// <summary>
        /// Decides per data source kind whether a staging table may be imported. Only the Ax kind
        /// excludes anything; every other kind accepts all tables.
        /// </summary>
        private class CanImportFromStagingTableVisitor : ICxDataSourceVisitor<bool>
        {
            private readonly StagingTableId _tableId;

            public CanImportFromStagingTableVisitor(StagingTableId tableId)
            {
                _tableId = tableId;
            }

            public bool Visit(AxDataSource dataSource)
            {
                // Both comparisons use string equality, which is ordinal and case-sensitive, so
                // only dbo.LEDGERTABLE and dbo.MAINACCOUNTCUBE spelled exactly this way are
                // excluded.
                if (_tableId.SourceSchemaRef == "dbo")
                {
                    if (_tableId.SourceTableRef == "LEDGERTABLE"
                        || _tableId.SourceTableRef == "MAINACCOUNTCUBE")
                        return false;
                }

                return true;
            }

            public bool Visit(CrmDataSource dataSource)
            {
                return true;
            }

            public bool Visit(GDataSource dataSource)
            {
                return true;
            }


            public bool Visit(NavDataSource dataSource)
            {
                return true;
            }
        }
    }

}
