/*
 * Reads Phantom output in three ways: parsing JSON into typed output, or reading a file at a JSON
 * path into a memory stream, with or without deleting it; each call takes a coherence id and a
 * Serilog logger.
 */
using System;
using System.IO;
using Serilog;

namespace GarmeFen.Portal.Printing.Phantom
{
    public interface IPhantomOutputParser
    {
        PhantomOutput<T> ParseOutput<T>(string json, Guid coherenceId, ILogger logger);
        MemoryStream ReadAndDeleteFileOutput(string jsonPath, Guid coherenceId, ILogger logger);
        MemoryStream ReadFileOutput(string jsonPath, Guid coherenceId, ILogger logger);
    }
}
