using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.NameCheckers;
using ObmeDor.Core.Security;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Analytics;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel;
using HierarchyId = ObmeDor.CubeModel.HierarchyId;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
	/// <summary>
	/// Generates CubeIds and CubeNames that are guaranteed safe for SQL and XMLA generation.
	/// </summary>
	[SingleInstance(As=new [] { typeof(AnalysisServicesCubeIdentifiersGenerator), typeof(IAnalysisServicesCubeIdentifiersGenerator)})]
	class AnalysisServicesCubeIdentifiersGenerator : CubeIdentifiersGenerator, IAnalysisServicesCubeIdentifiersGenerator
	{
		private readonly ICubeIdEncoder _cubeIdEncoder;
		private readonly IXsdEscaper _xsdEscaper;
		// These suffixes are appended to a role's Id and Name to build permission ids and names.
		// Changing them renames the permissions in every generated database.
		internal const string PelvazoDatabasePermissionNameSuffix = " PELVAZO DatabasePermission";
		internal const string PelvazoCubePermissionNameSuffix = " PELVAZO CubePermission";
		// The data source, data source view, cube and partition each have a single instance, so
		// each uses a fixed constant as both its id and its name.
		internal const string DataSourceId = "Pelvazo Data Source";
		internal const string DataSourceViewId = "Pelvazo Data Source View";
		internal const string CubeId = "Pelvazo Cube";
		internal const string PartitionId = "Pelvazo Partition";

		// The public constructor always uses the default Analysis Services name checker. Use
		// Create to supply a different one.
		public AnalysisServicesCubeIdentifiersGenerator(
			ICubeIdEncoder cubeIdEncoder,
			IXsdEscaper xsdEscaper)
			: this(AnalysisServicesNameCheckers.Default, cubeIdEncoder, xsdEscaper)
		{
		}

		private AnalysisServicesCubeIdentifiersGenerator(INameChecker nameChecker,
			ICubeIdEncoder cubeIdEncoder,
			IXsdEscaper xsdEscaper)
			: base(nameChecker)
		{
			this._cubeIdEncoder = cubeIdEncoder;
			this._xsdEscaper = xsdEscaper;
		}

		/// <summary>
		/// Generate an id for a data source.
		/// </summary>
		/// <returns>An XmlaNonBlankString name ready for safe insertion into XMLA.</returns>
		public String GenerateDataSourceId()
		{
			return DataSourceId;
		}

		/// <summary>
		/// Generate a name for a data source.
		/// </summary>
		/// <returns>An XmlaNonBlankString name ready for safe insertion into XMLA.</returns>
		public string GenerateDataSourceName()
		{
			return DataSourceId;
		}

		/// <summary>
		/// Generate an id for a data source view.
		/// </summary>
		/// <returns>An XmlaNonBlankString id ready for safe insertion into XMLA.</returns>
		public string GenerateDataSourceViewId()
		{
			return DataSourceViewId;
		}

		/// <summary>
		/// Generate a name for a data source view.
		/// </summary>
		/// <returns>An XmlaNonBlankString name ready for safe insertion into XMLA.</returns>
		public string GenerateDataSourceViewName()
		{
			return DataSourceViewId;
		}
		
		/// <summary>
		/// Generate a schema id for a data source view.
		/// </summary>
		/// <returns>An XmlaNonBlankString name ready for safe insertion into Xsds.</returns>
		public string GenerateDataSourceViewSchemaId()
		{
			// Only the schema id is escaped for XSD. The plain data source view id and name are
			// returned unescaped.
			return this._xsdEscaper.Escape(DataSourceViewId);
		}

		public string GenerateTableId(IPipeline pipeline)
		{
			// The pipeline id is encoded and made valid first, then escaped for the data source
			// view schema.
			return this._xsdEscaper.Escape(GenerateEncodedId(pipeline.Id.ToString()));
		}

		public string GenerateTableId(PipelineTableInformation pipeline)
		{
			return this._xsdEscaper.Escape(GenerateEncodedId(pipeline.Id.ToString()));
		}

		/// <summary>
		/// Sanitizes a CTableId.
		/// </summary>
		/// <remarks>See <see cref="GenerateTableId"/>.</remarks>
		/// <param name="tableId">The <see cref="CTableId"/> to sanitize.</param>
		/// <returns>A string that is safe for XMLA and SSAS processing.</returns>
		public string SanitizeTableId(CTableId tableId)
		{
			return this._xsdEscaper.Escape(GenerateEncodedId(tableId));
		}

		/// <summary>
		/// Generate a column id, best used for IColumn.
		/// </summary>
		/// <remarks>Generates an id based on the database name of the <see cref="IColumn"/>.</remarks>
		/// <param name="column">The column to generate an id for.</param>
		/// <returns>A string that is safe for XMLA and SSAS processing.</returns>
		public string GenerateColumnId(IColumn column)
		{
			// The column's database name is escaped directly. Unlike table ids, it is not encoded
			// and not passed through the name checker.
			return this._xsdEscaper.Escape(column.Name.Database);
		}

		/// <summary>
		/// Generate a column id for warehouse table columns.
		/// </summary>
		/// <remarks>See <see cref="GenerateColumnId"/>.</remarks>
		/// <param name="column">The column to generate an id for.</param>
		/// <returns>A string that is safe for XMLA and SSAS processing.</returns>
		public string GenerateColumnId(WarehouseTableColumn column)
		{
			return this._xsdEscaper.Escape(column.Name);
		}

		/// <summary>
		/// Generate a column id for a calculated column.
		/// </summary>
		/// <remarks>See <see cref="GenerateColumnId"/>.</remarks>
		/// <param name="column">The calculated column to generate an id for.</param>
		/// <returns>A string that is safe for XMLA and SSAS processing.</returns>
		public string GenerateColumnId(CalculatedColumn column)
		{
			return this._xsdEscaper.Escape(column.Name);
		}

		/// <summary>
		/// Generate an id for a table that gets used with calculated columns in the cube.
		/// </summary>
		/// <remarks>This is VERY DIFFERENT than GenerateTableId()! This is only used for warehouse SELECT columns/calculated columns/etc.
		/// It is NOT used for actual tables that exist in an Analysis Services measure group/dimension etc. This generate is really odd, it
		/// will prefer to use the name for the table/warehouse from the DERIVED PIPELINE and fall back to the source pipeline if that is blank.
		/// This means that the datasource view will show "CREATE TABLE DimensionX" and will have a primary key lined up with the actual datawarehouse.</remarks>
		/// <param name="pipeline">The pipeline to use to generate the id for.</param>
		/// <returns>A string that is safe for XMLA and SSAS processing.</returns>
		public string GenerateTableUniqueId(PipelineTableInformation pipeline)
		{
			// Only DerivedPipelineName is read here, so any fallback to the source pipeline name
			// must already be done inside PipelineTableInformation.
			return this._xsdEscaper.Escape(pipeline.DerivedPipelineName.Database);
		}

        /// <summary>
        /// Generates a Dimension ATTRIBUTE id for a hierarchy/column combination.
        /// </summary>
		public string GenerateNaturalHierarchyLevelAttributeId(IHierarchyAnalytics hierarchy, IColumn column)
		{
            // The hierarchy id and column id are concatenated without a separator before encoding.
            return this.GenerateEncodedId(hierarchy.Id + column.Id.Value);
		}

		public string SanitizeDimensionAttributeId(AttributeId attributeId)
		{
			return this.GenerateEncodedId(attributeId);
		}

		public string GenerateDimensionAttributeId(IColumn column)
		{
			return this.GenerateEncodedId(column.Id.Value);
		}

		public string SanitizeMeasureGroupId(MeasureGroupId measureGroupId)
		{
			return this.GenerateEncodedId(measureGroupId);
		}

		public string GenerateMeasureGroupId(IPipeline pipeline)
		{
			// Measure group ids and dimension ids are built the same way from the pipeline id, so
			// a pipeline's measure group and dimension get equal ids.
			return this.GenerateEncodedId(pipeline.Id.ToString());
		}

		public string GenerateMeasureGroupId(DomainObjectId pipelineId)
		{
			return this.GenerateEncodedId(pipelineId.ToString());
		}

		public string GenerateDimensionId(IPipeline pipeline)
		{
			return this.GenerateEncodedId(pipeline.Id.ToString());
		}

		public string GenerateDimensionId(DomainObjectId pipelineId)
		{
			return this.GenerateEncodedId(pipelineId.ToString());
		}

		public string SanitizeMeasureId(CMeasureId countMeasureId)
		{
			return this.GenerateEncodedId(countMeasureId);
		}

		public string GeneratePartitionId()
		{
			return PartitionId;
		}

		public string GenerateCubeId()
		{
			return CubeId;
		}

        public string GenerateDatabasePermissionId(ResolvedModelRole role)
		{
            // Uses the role Id, so the permission id stays the same when the role is renamed. The
            // permission names below use the role Name instead.
            string baseId = role.Id + PelvazoDatabasePermissionNameSuffix;
			return this.GenerateEncodedId(baseId);
		}

        public string GenerateCubePermissionId(ResolvedModelRole role)
        {
            string baseId = role.Id + PelvazoCubePermissionNameSuffix;
            return this.GenerateEncodedId(baseId);
        }

		/// <summary>
		/// Generate a name for a partition.
		/// </summary>
		/// <returns>An XmlaNonBlankString name ready for safe insertion into XMLA.</returns>
		public string GeneratePartitionName()
		{
			return this.GeneratePartitionId();
		}

		public string GenerateCubeName(IReadOnlyModel model)
		{
			// The cube name is only made valid by the name checker, without encoding, so it stays
			// readable.
			return this.NameChecker.GetValidName(model.Name.Database);
		}

		public string SanitizeCubeDimensionId(CubeDimensionId cubeDimensionId)
		{
			return this.GenerateEncodedId(cubeDimensionId);
		}

		/// <summary>
		/// Generates a name from the given base id that combines it with the properties defined by this instance of the <see cref="CubeIdentifiersGenerator"/> class.
		/// </summary>
		/// <param name="baseId">The base name to which name properties are applied.</param>
		/// <returns>A string that is safe for XMLA and SSAS processing.</returns>
		private string GenerateEncodedId(string baseId)
		{
			return this.NameChecker.GetValidName(this._cubeIdEncoder.EncodeIdentifier(baseId));
		}

		public string SanitizeDimensionId(DimensionId id)
		{
			return this.GenerateEncodedId(id);
		}

		public string SanitizeHierarchyId(HierarchyId id)
		{
			return this.GenerateEncodedId(id);
		}

		public string SanitizeDimensionName(DimensionName name)
		{
			return this.NameChecker.GetValidName(name);
		}

		// Escapes the column name for XSD only, with no encoding and no name checker.
		public string SanitizeColumnId(CColumnName name)
		{
			return this._xsdEscaper.Escape(name);
		}

        public string SanitizeHierarchyLevelName(HierarchyLevelName name)
        {
            return this.NameChecker.GetValidName(name);
        }

        public string GenerateDatabasePermissionName(ResolvedModelRole role)
        {
            return this.NameChecker.GetValidName(GenerateUnsanitizedDatabasePermissionName(role));
        }

        private static string GenerateUnsanitizedDatabasePermissionName(ResolvedModelRole role)
        {
            return role.Name + PelvazoDatabasePermissionNameSuffix;
        }

        public string GenerateCubePermissionName(ResolvedModelRole role)
        {
            return this.NameChecker.GetValidName(GenerateUnsanitizedCubePermissionName(role));
        }

        private static string GenerateUnsanitizedCubePermissionName(ResolvedModelRole role)
        {
            return role.Name + PelvazoCubePermissionNameSuffix;
        }

		// Allows a name checker other than the default one that the public constructor uses.
		public static AnalysisServicesCubeIdentifiersGenerator Create(INameChecker nameChecker, ICubeIdEncoder cubeIdEncoder, IXsdEscaper xsdEscaper)
		{
			return new AnalysisServicesCubeIdentifiersGenerator(nameChecker, cubeIdEncoder, xsdEscaper);
		}
	}
}
