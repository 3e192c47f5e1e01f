/*
 * Represents a resource whose evaluation threw. It keeps the resource and the exception, takes
 * identity and path from the resource, and reports every text output except Mdx as an empty
 * string.
 */
using System;
using Serilog;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    public class EvaluationFailedResourceResult : IRegressionTestResourceResult
    {
        public EvaluationFailedResourceResult(CellSetResource resource, Exception exception)
        {
            Resource = resource;
            Exception = exception;
            // Mdx defaults to empty, but because it is init-only an object initializer may set it.
            Mdx = string.Empty;
        }

        public CellSetResource Resource { get; }
        public Exception Exception { get; }

        public Guid Id => Resource.Id;
        public string ResourceName => Resource.Name.Value;
        public string Path => Resource.NameConflictFolderPath;

        public string AsciiWithUniqueNames => string.Empty;
        public string AsciiWithCaptions => string.Empty;

        public string Html => string.Empty;
        public string Mdx { get; init; }
        public string Css => string.Empty;

        public override string ToString()
        {
            return "result for: " + Path;
        }
    }
}
