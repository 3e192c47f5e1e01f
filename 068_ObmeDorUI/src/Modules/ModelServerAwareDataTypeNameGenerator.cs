/*
 * Produces SQL data type names by forwarding to the model server warehouse's generator when a
 * model server exists, or to the MS SQL Server query generator otherwise. The choice is made on
 * the first GenerateDataTypeName call and kept for this instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.Collections;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.UI.Helper;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Modules
{
    public class ModelServerAwareDataTypeNameGenerator : IDataTypeNameGenerator
    {
        private readonly Lazy<IDataTypeNameGenerator> _generator;

        private static IDataTypeNameGenerator Fallback => new MsSqlServerQueryDataTypeNameGenerator();

        private IDataTypeNameGenerator Generator => _generator.Value;

        public ModelServerAwareDataTypeNameGenerator(IModelServerProvider modelServerProvider)
        {
            _generator = new Lazy<IDataTypeNameGenerator>(() => modelServerProvider.ModelServer
                .Select(ms => ms.Warehouse.GetDataTypeNameGenerator())
                .Or(Fallback));
        }

        public string GenerateDataTypeName(SqlDataType dataType)
        {
            return Generator.GenerateDataTypeName(dataType);
        }
    }
}
