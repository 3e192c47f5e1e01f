/*
 * Supplies a name checker for each kind of model element. Model names and role names get their own
 * length-limited checkers, while pipeline, relationship, column and user names all share the
 * default checker. Each method returns a shared static instance rather than building a new one,
 * and the factory itself is a singleton reached through Instance, since its constructor is
 * private.
 */
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.AnalyticEngine.AnalysisServices.NameCheckers
{
    internal class AnalysisServicesNameCheckerFactory : IModelNameCheckerFactory
    {
        public static readonly IModelNameCheckerFactory Instance = new AnalysisServicesNameCheckerFactory();

        private AnalysisServicesNameCheckerFactory()
        {
        }

        public INameChecker CreateModelNameChecker()
        {
            return AnalysisServicesNameCheckers.Model;
        }

        public INameChecker CreateRoleNameChecker()
        {
            return AnalysisServicesNameCheckers.Role;
        }

        public INameChecker CreatePipelineNameChecker()
        {
            return AnalysisServicesNameCheckers.Default;
        }

        public INameChecker CreateRelationshipNameChecker()
        {
            return AnalysisServicesNameCheckers.Default;
        }

        public INameChecker CreateColumnNameChecker()
        {
            return AnalysisServicesNameCheckers.Default;
        }

        public INameChecker CreateUserNameChecker()
        {
            return AnalysisServicesNameCheckers.Default;
        }
    }
}
