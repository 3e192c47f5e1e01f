/*
 * Checks how a model role's changed flag and last-used provider respond when resolved members are
 * set and then cleared.
 */
using System;
using ObmeDor.Core.Security;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelRoleStateTests
    {
        // Resolving the members records the provider and clears the changed flag; clearing them (sensitive) asks again.
        [Fact]
        public void Resolved_members_clear_the_changed_flag_until_they_are_cleared()
        {
            var state = new ModelRoleState();
            var member = new ModelRoleMember("Everyone", "All users", "Group", new ProviderId("Pelvazo Groups"));
            state.AddMember(member);

            // The resolved entry wraps the member added above, with no user-resolution results and
            // true as its flag, so the provider recorded afterwards is that member's provider.
            state.UpdateResolvedMembers(new ResolvedModelRoleMembers(new[] { new ResolvedModelRoleMember(member, Array.Empty<IMemberUserResolutionResult>(), true) }));
            Assert.False(state.ChangedSinceLastUpdate);
            Assert.Equal(new ProviderId("Pelvazo Groups"), state.LastUsedProvider);

            state.ClearResolvedMembers();
            Assert.Null(state.ResolvedMembers);
            Assert.True(state.ChangedSinceLastUpdate);
        }
    }
}
