/*
 * Turns data-source calculations into cube sum members, but only for pipelines whose loader reads
 * a primary table from a valid data source. CanGenerate checks that the table is among the
 * calculation targets of the source's package. GeneratePelvazoCalculations gets loader sum members
 * from the data-source generator and rewrites each into an MDX attribute name with child member
 * references built from the pipeline's cube key columns. Every other loader kind yields nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Processing
{
    public class PipelinePelvazoCalculationsGenerator : IPipelinePelvazoCalculationsGenerator
    {
        private readonly DataSources.IDataSourceCalculationGenerator _dataSourceCalculationGenerator;
        private readonly Analytics.CubeModel.ISanitizingCubeIdentifiersGenerator _cubeIdentifiersGenerator;

        public PipelinePelvazoCalculationsGenerator(
            DataSources.IDataSourceCalculationGenerator dataSourceCalculationGenerator,
            Analytics.CubeModel.ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator)
        {
            this._dataSourceCalculationGenerator = dataSourceCalculationGenerator;
            this._cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        }

        /// <summary>
        /// Only the data-source-table case can return true; every other loader kind is rejected
        /// outright.
        /// </summary>
        public bool CanGenerate(Pipelines.IPipeline pipeline) => pipeline.Loader.Match(
            dataSourceTableLoader =>
            {
                // Both guards run before Resolve, so Resolve is only reached for a valid data
                // source with a primary table.
                if ((dataSourceTableLoader.PrimarySourceTable == null) || !dataSourceTableLoader.DataSource.IsValid)
                {
                    return false;
                }

                var sourceTableId = dataSourceTableLoader.PrimarySourceTable;

                return this._dataSourceCalculationGenerator.CalculationGenerationTargets(
                    dataSourceTableLoader
                        .DataSource
                        .Resolve()
                        .PackageId)
                    .Contains(sourceTableId);
            },
            dataSourceQueryLoader => false,
            dateSettingsLoader => false,
            dataEntryLoader => false,
            pipelineLoader => false,
            warehouseQueryLoader => false);

        /// <summary>
        /// Dispatches on the pipeline's loader kind; only table-loader pipelines reach the private
        /// overload.
        /// </summary>
        public IEnumerable<ISumMember> GeneratePelvazoCalculations(
        Warehouse.IWarehouseCommandExecutor commandExecutor,
        Pipelines.IPipeline pipeline,
        CancellationToken cancellationToken) =>
            pipeline.Match(
            dataSourceTableLoader => this.GeneratePelvazoCalculations(commandExecutor, dataSourceTableLoader, cancellationToken),
            dataSourceQueryLoader => Enumerable.Empty<ISumMember>(),
            dateSettingsLoader => Enumerable.Empty<ISumMember>(),
            dataEntryLoader => Enumerable.Empty<ISumMember>(),
            pipelineLoader => Enumerable.Empty<ISumMember>(),
            warehouseQueryLoader => Enumerable.Empty<ISumMember>());

        private IEnumerable<ISumMember> GeneratePelvazoCalculations(
            Warehouse.IWarehouseCommandExecutor commandExecutor,
            Pipelines.IPipeline<Pipelines.Loaders.IFromDataSourceTableLoader> pipeline,
            CancellationToken cancellationToken)
        {
            // ToList runs the generator once, so the emptiness check and the later Select do not
            // call it twice.
            var generatedCalculations = this._dataSourceCalculationGenerator.GeneratePelvazoCalculations(commandExecutor, pipeline, cancellationToken).ToList();

            // With nothing generated, it returns before reading the pipeline schema.
            if (generatedCalculations.None())
            {
                return Enumerable.Empty<ISumMember>();
            }

            var pipelineSchema = pipeline.Schema;

            // The Select is lazy, so each member is converted only when the caller enumerates the
            // result. Every member shares the schema that was read once above.
            return generatedCalculations.Select(s => this.ConvertToSumMember(s, pipeline, pipelineSchema));
        }

        private ISumMember ConvertToSumMember(
            ILoaderSumMember loaderSumMember,
            Pipelines.IPipeline pipeline,
            Pipelines.Results.IPipelineTableSchema pipelineSchema)
        {
            // Produces the form [dimension].[attribute] from the generator's dimension and
            // attribute names.
            var attributeName = $"[{this._cubeIdentifiersGenerator.GenerateDimensionName(pipeline)}].[{this._cubeIdentifiersGenerator.GenerateDimensionAttributeName(loaderSumMember.Column)}]";
            var keyColumns = pipeline.CubeKeyColumns(pipelineSchema);

            // Each child key is appended to the attribute name. For example, key columns A and B
            // with values 1 and x]y give [D].[Col].&[1]&[x]]y].
            var children = loaderSumMember.Children.Select(c => $"{attributeName}.{GetMemberValues(keyColumns, c)}");

            return new SumMember(
                loaderSumMember.Member,
                loaderSumMember.Label,
                attributeName,
                children.ToList(),
                loaderSumMember.Parent,
                loaderSumMember.Subfolder);
        }

        /// <summary>
        /// Values are taken in key-column order, looked up by each column's database name, and
        /// joined with no separator, each prefixed by &amp; and bracketed.
        /// </summary>
        private static string GetMemberValues(IEnumerable<Relational.IColumn> keyColumns, MemberKey memberKey) =>
            keyColumns
            .Select(k => memberKey.KeyValues[k.Name.Database])
            .Join("", k => $"&{AddMdxBrackets(k)}");

        /// <summary>
        /// Doubling every closing bracket keeps a value containing ] inside a single MDX bracketed
        /// identifier.
        /// </summary>
        private static string AddMdxBrackets(string k) => $"[{k.EscapeByDoubling("]")}]";
    }
}
