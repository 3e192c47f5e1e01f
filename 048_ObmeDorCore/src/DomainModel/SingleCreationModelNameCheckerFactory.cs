/*
 * Wraps another name-checker factory and caches each kind of checker, so the first call to a
 * Create method asks the inner factory and later calls return that same instance. Callers
 * therefore share one checker per kind for this wrapper's lifetime.
 */
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.DomainModel
{
    public class SingleCreationModelNameCheckerFactory : IModelNameCheckerFactory
    {
        private readonly IModelNameCheckerFactory modelNameCheckerFactory;
        private INameChecker _columnNameChecker;
        private INameChecker _pipelineNameChecker;
        private INameChecker _relationshipNameChecker;
        private INameChecker _modelNameChecker;
        private INameChecker _roleNameChecker;
        /// <summary>
        /// Each field holds one checker kind and stays null until its Create method first runs.
        /// </summary>
        private INameChecker _userNameChecker; 

        public SingleCreationModelNameCheckerFactory(IModelNameCheckerFactory modelNameCheckerFactory)
        {
            this.modelNameCheckerFactory = modelNameCheckerFactory;
        }

        public INameChecker CreateColumnNameChecker()
        {
           // If the inner factory returns null, nothing is cached and the next call asks it again;
           // every method below follows the same pattern.
           return _columnNameChecker ?? (_columnNameChecker = modelNameCheckerFactory.CreateColumnNameChecker());
        }

        public INameChecker CreatePipelineNameChecker()
        {
            return _pipelineNameChecker ?? (_pipelineNameChecker = modelNameCheckerFactory.CreatePipelineNameChecker());
        }

        public INameChecker CreateRelationshipNameChecker()
        {
            return _relationshipNameChecker ?? (_relationshipNameChecker = modelNameCheckerFactory.CreateRelationshipNameChecker());
        }

        public INameChecker CreateModelNameChecker()
        {
            return _modelNameChecker ?? (_modelNameChecker = modelNameCheckerFactory.CreateModelNameChecker());
        }

        public INameChecker CreateRoleNameChecker()
        {
            return _roleNameChecker ?? (_roleNameChecker = modelNameCheckerFactory.CreateRoleNameChecker());
        }

        public INameChecker CreateUserNameChecker()
        {
            return _userNameChecker ?? (_userNameChecker = modelNameCheckerFactory.CreateUserNameChecker());
        }
    }
}
