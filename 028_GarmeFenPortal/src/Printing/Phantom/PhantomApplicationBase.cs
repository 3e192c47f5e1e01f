/*
 * Drives one phantom process for a derived app. It serializes a request object to camel-case JSON,
 * runs the process with it, and reads the output file named in the reply into memory. Dispose
 * disposes the process.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Serilog;
using GarmeFen.Core;
using Pelvazo.Phantom;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Printing.Phantom
{
    public class PhantomApplicationBase : IDisposable
    {
        /// <summary>
        /// Camel-case names turn C# properties such as OutputPath into keys such as outputPath in
        /// the JSON sent to the script.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
        private readonly IPhantomProcess _phantom;
        private readonly IPhantomOutputParser _phantomOutputParser;

        protected PhantomApplicationBase(IPhantomProcess phantom, IPhantomOutputParser phantomOutputParser)
        {
            _phantom = phantom;
            _phantomOutputParser = phantomOutputParser;
        }

        protected IPhantomProcess Phantom => _phantom;

        protected MemoryStream ExecuteAndReadOutputFile<T>(T info, Guid coherenceId, ILogger logger) where T : class
        {
            var inputJson = JsonConvert.SerializeObject(info, JsonSerializerSettings);
            // Only the three listed exception types cause another run, and GiveUpAfter(3) limits
            // the attempts; any other exception, such as PhantomExecutionFailedException, is not
            // retried.
            return Configure.Retry
                .On<PhantomOutputMismatchedException, PhantomOutputMissingException, PhantomUnknownErrorException>()
                .GiveUpAfter(3)
                .Run(_ =>
                {
                    var output = Phantom.Execute(inputJson);
                    // With the debug switch on, the output file is kept on disk after it is read;
                    // otherwise it is deleted.
                    return CoreSwitch.DebugPhantom.Enabled
                        ? _phantomOutputParser.ReadFileOutput(output, coherenceId, logger)
                        : _phantomOutputParser.ReadAndDeleteFileOutput(output, coherenceId, logger);
                });
        }

        public void Dispose() => _phantom.Dispose();
    }
}
