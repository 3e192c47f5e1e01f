/*
 * Holds an editable process script as plain settable properties whose identity rests on Id alone.
 * Equality and hashing compare only the ProcessScriptId built from Id, so two instances with
 * different names or statements but the same Id are equal.
 */
namespace ObmeDor.UI.Resources
{
    using System.Collections.Generic;
    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Processing.Scripts;

    [NoAutomaticRegistration]
    public partial class MutableProcessScriptState : IMutableProcessScriptState
    {
        /// <summary>
        /// The default has a fresh Id, the Data script type, an empty SQL statement state and empty
        /// dependency lists, and passes the flags true, true, false to the all-values constructor.
        /// </summary>
        public MutableProcessScriptState()
            : this(DomainObjectId.New(), ScriptType.Data, new ProcessScriptSqlStatementState(), true, true, false, new List<IProcessScriptPipelineReferenceState>(), new List<IMutableProcessScriptReferenceState>())
        {
        }

        public string Name { get; set; }

        public IProcessScriptSqlStatementState Statement { get; set; }

        public ProcessScriptId ProcessScriptId => new ProcessScriptId(Id);

        /// <summary>
        /// A new Id also changes ProcessScriptId, Equals and GetHashCode, so an instance already
        /// used as a set entry or dictionary key is no longer found there.
        /// </summary>
        public void RegenerateId()
        {
            Id = DomainObjectId.New();
        }

        public ScriptType ScriptType { get; set; }

        public IReadOnlyList<IProcessScriptPipelineReferenceState> ExplicitPipelineDependencies { get; set; }

        public bool DependsOnAllPipelines { get; set; }

        public IReadOnlyList<IMutableProcessScriptReferenceState> ScriptDependencies { get; set; }

        public bool IsEnabled { get; set; }
        public bool ShowInLog { get; set; }

        public DomainObjectId Id { get; private set; }

        public override bool Equals(object obj)
        {
            return obj is IMutableProcessScriptState state && ProcessScriptId.Equals(state.ProcessScriptId);
        }

        public override int GetHashCode()
        {
            return ProcessScriptId.GetHashCode();
        }
    }
}
