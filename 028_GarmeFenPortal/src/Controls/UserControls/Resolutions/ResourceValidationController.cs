/*
 * Runs resource validation for the wizard and keeps the active error checker in the state pocket.
 * A separate progress request can then read that checker's progress. ValidateAffectedResources
 * narrows the check to the given ids plus direct dependents already in the provider's set. It then
 * runs the same ValidateResources path. The private AffectedResourcesProvider holds that narrowed
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	/// <summary>
	/// Provides the interface through which the ResolutionWizard dialog interacts with the server.
	/// </summary>
	public class ResourceValidationController : Controller
	{
		private IInsecureResourceService _insecureResourceService;
		private IResourceErrorCheckerFactory _errorCheckerFactory;
		private IValidatingResourceTreeBuilder _validatingResourceTreeBuilder;

		public ResourceValidationController(string statePocketKey) : base(statePocketKey)
		{
			// Services are supplied through FakeInjection when the controller is built.
			FakeInjection.Construct.With((IInsecureResourceService insecureResourceService,
						   IResourceErrorCheckerFactory errorCheckerFactory,
						   IValidatingResourceTreeBuilder validatingResourceTreeBuilder) =>
			{
				_insecureResourceService = insecureResourceService;
				_errorCheckerFactory = errorCheckerFactory;
				_validatingResourceTreeBuilder = validatingResourceTreeBuilder;
			});
		}

		/// <summary>
		/// Pocket slot that holds the error checker while BuildErrorMap runs.
		/// </summary>
		private const string ResourceErrorCheckerKey = "ResourceErrorChecker";
		private IResourceErrorChecker ErrorChecker
		{
			get { return StatePocket[ResourceErrorCheckerKey] as IResourceErrorChecker; }
			set { StatePocket[ResourceErrorCheckerKey] = value; }
		}

		public ValidateResourceResult ValidateResources(IResourceValidationProvider provider, bool skipNonQueryableConnection)
		{
			// Stored before the slow BuildErrorMap call so that CurrentProgress, called on another
			// controller with the same pocket, can report on it.
			IResourceErrorChecker resourceErrorChecker = ErrorChecker = _errorCheckerFactory.CreateChecker(provider.ResourceReferences);
			IDictionary<IResourceReference, string> errorMap = resourceErrorChecker.BuildErrorMap(skipNonQueryableConnection);
			// Cleared once the map is built. After that, CurrentProgress returns null until the
			// next validation.
			ErrorChecker = null;

			return new ValidateResourceResult
				   {
					   ResourceTreeNodes = _validatingResourceTreeBuilder.BuildErrorTreeNodes(errorMap, provider.DisplayValidResources),
					   ShowConnectionSkippedWarning = resourceErrorChecker.ShowConnectionSkippedWarning
				   };
		}

		public ValidateResourceResult ValidateAffectedResources(IResourceValidationProvider provider, IEnumerable<Guid> resourceIds, bool skipNonQueryableConnection)
		{
			var affectedProvider = AffectedResourcesProvider.Create(_insecureResourceService, provider.ResourceReferences, resourceIds);
			return ValidateResources(affectedProvider, skipNonQueryableConnection);
		}

		public Progress CurrentProgress
		{
			// Gives null when no checker is stored or when the checker does not report progress.
			get { return (ErrorChecker as IProvidesProgress)?.CurrentProgress; }
		}

		private class AffectedResourcesProvider : IResourceValidationProvider
		{
			/// <summary>
			/// Example: ids [A] where B depends on A. If B is in potentiallyAffected, the result is
			/// A, B. If B is not in it, the result is A alone. The given ids are always kept, even
			/// ones outside the set.
			/// </summary>
			public static AffectedResourcesProvider Create(IInsecureResourceService insecureResourceService, IEnumerable<IResourceReference> potentiallyAffected, IEnumerable<Guid> resourceIds)
			{
				// The hash set lets the dependents be filtered with fast lookups. Matching relies
				// on the reference type's equality.
				var affectedSet = potentiallyAffected.ToHashSet();
				IEnumerable<IResourceReference> provided = resourceIds.Select(id => new ResourceReference<Resource>(id, null)).ToList();
				// Looks up only direct dependents, because recursive is false. Dependents of
				// dependents are not added.
				IEnumerable<IResourceReference> referencing = provided.SelectMany(r => ReferencingResources(insecureResourceService, r)).Where(affectedSet.Contains);

				return new AffectedResourcesProvider
				{
					ResourceReferences = provided.Concat(referencing).Distinct()
				};
			}

			private static IEnumerable<ResourceReference<Resource>> ReferencingResources(
				IInsecureResourceService insecureResourceService, IResourceReference reference)
			{
				// Assumes every reference is an IResourcePointer, so it can read the id.
				return insecureResourceService
					.GetDependentResourceProperties(Organization.Current.TypedId, ((IResourcePointer)reference).Id, recursive: false)
					.Select(r => new ResourceReference<Resource>(r.Id, null));
			}

			public IEnumerable<IResourceReference> ResourceReferences { get; private set; }

			public bool DisplayValidResources
			{
				get { return true; }
			}
		}
	}
}
