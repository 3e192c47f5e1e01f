/*
 * Contract for tabular roles: one call applies resolved roles to a Model, one cleans a Model's
 * roles, and a third needs only the roles and a logger.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;
using Serilog;
using ObmeDor.Core.Security;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters {
    public interface ITabularRoleUpdater {
        void UpdateRoles(IReadOnlyList<ResolvedModelRole> modellerRoles, Model tabularModel, ILogger logger);
        void CleanRoles(Model tabularModel, ILogger logger);
        void InviteMissingMembers(IReadOnlyList<ResolvedModelRole> modellerRoles, ILogger logger);
    }
}
