/*
 * Holds a persisted snapshot of a process script's state: domain id, enabled flag, script type and
 * its pipeline dependencies. UpdateFromData overwrites every field from the live script. Each
 * dependency is converted into an XML-serializable reference that records the pipeline's resolved
 * resource id, its name, and whether the script modifies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources
{
    public class ProcessScriptResourceProperties : IModellerResourceProperties
    {
        public Guid DomainId { get; set; }
        public bool IsEnabled { get; set; }
        public ScriptType ScriptType { get; set; }
        public bool DependsOnAllPipelines { get; set; }
        public List<XmlSerializableProcessScriptPipelineReference> PipelineDependencies { get; set; }

        public void UpdateFromData(IMutableProcessScriptState processScript, IPipelinePointerResolver pointerResolver,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            DomainId = (Guid)processScript.ProcessScriptId;
            IsEnabled = processScript.IsEnabled;
            ScriptType = processScript.ScriptType;
            DependsOnAllPipelines = processScript.DependsOnAllPipelines;

            // Explicit dependencies come first, followed by the pipeline tokens found in the
            // script statement. No deduplication is done, so a pipeline listed explicitly and also
            // used in the statement appears twice. The list is rebuilt on each call rather than
            // appended to.
            PipelineDependencies = processScript.ExplicitPipelineDependencies
                .Concat(processScript.Statement.PipelineTokens)
                .Select(d => CreateSerializableReference(d, pointerResolver, pipelineReferenceFactory)).ToList();
        }

        private static XmlSerializableProcessScriptPipelineReference CreateSerializableReference(IProcessScriptPipelineReferenceState pipelineReference, IPipelinePointerResolver pointerResolver, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new XmlSerializableProcessScriptPipelineReference
            {
                Pipeline = new XmlSerializablePipelineReference
                {
                    ResourceId = pointerResolver.Resolve(pipelineReferenceFactory.CreatePipelineReference(pipelineReference.Pipeline)).Id,
                    Name = pipelineReference.Pipeline.Name
                },
                ScriptModifiesPipeline = pipelineReference.ScriptModifiesPipeline
            };
        }
    }

    public class XmlSerializableProcessScriptPipelineReference
    {
        public XmlSerializablePipelineReference Pipeline { get; set; }
        public bool ScriptModifiesPipeline { get; set; }
    }
}
