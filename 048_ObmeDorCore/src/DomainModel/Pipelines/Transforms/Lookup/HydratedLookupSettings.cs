/*
 * Wraps stored lookup settings and turns their persisted state into live references. Most
 * properties read and write straight through to the wrapped state, so setters change it directly.
 * LookupPath is rebuilt from the stored path parts on every access, and each part is chained to
 * the one before it. LookupColumn uses the last rebuilt part's primary key reference to decide
 * whether the stored lookup column is local or remote. UpdateLocalColumnReference writes that
 * decision back into the state.
 */
using System.Linq;
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class HydratedLookupSettings : IHydratedLookupSettings
    {
        private readonly ILookupSettings _state;
        private readonly ILookupPathPartHydrater _pathPartHydrater;
        private readonly IRelationshipProviderReference _relationshipProviderReference;
        private readonly IRelationshipProviderReferenceHydrater _relationshipProviderReferenceHydrater;
        private readonly IIsParentPipelineJudge _parentPipelineJudge;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public HydratedLookupSettings(ILookupSettings state,
                                      ILookupPathPartHydrater pathPartHydrater,
                                      // You cannot get a right value for IRelationshipProviderReference with an absolute
                                      //  reference, but that is a valid state to be in, so absolute references are null.
                                      IRelationshipProviderReference relationshipProviderReference,
                                      IRelationshipProviderReferenceHydrater relationshipProviderReferenceHydrater,
                                      IIsParentPipelineJudge parentPipelineJudge,
                                      IPipelineReferenceFactory pipelineReferenceFactory)

        {
            _state = state;
            _pathPartHydrater = pathPartHydrater;
            _relationshipProviderReference = relationshipProviderReference;
            _relationshipProviderReferenceHydrater = relationshipProviderReferenceHydrater;
            _parentPipelineJudge = parentPipelineJudge;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public ColumnId OutputColumnId => _state.OutputColumnId;

        public bool IsAddOnly
        {
            get => _state.IsAddOnly;
            set => _state.IsAddOnly = value;
        }

        public IDatabaseObjectName Name
        {
            get => _state.Name;
            set => _state.Name = value;
        }

        public DataType SourceDataType
        {
            get => _state.SourceDataType;
            set => _state.SourceDataType = value;
        }

        public DataType DataTypeOverride
        {
            get => _state.DataTypeOverride;
            set => _state.DataTypeOverride = value;
        }

        public DataType FinalDataType => _state.FinalDataType();

        /// <summary>
        /// Rehydrates the whole path and copies it into a new list on every read, so repeated reads
        /// repeat the hydration work.
        /// </summary>
        public IReadOnlyList<ILookupPathPart> LookupPath => RehydratePaths().ToList();

        /// <summary>
        /// Also rehydrates the full path. Last throws if the stored path has no parts.
        /// </summary>
        public IColumnReference LookupColumn => CreateColumnReference(_state.LookupColumn, LookupPath.Last().RelationshipReference.PrimaryKeyReference);

        public void UpdateLocalColumnReference(IPipelineTableSchema preLookupSchema)
        {
            // A local reference is refreshed to its latest form in the pre-lookup schema before it
            // is stored, while a remote reference is stored unchanged. Both are wrapped in a new
            // ColumnReferenceState.
            _state.LookupColumn = LookupColumn.Match(local => new ColumnReferenceState(local.GetLatestReference(preLookupSchema)),
                                                     remote => new ColumnReferenceState(remote));
        }

        private IColumnReference CreateColumnReference(IColumnReferenceState columnReferenceState,
                                                       IPipelineReference currentPipeline)
        {
            // The column counts as local only when the pipeline reached by the path's last primary
            // key has the same id as this lookup's own relationship provider. Otherwise only its
            // id, name and database name are kept.
            if (_relationshipProviderReference.IdEquals(currentPipeline))
            {
                return new LocalColumnReference(columnReferenceState);
            }
            return new RemoteColumnReference(columnReferenceState.ColumnId,
                                             columnReferenceState.Name,
                                             columnReferenceState.DatabaseName);
        }

        /// <summary>
        /// Each part is hydrated with the provider and parent judge left by the previous step, and
        /// the first part uses the ones given to the constructor. For a path A to B to C, the
        /// second part is hydrated against a provider built from the first part's last known
        /// primary key, and the third part against one built from the second's.
        /// </summary>
        private IEnumerable<ILookupPathPart> RehydratePaths()
        {
            var currentRelationshipProvider = _relationshipProviderReference;
            var currentPipelineJudge = _parentPipelineJudge;
            foreach (var pathPartState in _state.LookupPath)
            {
                yield return _pathPartHydrater.Hydrate(
                    pathPartState,
                    currentRelationshipProvider,
                    currentPipelineJudge,
                    _pipelineReferenceFactory);

                // Taken from the stored last known state of this part's relationship, not from the
                // part just hydrated.
                var priorPrimaryKeyState = pathPartState.RelationshipReference.LastKnownState.PrimaryKey;
                currentRelationshipProvider = _relationshipProviderReferenceHydrater.Hydrate(
                    new RelationshipProviderReferenceState(priorPrimaryKeyState),
                    _pipelineReferenceFactory);
                currentPipelineJudge = new IsParentPipelineJudge(priorPrimaryKeyState.Id);
            }
        }
    }
}
