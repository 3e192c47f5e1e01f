/*
 * Model-name validation for provisioned Azure SQL. The model checker checks and repairs a name in
 * its tenant-prefixed form, which is the name the database will actually get. The factory returns
 * the MS SQL Server checkers unchanged for every kind of name except model names.
 */
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Warehouse.MsSqlServer.NameCheckers;

namespace ObmeDor.UI.ModelServers
{
    public class ProvisionedAzureSqlModelNameChecker : INameChecker
    {
        private readonly INameChecker inner;
        private readonly IProvisionedAzureSqlDatabaseNameGenerator databaseNameGenerator;

        public ProvisionedAzureSqlModelNameChecker(INameChecker inner, IProvisionedAzureSqlDatabaseNameGenerator databaseNameGenerator)
        {
            this.inner = inner;
            this.databaseNameGenerator = databaseNameGenerator;
        }

        public bool IsNameValid(string name)
        {
            // The inner checker sees the prefixed name, for example "Sales" is checked as "t1
            // Sales". Length or character rules therefore count the prefix as well.
            return inner.IsNameValid(databaseNameGenerator.CreateName(name));
        }

        public string GetValidName(string name)
        {
            // The repair works on the prefixed name, not the bare name, so the result comes from
            // the inner checker applied to "t1 Sales" rather than to "Sales".
            return inner.GetValidName(databaseNameGenerator.CreateName(name));
        }
    }

    public class ProvisionedAzureSqlNameCheckerFactory : IModelNameCheckerFactory
    {
        private readonly IProvisionedAzureSqlDatabaseNameGenerator databaseNameGenerator;

        public ProvisionedAzureSqlNameCheckerFactory(IProvisionedAzureSqlDatabaseNameGenerator databaseNameGenerator)
        {
            this.databaseNameGenerator = databaseNameGenerator;
        }

        public INameChecker CreateColumnNameChecker()
        {
            return InnerFactory.CreateColumnNameChecker();
        }

        public INameChecker CreatePipelineNameChecker()
        {
            return InnerFactory.CreatePipelineNameChecker();
        }

        public INameChecker CreateRelationshipNameChecker()
        {
            return InnerFactory.CreateRelationshipNameChecker();
        }

        public INameChecker CreateRoleNameChecker()
        {
            return InnerFactory.CreateRoleNameChecker();
        }

        public INameChecker CreateModelNameChecker()
        {
            // Model names are the only ones wrapped with the tenant prefix, because only a model
            // name becomes a database name.
            return new ProvisionedAzureSqlModelNameChecker(InnerFactory.CreateModelNameChecker(), databaseNameGenerator);
        }

        public INameChecker CreateUserNameChecker()
        {
            return InnerFactory.CreateUserNameChecker();
        }

        /// <summary>
        /// Every checker not wrapped above comes from this single shared MS SQL Server factory.
        /// </summary>
        private static IModelNameCheckerFactory InnerFactory => MsSqlServerNameCheckerFactory.Instance;
    }
}
