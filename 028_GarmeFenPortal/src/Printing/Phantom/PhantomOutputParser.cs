/*
 * Checks the JSON reply of a phantom run and turns a successful reply into an in-memory copy of
 * the output file it names. ParseOutput checks, in this order, that the text is non-empty, that it
 * parses, that its coherence id matches the request, that it has no errors, and that a
 * reference-type result is not null. A mismatched id, a missing file or a null result throws one
 * of the types that PhantomApplicationBase retries. Empty, unparsable or error output throws
 * PhantomExecutionFailedException, which is not retried.
 */
using System;
using System.IO;
using System.Linq;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Serilog;
using GarmeFen.Core;
using Pelvazo.Phantom;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Phantom
{
    [SingleInstance(As = new[] { typeof(IPhantomOutputParser) })]
    public class PhantomOutputParser : IPhantomOutputParser
    {
        public PhantomOutput<T> ParseOutput<T>(string json, Guid coherenceId, ILogger logger)
        {
            if (json.IsNullOrEmpty())
                throw new PhantomExecutionFailedException("Phantom execution failed with no output");

            PhantomOutput<T> output;
            try
            {
                // Only a JsonReaderException is turned into a PhantomExecutionFailedException that
                // carries the raw text.
                output = JsonConvert.DeserializeObject<PhantomOutput<T>>(json);
            }
            catch (JsonReaderException)
            {
                throw new PhantomExecutionFailedException("Invalid phantom output: \n" + json);
            }

            // The reply must echo the id sent with the request; for the PDF app this is the id of
            // the PhantomPrintLayout that was serialized.
            if (output.CoherenceId != coherenceId)
            {
                logger.Debug("Wrong coherence id: should be {OriginalCoherenceId}, but was {ActualCoherenceId}", coherenceId, output.CoherenceId);
                throw new PhantomOutputMismatchedException(coherenceId, output.CoherenceId);
            }

            if (output.Errors.Any())
                throw new PhantomExecutionFailedException(BuildErrorMessage(output));

            // For a value-type T the default, such as 0, counts as a valid result, so only
            // reference types are checked for null.
            if (typeof(T).IsValueType == false && output.Result is null)
            {
                logger.Debug("Phantom hasn't got any result");
                throw new PhantomUnknownErrorException();
            }

            return output;
        }

        private static string BuildErrorMessage<T>(PhantomOutput<T> phantomOutput)
        {
            return "Error in phantom app: \n" +
                   phantomOutput.Errors.Select(e => e.Message + "\n" +
                                                    e.Trace.Select(t => $"line: {t.Line}" + (t.Function.IsNullOrEmpty() ? string.Empty : " (" + t.Function + ")")).Join("\n")).Join("\n");
        }

        public MemoryStream ReadAndDeleteFileOutput(string jsonPath, Guid coherenceId, ILogger logger)
        {
            // The argument is parsed as the reply's JSON text, and the string result is used as
            // the path of the file to read.
            return ReadAndDelete(ParseOutput<string>(jsonPath, coherenceId, logger).Result, logger);
        }

        private static MemoryStream ReadAndDelete(string fileName, ILogger logger)
        {
            var result = Read(fileName, logger);
            // The file is deleted only after its bytes are already in memory. If Read throws,
            // nothing is deleted.
            File.Delete(fileName);
            return result;
        }

        public MemoryStream ReadFileOutput(string jsonPath, Guid coherenceId, ILogger logger)
        {
            return Read(ParseOutput<string>(jsonPath, coherenceId, logger).Result, logger);
        }

        private static MemoryStream Read(string fileName, ILogger logger)
        {
            if (!File.Exists(fileName))
            {
                logger.Debug("Output {ActualOutputPath} is missing", fileName);
                throw new PhantomOutputMissingException(fileName);
            }

            // Reading the whole file into a new MemoryStream leaves the returned stream
            // independent of the file, which may be deleted afterwards.
            return new MemoryStream(File.ReadAllBytes(fileName));
        }
    }

    class PhantomOutputMismatchedException : Exception
    {
        public PhantomOutputMismatchedException(Guid originalCoherenceId, Guid actualCoherenceId) :
            base($"Wrong coherence id: should be {originalCoherenceId}, but was {actualCoherenceId}")
        { }
    }

    class PhantomOutputMissingException : Exception
    {
        public PhantomOutputMissingException(string path) : base($"Couldn't find phantom output file: {path}")
        { }
    }

    class PhantomUnknownErrorException : Exception
    {
        public PhantomUnknownErrorException() : base("Phantom execution failed with null result but no error") { }
    }
}
