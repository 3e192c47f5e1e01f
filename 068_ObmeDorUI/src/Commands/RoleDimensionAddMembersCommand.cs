/*
 * Adds filter members to one dimension permission of a role inside the validation runner. Each
 * subclass resolves members for the command's cube dimension, either from a dimension-tree drop or
 * from resource IDs, through the resolver factory. The extractor turns a failed resolution into an
 * InvalidOperationException. The resolved members are merged with the dimension's existing ones,
 * de-duplicated by key, and stored with the resolved attribute. Revert does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UICommon.Validation;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    public abstract class RoleDimensionAddMembersCommand : ICommand
    {
        private readonly IModelRole _role;
        private readonly IValidationRunner _validationRunner;
        protected readonly IModelRoleCubeMemberResolverFactory ModelRoleCubeMemberResolverFactory;

        public required CubeDimensionId CubeDimensionId;

        protected abstract SuccessfulCubeMemberResolutionResult ResolveFilterMembers();

        protected RoleDimensionAddMembersCommand(IModelRole modelRole, IValidationRunner validationRunner,
            IModelRoleCubeMemberResolverFactory modelRoleCubeMemberResolverFactory)
        {
            _role = modelRole;
            _validationRunner = validationRunner;
            ModelRoleCubeMemberResolverFactory = modelRoleCubeMemberResolverFactory;
        }

        public void Execute()
        {
            _validationRunner.RunAndValidate(DoExecute);
        }

        private void DoExecute()
        {
            var cubeMemberResolverResult = ResolveFilterMembers();
            // First throws when the role has no permission for CubeDimensionId, so the dimension
            // must be added to the role before members.
            var dimensions = _role.Permissions.DimensionPermissions.First(p => p.CubeDimensionId == CubeDimensionId);
            // Existing members come first, so DistinctBy keeps an existing entry over a resolved
            // one with the same key; for example, existing [M1] plus resolved [M1, M2] gives [M1,
            // M2].
            IReadOnlyList<IModelRoleDimensionPermissionFilter> filteredList = dimensions.FilterMembers.Concat(cubeMemberResolverResult.FilterMembers).DistinctBy(FilterMemberKey).ToList();
            // The resolved attribute replaces the dimension's attribute even when every resolved
            // member was already present.
            dimensions.SetFilterMembers(cubeMemberResolverResult.Attribute, filteredList);
        }

        private static string FilterMemberKey(IModelRoleDimensionPermissionFilter modelRoleDimensionPermissionFilters)
        {
            // Cube members are keyed by "Member_" plus their unique name, and named sets by
            // "NamedSet_" plus the referenced set's ID; the distinct prefixes keep a member and a
            // named set from sharing a key.
            return modelRoleDimensionPermissionFilters.Match(cubeMember => "Member_" + cubeMember.UniqueName,namedSet => $"NamedSet_{namedSet.NamedSetReference.Id}");
        }

        public void Revert()
        {
        }
    }

    public class RoleDimensionAddMembersFromDimensionTreeCommand : RoleDimensionAddMembersCommand
    {
        public required QueryPartDropInfo DropInfo;

        public RoleDimensionAddMembersFromDimensionTreeCommand(IModelRole modelRole,
            IValidationRunner validationRunner,
            IModelRoleCubeMemberResolverFactory modelRoleCubeMemberResolverFactory)
            : base(modelRole, validationRunner, modelRoleCubeMemberResolverFactory)
        {
        }

        protected override SuccessfulCubeMemberResolutionResult ResolveFilterMembers()
        {
            // The drop is resolved for this dimension's ID value and unwrapped; a failed
            // resolution throws out of DoExecute.
            return 
                ModelRoleCubeMemberResolverFactory.CreateDimensionTreeNodeResolver(DropInfo)
                .Resolve(CubeDimensionId.Value)
                .Accept(new SuccessfulCubeMemberResolutionResultExtractor());
        }
    }

    public class RoleDimensionAddMembersFromResourceCommand : RoleDimensionAddMembersCommand
    {
        public required Guid[] ResourceIds;

        public RoleDimensionAddMembersFromResourceCommand(IModelRole modelRole,
            IValidationRunner validationRunner,
            IModelRoleCubeMemberResolverFactory modelRoleCubeMemberResolverFactory)
            : base(modelRole, validationRunner, modelRoleCubeMemberResolverFactory)
        {
        }

        protected override SuccessfulCubeMemberResolutionResult ResolveFilterMembers()
        {
            // The given resources are resolved for this dimension's ID value and unwrapped; a
            // failed resolution throws out of DoExecute.
            return 
                ModelRoleCubeMemberResolverFactory.CreateResourceResolver(ResourceIds)
                .Resolve(CubeDimensionId.Value)
                .Accept(new SuccessfulCubeMemberResolutionResultExtractor());
        }
    }

    /// <summary>
    /// Success is passed through unchanged, and failure throws with the resolver's message, so
    /// callers can treat every returned result as successful.
    /// </summary>
    internal class SuccessfulCubeMemberResolutionResultExtractor : ICubeMemberResolutionResultVisitor<SuccessfulCubeMemberResolutionResult>
    {
        public SuccessfulCubeMemberResolutionResult Visit(FailedCubeMemberResolutionResult result)
        {
            throw new InvalidOperationException(result.Message);
        }

        public SuccessfulCubeMemberResolutionResult Visit(SuccessfulCubeMemberResolutionResult result)
        {
            return result;
        }
    }
}
