/*
 * Wraps a mutable process-script state and exposes it as a script whose plain settings read and
 * write straight through to that state. The statement, the pipeline dependencies and the script
 * dependencies are rebuilt from state on each read, using the injected hydraters and factories.
 * The list setters store only each item's State, so the wrapper keeps no script data of its own.
 * Equality and hash code follow ProcessScriptId alone.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources
{
    public class MutableProcessScript : IMutableProcessScript
    {
        private readonly IMutableProcessScriptState m_state;
        private readonly IMutableProcessScriptReferenceFactory m_processScriptReferenceFactory;
        private readonly IProcessScriptSqlStatementHydrater m_processScriptSqlStatementHydrater;
        private readonly IProcessScriptPipelineReferenceHydrater m_processScriptPipelineReferenceHydrater;
        private readonly IPipelineReferenceFactory m_pipelineReferenceFactory;

        public MutableProcessScript(IMutableProcessScriptState state, IMutableProcessScriptReferenceFactory processScriptReferenceFactory, IProcessScriptSqlStatementHydrater processScriptSqlStatementHydrater, IProcessScriptPipelineReferenceHydrater processScriptPipelineReferenceHydrater, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            m_state=state;
            m_processScriptReferenceFactory=processScriptReferenceFactory;
            m_processScriptSqlStatementHydrater=processScriptSqlStatementHydrater;
            m_processScriptPipelineReferenceHydrater=processScriptPipelineReferenceHydrater;
            m_pipelineReferenceFactory=pipelineReferenceFactory;
        }

        public DomainObjectId Id => m_state.Id;

        public string Name
        {
            get { return m_state.Name; }
            set { m_state.Name=value; }
        }

        /// <summary>
        /// The statement is rebuilt through the hydrater on each access rather than stored, so any
        /// change to the state shows up on the next read.
        /// </summary>
        public IProcessScriptSqlStatement Statement => m_processScriptSqlStatementHydrater.Hydrate(m_state.Statement, m_pipelineReferenceFactory);

        public ProcessScriptId ProcessScriptId => m_state.ProcessScriptId;

        public void RegenerateId()
        {
            m_state.RegenerateId();
        }

        public ScriptType ScriptType
        {
            get { return m_state.ScriptType; }
            set { m_state.ScriptType=value; }
        }

        public IReadOnlyList<IProcessScriptPipelineReference> ExplicitPipelineDependencies
        {
            get { return m_state.ExplicitPipelineDependencies.Select(s => m_processScriptPipelineReferenceHydrater.Hydrate(s, m_pipelineReferenceFactory)).ToList(); }
            // Only each reference's State is kept, and assigning null throws from Select.
            set { m_state.ExplicitPipelineDependencies=value.Select(r => r.State).ToList(); }
        }

        public bool DependsOnAllPipelines
        {
            get { return m_state.DependsOnAllPipelines; }
            set { m_state.DependsOnAllPipelines=value; }
        }

        public IReadOnlyList<IMutableProcessScriptReference> ScriptDependencies
        {
            // Each read wraps the stored references in new proxies inside a new list, so adding to
            // or removing from the returned list leaves the state unchanged, and only assigning
            // the property replaces the dependencies.
            get { return m_state.ScriptDependencies.Select(r => m_processScriptReferenceFactory.CreateProcessScriptProxy(r, m_pipelineReferenceFactory)).ToList(); }
            set { m_state.ScriptDependencies=value.Select(r => r.State).ToList(); }
        }

        public bool IsEnabled
        {
            get { return m_state.IsEnabled; }
            set { m_state.IsEnabled=value; }
        }

        public bool ShowInLog
        {
            get { return m_state.ShowInLog; }
            set { m_state.ShowInLog=value; }
        }

        public override bool Equals(object obj)
        {
            // Two scripts are equal when their ProcessScriptId values match, even if their names
            // or settings differ, and the domain Id is not compared.
            return obj is IMutableProcessScript other
                   && ProcessScriptId.Equals(other.ProcessScriptId);
        }

        public override int GetHashCode()
        {
            // The hash code uses the same key as Equals, so scripts behave consistently in sets
            // and as dictionary keys.
            return ProcessScriptId.GetHashCode();
        }
    }
}
