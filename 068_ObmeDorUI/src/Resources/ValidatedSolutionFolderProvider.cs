/*
 * Adapts the provider of validated solution folders with errors to
 * IValidatedSolutionFolderProvider, and Autofac creates one instance per lifetime scope.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Experimental;

namespace ObmeDor.UI.Resources
{
    [InstancePerLifetimeScope]
    public class ValidatedSolutionFolderProvider : IValidatedSolutionFolderProvider
    {
        private readonly IValidatedSolutionFolderWithErrorsProvider m_SolutionFolderWithErrorsProvider;

        public ValidatedSolutionFolderProvider(IValidatedSolutionFolderWithErrorsProvider solutionFolderWithErrorsProvider)
        {
            m_SolutionFolderWithErrorsProvider = solutionFolderWithErrorsProvider;
        }

        public Maybe<ValidatedSolutionFolder> GetSolutionFolder()
        {
            // Or is given the Maybe.None method group as its fallback, which produces an empty
            // Maybe when that fallback is used.
            return m_SolutionFolderWithErrorsProvider.GetSolutionFolder().Or(Maybe.None<ValidatedSolutionFolder>);
        }
    }
}
