/*
 * View models that present process scripts, their pipeline references and their SQL statements to
 * the TypeScript side of the UI. The first two classes copy their values in the constructor and
 * have public setters, so Json.net can also fill them through their parameterless constructors.
 * The other three keep the wrapped source object and compute each property from it on every read.
 * In the summary, the pipeline dependencies come from the process-script extended properties, and
 * each one is wrapped in a resource pipeline reference view model. In the SQL statement view
 * model, each pipeline token is wrapped in a pipeline reference view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.ProcessScript
{
    [NoAutomaticRegistration]
    [UsedInTypeScript]
    public class ProcessScriptPipelineReferenceViewModel
    {
        /// <summary>
        /// ScriptModifiesPipeline is read once here, so later changes to the source reference do
        /// not reach this object.
        /// </summary>
        public ProcessScriptPipelineReferenceViewModel(IProcessScriptPipelineReference processScriptPipelineReference)
        {
            ScriptModifiesPipeline = processScriptPipelineReference.ScriptModifiesPipeline;
            PipelineReference = new PipelineReferenceViewModel(processScriptPipelineReference.Pipeline);
        }

        /// <summary>
		/// Don't use this constructor from code!
		/// This constructor is just for serialziation to Json (for Json.net).
		/// </summary>
		[ForJsonSerializationOnly]
        public ProcessScriptPipelineReferenceViewModel() { }

        /// <summary>
        /// The setters are public so the deserializer can fill an instance created with the
        /// parameterless constructor.
        /// </summary>
        public bool ScriptModifiesPipeline { get; set; }
        public PipelineReferenceViewModel PipelineReference { get; set; }
    }

    [NoAutomaticRegistration]
    [UsedInTypeScript]
    public class ProcessScriptReferenceViewModel
    {
        /// <summary>
        /// Id and Name are copied at construction, not read through the reference later.
        /// </summary>
        public ProcessScriptReferenceViewModel(IMutableProcessScriptReference processScript)
        {
            Id = processScript.ProcessScriptId;
            Name = processScript.Name;
        }

        /// <summary>
		/// Don't use this constructor from code!
		/// This constructor is just for serialziation to Json (for Json.net).
		/// </summary>
		[ForJsonSerializationOnly]
        public ProcessScriptReferenceViewModel() { }

        public ProcessScriptId Id { get; set; }
        public string Name { get; set; }
    }

    [UsedInTypeScript]
    public class ProcessScriptResourcePipelineReferenceViewModel
    {
        /// <summary>
        /// The source is kept instead of copied, so every property below shows the source's state
        /// at the time it is read.
        /// </summary>
        private readonly XmlSerializableProcessScriptPipelineReference _scriptPipelineReference;
        public ProcessScriptResourcePipelineReferenceViewModel(XmlSerializableProcessScriptPipelineReference scriptPipelineReference)
        {
            _scriptPipelineReference = scriptPipelineReference;
        }

        public Guid ResourceId => _scriptPipelineReference.Pipeline.ResourceId;
        public string Name => _scriptPipelineReference.Pipeline.Name;
        public bool ScriptModifiesPipeline => _scriptPipelineReference.ScriptModifiesPipeline;
    }

    [UsedInTypeScript]
    public class ProcessScriptSqlStatementViewModel
    {
        private readonly IProcessScriptSqlStatement _sqlStatement;

        public ProcessScriptSqlStatementViewModel(IProcessScriptSqlStatement sqlStatement)
        {
            _sqlStatement = sqlStatement;
        }

        public string Statement => _sqlStatement.Statement;
        /// <summary>
        /// The projection is lazy and not cached: each enumeration builds new view models from the
        /// current PipelineTokens.
        /// </summary>
        public IEnumerable<ProcessScriptPipelineReferenceViewModel> PipelineReferences => _sqlStatement.PipelineTokens.Select(pr => new ProcessScriptPipelineReferenceViewModel(pr));
    }

    [UsedInTypeScript]
    public class ProcessScriptSummaryViewModel
    {
        private readonly ResourceProperties _processScriptSummaryResourceProperties;

        public ProcessScriptSummaryViewModel(ResourceProperties processScriptSummaryResourceProperties)
        {
            _processScriptSummaryResourceProperties = processScriptSummaryResourceProperties;
        }

        public Guid ResourceId => _processScriptSummaryResourceProperties.Id;
        /// <summary>
        /// Id is the domain id from the extended properties, while ResourceId is the resource's own
        /// id.
        /// </summary>
        public Guid Id => ExtendedProperties.DomainId;
        /// <summary>
        /// Parent must be set when this is read, or dereferencing it throws.
        /// </summary>
        public Guid ParentResourceId => _processScriptSummaryResourceProperties.Parent.Id;
        /// <summary>
        /// Name and Description give only the default-culture value of their texts.
        /// </summary>
        public string Name => _processScriptSummaryResourceProperties.Name.DefaultCultureValue;
        public string Description => _processScriptSummaryResourceProperties.Description.DefaultCultureValue;
        
        public ScriptType ScriptType => ExtendedProperties.ScriptType;
        public bool IsEnabled => ExtendedProperties.IsEnabled;
        public IEnumerable<string> Tags => _processScriptSummaryResourceProperties.TagList;
        /// <summary>
        /// Each enumeration wraps every dependency in a new view model. Together with
        /// DependsOnAllPipelines, this tells the client which pipelines the script relies on.
        /// </summary>
        public IEnumerable<ProcessScriptResourcePipelineReferenceViewModel> PipelineDependencies => ExtendedProperties.PipelineDependencies.Select(d => new ProcessScriptResourcePipelineReferenceViewModel(d));
        public bool DependsOnAllPipelines => ExtendedProperties.DependsOnAllPipelines;
            
        /// <summary>
        /// Every extended-property getter goes through here, so the type lookup runs again on each
        /// read rather than once.
        /// </summary>
        private ProcessScriptResourceProperties ExtendedProperties => _processScriptSummaryResourceProperties.ExtendedProperties.OfTypeOrDefault<ProcessScriptResourceProperties>();
    }
}
