/*
 * Inert process script used in place of one that cannot be loaded. Only Name keeps a written
 * value; every other setter discards its input, and RegenerateId does nothing. Its ids are empty,
 * it is disabled and hidden from the log, and all its dependency lists are empty, so code that
 * walks scripts finds nothing to run or follow.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public class NullProcessScript : IMutableProcessScript
    {
        // ProcessScriptReference.Resolve makes one under the name of a script whose resource no longer resolves.
        public NullProcessScript(string name) => Name = name;

        public DomainObjectId Id => DomainObjectId.Empty;
        public string Name { get; set; }
        /// <summary>
        /// Builds a new empty statement on each read, so two reads never return the same instance.
        /// </summary>
        public IProcessScriptSqlStatement Statement => new NullProcessScriptSqlStatement();
        public ProcessScriptId ProcessScriptId => new ProcessScriptId(Guid.Empty);

        public void RegenerateId()
        {
        }

        public ScriptType ScriptType
        {
            get => ScriptType.Data;
            set { }
        }

        public IReadOnlyList<IProcessScriptPipelineReference> ExplicitPipelineDependencies
        {
            // Like the other list getters, this returns a fresh empty list on each read.
            get => new List<IProcessScriptPipelineReference>();
            set { }
        }

        public bool DependsOnAllPipelines
        {
            get => false;
            set { }
        }

        public IReadOnlyList<IMutableProcessScriptReference> ScriptDependencies
        {
            get => new List<IMutableProcessScriptReference>();
            set { }
        }

        public bool IsEnabled
        {
            get => false;
            set { }
        }

        public bool ShowInLog
        {
            get => false;
            set { }
        }

        private class NullProcessScriptSqlStatement : IProcessScriptSqlStatement
        {
            public string Statement => "";
            public IReadOnlyList<IProcessScriptPipelineReference> PipelineTokens => new List<IProcessScriptPipelineReference>();
        }
    }
}
