using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Stores a picklist pipeline's members as the model's enum (written from its callers, the solution upgrade's
    /// scoped actions and UpdatePipelineEnumCommand): the members are fetched from the pipeline's preview and replace
    /// the enum stored for the pipeline. The enum's type follows the primary key column: integer or string.
    /// </summary>
    public class PicklistUpdater : IPicklistUpdater
    {
        private readonly IPipelinePicklistFetcher _picklistFetcher;
        private readonly IEnumRepository _enumRepository;

        public PicklistUpdater(IPipelinePicklistFetcher picklistFetcher, IEnumRepository enumRepository)
        {
            _picklistFetcher = picklistFetcher;
            _enumRepository = enumRepository;
        }

        public async Task UpdateEnum(Guid modelId, IPipeline pipeline, CancellationToken cancellationToken)
        {
            var enumType = KeyKind(pipeline, GarmeFen.Core.Persistence.EnumType.Integer, GarmeFen.Core.Persistence.EnumType.String);
            var rows = await _picklistFetcher.FetchEnumMembers(pipeline, cancellationToken).ConfigureAwait(false);

            var members = rows.Select(row => new UserEnumMember(Text(row.Value.Value), Text(row.Caption.Value))).ToList();
            _enumRepository.UpdateEnum(modelId, new UserEnum(pipeline.Id.Value, enumType, members));
        }

        /// <summary>
        /// The stored members' kind follows the pipeline's primary key column: integer or string. Shared with
        /// PicklistMemberRefresher, which stores the same members in the picklist table.
        /// </summary>
        internal static TKind KeyKind<TKind>(IPipeline pipeline, TKind integer, TKind text)
        {
            var primaryKey = pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(pipeline.Schema)
                             ?? throw new PicklistFetchException("Primary key for pipeline was not found");

            return primaryKey.DataType.MatchSupportedEnumValueTypes(
                _ => integer,
                _ => text,
                () => throw new PicklistFetchException($"The primary key's data type {primaryKey.DataType} can't be a picklist value"));
        }

        internal static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
