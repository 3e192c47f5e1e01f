/*
 * Maps an OpenAI REST step's configuration to its columns. Each parameter column becomes an input
 * named by its position (parameter_0, parameter_1, and so on) with no data type given. A single
 * output reads the message content into the configured response column.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    [SingleInstance]
    public class OpenAIColumnsProvider
    {
        public IReadOnlyList<RestInputMapping> GetMappedSourceColumns(OpenAIConfiguration configuration)
        {
            return configuration
                .ParameterColumns
                .Select((col, index) => CreateInputColumnForParameter(index, col))
                .ToList();
        }

        public IReadOnlyList<RestOutput> GetOutputColumns(OpenAIConfiguration configuration)
        {
            // Only choices[0] is read, so any further choices in the response are not mapped.
            return new[]
            {
                new RestOutput("response", OpenAIRestSchema.OutputDataType, "$.choices[0].message.content", configuration.ResponseOutputColumn),
            };
        }

        static RestInputMapping CreateInputColumnForParameter(Int32 index, ILocalColumnReference mappedColumn)
        {
            return new RestInputMapping(
                $"parameter_{index}",
                null,
                mappedColumn);
        }
    }
}
