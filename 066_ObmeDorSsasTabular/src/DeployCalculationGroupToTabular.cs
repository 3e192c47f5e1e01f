/*
 * Pushes calculated members to an existing Tabular database as a calculation group. It opens a
 * server connection, finds the database by name, builds the group from the members against that
 * database's model, passes it to the table updater and then saves the model. The connection is
 * disposed at the end of each Deploy call, so no server state is kept between calls.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using ObmeDor.Ssas.Common;
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Ssas.Tabular.DomainModels;
using ObmeDor.Ssas.Tabular.ModelGeneration;
using ObmeDor.Ssas.Tabular.TabularModelUpdaters;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.Ssas.Tabular
{
    [SingleInstance(As = new[] { typeof(IDeployCalculationGroupToTabular) })]
    public class DeployCalculationGroupToTabular : IDeployCalculationGroupToTabular
    {
        private ITabularServerConnectionFactory connectionFactory;
        private ITabularTableUpdater tableUpdater;

        public DeployCalculationGroupToTabular(ITabularServerConnectionFactory connectionFactory, ITabularTableUpdater tableUpdater)
        {
            this.connectionFactory = connectionFactory;
            this.tableUpdater = tableUpdater;
        }

        public void Deploy(IEnumerable<PelvazoCalculatedMember> members, IAnalysisServicesServerConnectionInfo connectionInfo, string databaseName)
        {
            using (var server = connectionFactory.Create(connectionInfo))
            {
                var tabularDatabase = server.Databases.FindByName(databaseName);

                // If the database is missing, the call ends silently and nothing is created.
                if (tabularDatabase == null)
                {
                    return;
                }

                var calculationGroup = CalculationGroupGenerator.CreateFromCalculatedMembers(members, tabularDatabase.Model);

                // The generator can return null, and then nothing is updated or saved.
                if (calculationGroup != null)
                {
                    tableUpdater.CreateOrUpdateUserCalculationGroups(new[] { calculationGroup }, tabularDatabase.Model);
                    tabularDatabase.Model.SaveChanges();
                }
            }
        }
    }
}
