/*
 * Contract for writing relationship descriptions into a tabular Model; both methods take the same
 * list type and a Serilog logger, split into a general call and a role-playing call.
 */
using System.Collections.Generic;
using Microsoft.AnalysisServices.Tabular;
using Serilog;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.TabularModelUpdaters {
    public interface ITabularRelationshipUpdater {
        void CreateOrUpdateModelRelationships(IReadOnlyList<ModellerRelationship> modellerRelationships, Model tabularModel, ILogger logger);
        void CreateOrUpdateRolePlayingRelationshipsFromModel(IReadOnlyList<ModellerRelationship> modellerRelationships, Model tabularModel, ILogger logger);
    }
}
