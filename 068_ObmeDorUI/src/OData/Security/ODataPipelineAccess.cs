/*
 * Decides which pipeline tables a user may read through OData by combining tables granted to all
 * users with tables granted to specific users. FromRoleMappings folds the role mappings into an
 * immutable set and map. A role for all users adds its pipelines to the shared set, while a role
 * for specific users unions its pipelines into each listed user's set. HasAccess returns true when
 * either source contains the table.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;

namespace ObmeDor.UI.OData.Security
{
    public class ODataPipelineAccess : IODataPipelineAccess
    {
        private FSharpSet<PipelineTableName> _allUsersAccess;
        private FSharpMap<UserId, FSharpSet<PipelineTableName>> _perUserAccess;

        public ODataPipelineAccess(FSharpSet<PipelineTableName> allUsersAccess, FSharpMap<UserId, FSharpSet<PipelineTableName>> perUserAccess)
        {
            _allUsersAccess = allUsersAccess;
            _perUserAccess = perUserAccess;
        }

        public bool HasAccess(UserId userId, PipelineTableName pipelineTableName)
        {
            // ContainsKey is checked first because the F# map indexer throws for a missing key.
            return (_perUserAccess.ContainsKey(userId) && _perUserAccess[userId].Contains(pipelineTableName))
                   || _allUsersAccess.Contains(pipelineTableName);

        }

        public static ODataPipelineAccess FromRoleMappings(IEnumerable<ModelRoleMapping> mappings)
        {
            // The fold starts from an empty set and an empty map, so with no mappings no table is
            // accessible to anyone.
            var (allUsersSet, perUserMap) = mappings
                .Aggregate((SetModule.Empty<PipelineTableName>(),
                                            MapModule.Empty<UserId, FSharpSet<PipelineTableName>>()),
                                           (result, mapping) =>
                                           {
                                               // Each mapping's pipelines become an F# set, so
                                               // duplicates within one role collapse.
                                               return UpdatePipelineAccess(mapping.Users, result.Item1, result.Item2, SetModule.OfSeq(mapping.Pipelines));
                                           });

            return new ODataPipelineAccess(allUsersSet, perUserMap);
        }

        private static (FSharpSet<PipelineTableName>, FSharpMap<UserId, FSharpSet<PipelineTableName>>) UpdatePipelineAccess(IODataResolvedModelRoleMembers roleMembers, FSharpSet<PipelineTableName> allAccessPipelines, FSharpMap<UserId, FSharpSet<PipelineTableName>> userAccess, FSharpSet<PipelineTableName> rolePipelines)
        {
            return roleMembers.Match(
                (specificUsers) =>
                {
                    FSharpMap<UserId, FSharpSet<PipelineTableName>> map = specificUsers.UserIds.Aggregate(userAccess, (map, id) =>
                    {
                        // Add replaces the user's entry, so it is given the union with the current
                        // set to keep pipelines from earlier roles. For example, roles granting
                        // {A} and then {B} leave the user with {A, B}.
                        return map.Add(id, GetOrEmpty(map, id) + rolePipelines);
                    });
                    return (allAccessPipelines, map);
                },
                (allUsers) =>
                {
                    // Roles for all users leave the per-user map untouched, and HasAccess checks
                    // their tables regardless of the user.
                    return (allAccessPipelines + rolePipelines, userAccess);
                });
        }

        /// <summary>
        /// Returns an empty set for a user not yet in the map, which gives the union in the fold a
        /// starting value.
        /// </summary>
        private static FSharpSet<PipelineTableName> GetOrEmpty(FSharpMap<UserId, FSharpSet<PipelineTableName>> map, UserId id)
        {
            if (!map.ContainsKey(id))
            {
                return SetModule.Empty<PipelineTableName>();
            }

            return map[id];
        }
    }
}
