/*
 * Creates the model's name checkers by delegating to the model server's name checker factory, or
 * to an EmptyNameCheckerFactory when no model server is available. The factory is chosen on the
 * first Create call and reused after that.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Modules
{
    public class ModelServerAwareNameCheckerFactory : IModelNameCheckerFactory
    {
        private readonly Lazy<IModelNameCheckerFactory> _factory;

        private static IModelNameCheckerFactory Fallback => new EmptyNameCheckerFactory();

        private IModelNameCheckerFactory Factory => _factory.Value;

        public ModelServerAwareNameCheckerFactory(IModelServerProvider modelServerProvider)
        {
            // The value is cached once computed, so a model server that becomes available after
            // the first call is not picked up by this instance.
            _factory = new Lazy<IModelNameCheckerFactory>(() => modelServerProvider.ModelServer
                .Select(ms => ms.NameCheckerFactory)
                .Or(Fallback));
        }

        /// <summary>
        /// Each call asks the chosen factory for a checker, and whether checkers are shared between
        /// calls is up to that factory.
        /// </summary>
        public INameChecker CreateColumnNameChecker()
        {
            return Factory.CreateColumnNameChecker();
        }

        public INameChecker CreatePipelineNameChecker()
        {
            return Factory.CreatePipelineNameChecker();
        }

        public INameChecker CreateRelationshipNameChecker()
        {
            return Factory.CreateRelationshipNameChecker();
        }

        public INameChecker CreateRoleNameChecker()
        {
            return Factory.CreateRoleNameChecker();
        }

        public INameChecker CreateUserNameChecker()
        {
            return Factory.CreateUserNameChecker();
        }

        public INameChecker CreateModelNameChecker()
        {
            return Factory.CreateModelNameChecker();
        }
    }
}
