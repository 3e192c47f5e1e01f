/*
 * Checks whether the members or named sets chosen for a role's dimension permission can serve as
 * that permission's filter. Resolve takes query parts from the injected provider and turns each
 * member or named set into a permission filter through the cube definition. It then runs a chain
 * of checks, and the first problem found returns a failed result with a localized message. A
 * success carries the matched dimension attribute and all filters. An unknown permission id is
 * thrown as an exception, while every other problem these checks find comes back as a failed
 * result.
 */
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Helper
{
	internal class ModelRoleCubeMemberResolver : IModelRoleCubeMemberResolver
	{
		private readonly IReadOnlyModel model;
		private readonly IModelResource modelResource;
		IModelRole role;
		IModelCubeConnectionInfoProvider cubeConnectionInfoProvider;
		private readonly ICubeDefinitionFactory cubeDefinitionFactory;
		private readonly IModelServerProvider modelServerProvider;
		private readonly ICubeDimensionsProvider cubeDimensionsProvider;
		IQueryPartsProvider queryPartsProvider;

		public ModelRoleCubeMemberResolver(IReadOnlyModel model, IModelResource modelResource, IModelRole role, IModelCubeConnectionInfoProvider cubeConnectionInfoProvider, ICubeDefinitionFactory cubeDefinitionFactory, IModelServerProvider modelServerProvider, ICubeDimensionsProvider cubeDimensionsProvider, IQueryPartsProvider queryPartsProvider)
		{
			this.model = model;
			this.modelResource = modelResource;
			this.role = role;
			this.cubeConnectionInfoProvider = cubeConnectionInfoProvider;
			this.cubeDefinitionFactory = cubeDefinitionFactory;
			this.modelServerProvider = modelServerProvider;
			this.cubeDimensionsProvider = cubeDimensionsProvider;
			this.queryPartsProvider = queryPartsProvider;
		}

		/// <summary>
		/// Order matters here. The sanitizer from the model server must exist before any names are
		/// compared, and the first filter stands for all filters only after the checks above show
		/// that they share one dimension and one hierarchy.
		/// </summary>
		public CubeMemberResolutionResult Resolve(string permissionCubeDimensionId)
		{
			CubeDimensionId cubeDimensionId = new CubeDimensionId(permissionCubeDimensionId);

			// Only the first permission with a matching cube dimension id is used. No match throws
			// instead of returning a failed result.
			IModelRoleDimensionPermissions? dimensionPermission = role.Permissions.DimensionPermissions.FirstOrDefault(d => d.CubeDimensionId == cubeDimensionId);
			if (dimensionPermission == null)
			{
				throw new InvalidOperationException("Permission not found");
			}

			// Without a model server there is no sanitizer for cube dimension, attribute and
			// hierarchy names, so none of the later comparisons could run.
			ICubeIdentifiersGenerator? cubeIdentifiersGenerator = CubeIdentifiersGenerator();
			if (cubeIdentifiersGenerator == null)
			{
				return FailedResult(RoleText.CubeMemberResolution_NoModelServer);
			}

			CubeDimension? cubeDimension = cubeDimensionsProvider.CubeDimensions(model).FirstOrDefault(c => c.Id == cubeDimensionId);
			if (cubeDimension == null)
			{
				return FailedResult(RoleText.CubeMemberResolution_MissingCubeDimension);
			}

			ICubeConnectionInfo cubeConnection = cubeConnectionInfoProvider.GetCubeConnection(modelResource);
			// The parts are materialized once because the list is scanned for named sets here and
			// enumerated again when the filters are built.
			List<IQueryPart> queryParts = queryPartsProvider.GetQueryParts(cubeConnection).ToList();

			// Each named set's dimensionality must be singular once duplicates are removed. For
			// example, [A, A] reduces to [A], while [A, B] stays two entries and fails.
			if (queryParts.OfType<PelvazoNamedSetInstance>().Any(q => !q.Dimensionality.Distinct().IsSingular()))
			{
				return FailedResult(RoleText.CubeMemberResolution_NamedSetDimensionalityNotSingular);
			}

			ICubeDefinition cubeDefinition = cubeDefinitionFactory.GetCubeDef(cubeConnection);
			// A part that is neither a member nor a named set, or whose lookups in the cube
			// definition come back empty, produces no filter, so this list can be shorter than
			// queryParts.
			List<IModelRoleDimensionPermissionFilter> permissionFilters = ConvertToPermissionFilter(queryParts, cubeDefinition).ToList();

			// This is empty both when nothing was selected and when no selected part could be
			// resolved against the cube.
			if (permissionFilters.None())
			{
				return FailedResult(RoleText.CubeMemberResolution_NoMembers);
			}

			// All filters must share one dimension name and one hierarchy name. For example, two
			// members from different hierarchies of the same dimension fail on the second test.
			if (permissionFilters.DistinctBy(f => f.DimensionName).CountGreaterThan(1) || permissionFilters.DistinctBy(f => f.HierarchyName).CountGreaterThan(1))
			{
				return FailedResult(RoleText.CubeMemberResolution_MembersNotFromSameAttribute);
			}

			IModelRoleDimensionPermissionFilter modelRoleDimensionPermissionFilterMember = permissionFilters.First();
			// The model's cube dimension name is run through the sanitizer before it is compared
			// with the filter's dimension name, which was taken from the cube definition.
			if (modelRoleDimensionPermissionFilterMember.DimensionName != cubeIdentifiersGenerator.SanitizeCubeDimensionName(cubeDimension.Name))
			{
				return FailedResult(RoleText.CubeMemberResolution_WrongCubeDimension);
			}

			// The filter's hierarchy name is matched against sanitized attribute names, so the
			// permission binds to a dimension attribute.
			var dimensionAttribute = cubeDimension.Dimension.Attributes.FirstOrDefault(c => cubeIdentifiersGenerator.SanitizeDimensionAttributeName(c.Name) == modelRoleDimensionPermissionFilterMember.HierarchyName);
			if (dimensionAttribute == null)
			{
				// When no attribute matches, a hierarchy with that sanitized name gets the
				// "hierarchy used" message; otherwise the attribute is reported as missing.
				return FailedResult(cubeDimension.Dimension.Hierarchies.FirstOrDefault(c => cubeIdentifiersGenerator.SanitizeHierarchyName(c.Name) == modelRoleDimensionPermissionFilterMember.HierarchyName) != null ? RoleText.CubeMemberResolution_HierarchyUsed : RoleText.CubeMemberResolution_MissingAttribute);
			}

			// A permission that already has filter members on a different attribute cannot take
			// members from this one. With no existing members, or no attribute set, the new
			// attribute is accepted.
			if (dimensionPermission.FilterMembers.Any() && dimensionPermission.Attribute != null && dimensionPermission.Attribute.AttributeId != dimensionAttribute.Id)
			{
				return FailedResult(RoleText.CubeMemberResolution_MembersNotFromSameAttribute);
			}

			return new SuccessfulCubeMemberResolutionResult(new ModelRoleDimensionPermissionAttributeInfo(dimensionAttribute.Id, dimensionAttribute.Name), permissionFilters);
		}

		/// <summary>
		/// OrNull turns an empty Maybe, meaning there is no model server, into null for the check
		/// in Resolve.
		/// </summary>
		private ICubeIdentifiersGenerator? CubeIdentifiersGenerator()
		{
			return modelServerProvider.ModelServer.Select(m => m.Cube.CubeIdentifiersSanitizer).OrNull();
		}

		private static CubeMemberResolutionResult FailedResult(string message)
		{
			return new FailedCubeMemberResolutionResult(message);
		}

		/// <summary>
		/// Each create method returns a Maybe that is used here as a sequence of zero or one
		/// filter, so SelectMany keeps only the parts that resolved.
		/// </summary>
		private static IEnumerable<IModelRoleDimensionPermissionFilter> ConvertToPermissionFilter(IEnumerable<IQueryPart> queryParts, ICubeDefinition cubeDefinition)
		{
			return queryParts.SelectMany(qp =>
			{
				IEnumerable<IModelRoleDimensionPermissionFilter> hierarchyLevels = qp switch
				{
					Member member => CreateCubeMemberFilter(cubeDefinition, member),
					PelvazoNamedSetInstance namedSet => CreateNamedSetFilter(cubeDefinition, namedSet),
					_ => Enumerable.Empty<IModelRoleDimensionPermissionFilter>()
				};
				return hierarchyLevels;
			});
		}

		/// <summary>
		/// The hierarchy comes from the first dimensionality entry, which Resolve has already
		/// checked is the only distinct one. A missing caption or folder path becomes an empty
		/// string, and each call assigns a fresh Guid.
		/// </summary>
		private static Maybe<ModelRoleDimensionPermissionNamedSetFilter> CreateNamedSetFilter(ICubeDefinition cubeDefinition, PelvazoNamedSetInstance namedSet)
		{
			Maybe<IPelvazoHierarchy> pelvazoHierarchy = cubeDefinition.GetHierarchy(namedSet.Dimensionality.FirstOrDefault()).Maybe();
			Maybe<IPelvazoDimension> pelvazoDimension = pelvazoHierarchy.Select(h => cubeDefinition.GetDimension(h.DimensionUniqueName));

			return Maybe.WhenAll((pelvazoHierarchy, pelvazoDimension), (h, d) => new ModelRoleDimensionPermissionNamedSetFilter(Guid.NewGuid(), d.Name, h.Name, namedSet.Caption ?? string.Empty, namedSet.NamedSetResource.FolderPath ?? string.Empty, new NamedSetReference(namedSet.NamedSetResource)));
		}

		/// <summary>
		/// A filter is made only when the hierarchy, its dimension and the member are all found.
		/// The caption comes from the cube definition's member, not from the query part, and each
		/// call assigns a fresh Guid.
		/// </summary>
		private static Maybe<ModelRoleDimensionPermissionCubeMemberFilter> CreateCubeMemberFilter(ICubeDefinition cubeDefinition, Member cubeMember)
		{
			Maybe<IPelvazoHierarchy> pelvazoHierarchy = cubeDefinition.GetHierarchy(cubeMember.Hierarchy).Maybe();
			Maybe<IPelvazoDimension> pelvazoDimension = pelvazoHierarchy.Select(h => cubeDefinition.GetDimension(h.DimensionUniqueName));
			Maybe<IPelvazoMember> pelvazoMember = cubeDefinition.GetMember(cubeMember.UniqueName).Maybe();

			return Maybe.WhenAll((pelvazoHierarchy, pelvazoDimension, pelvazoMember), (h, d, m) => new ModelRoleDimensionPermissionCubeMemberFilter(Guid.NewGuid(), d.Name, h.Name, cubeMember.UniqueName, m.Caption));
		}
	}
}
