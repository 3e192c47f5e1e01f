/*
 * Turns a custom REST configuration into input mappings and output definitions. Each query
 * parameter whose value is a column becomes an input mapping named by the parameter key, with no
 * data type given. Literal parameter values yield null entries before the NotNull call. Each
 * response output column becomes an output definition.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    [SingleInstance]
    public class CustomRestColumnsProvider
    {
        public IReadOnlyList<RestInputMapping> GetMappedSourceColumns(CustomRestConfiguration configuration)
        {
            return configuration
                .QueryParameters
                .Select(parameter =>
                {
                    return parameter.Value.Match(
                        literal => (RestInputMapping)null,
                        column => CreateRestInputMapping(parameter.Key, column));
                })
                .NotNull()
                .ToList();
        }

        public IReadOnlyList<RestOutput> GetOutputColumns(CustomRestConfiguration configuration)
        {
            return configuration
                .ResponseOutputColumns
                .Select(CreateRestOutput)
                .ToList();
        }

        /// <summary>
        /// Select passes this method each element's zero-based position, so the first response
        /// column is named output_0, the second output_1, and so on.
        /// </summary>
        static RestOutput CreateRestOutput(ResponseConfiguration column, int index)
        {
            return new RestOutput($"output_{index}", column.DataType, column.JsonPath, column.Output);
        }

        static RestInputMapping CreateRestInputMapping(String name, QueryColumnValue column)
        {
            return new RestInputMapping(name, null, column.Column);
        }
    }
}
