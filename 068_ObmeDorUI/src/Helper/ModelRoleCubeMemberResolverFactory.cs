using ObmeDor.UI.Controllers.Helper;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System;
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.Helper
{
	internal class ModelRoleCubeMemberResolverFactory : IModelRoleCubeMemberResolverFactory
	{
		private readonly IReadOnlyModel model;
		private readonly IModelResource modelResource;
		private readonly IModelRole role;
		private readonly Func<ICubeConnectionInfo, IQueryPartFactory> createQueryPartFactory;
		private readonly IModelCubeConnectionInfoProvider cubeConnectionInfoProvider;
		private readonly ICubeDefinitionFactory cubeDefinitionFactory;
		private readonly IModelServerProvider modelServerProvider;
		private readonly ICubeDimensionsProvider cubeDimensionsProvider;
		private readonly IInsecureResourceService insecureResourceService;
		private readonly ICubeConnectionInfoFactory cubeConnectionInfoFactory;

		public ModelRoleCubeMemberResolverFactory(IReadOnlyModel model, IModelResource modelResource, IModelRole role, Func<ICubeConnectionInfo, IQueryPartFactory> createQueryPartFactory, 
			IModelCubeConnectionInfoProvider cubeConnectionInfoProvider, ICubeDefinitionFactory cubeDefinitionFactory, 
			IModelServerProvider modelServerProvider, ICubeDimensionsProvider cubeDimensionsProvider, 
			IInsecureResourceService insecureResourceService, ICubeConnectionInfoFactory cubeConnectionInfoFactory)
		{
			this.model = model;
			this.modelResource = modelResource;
			this.role = role;
			this.createQueryPartFactory = createQueryPartFactory;
			this.cubeConnectionInfoProvider = cubeConnectionInfoProvider;
			this.cubeDefinitionFactory = cubeDefinitionFactory;
			this.modelServerProvider = modelServerProvider;
			this.cubeDimensionsProvider = cubeDimensionsProvider;
			this.insecureResourceService = insecureResourceService;
			this.cubeConnectionInfoFactory = cubeConnectionInfoFactory;
		}

		/// <summary>
		/// No parts are built yet. They are built from the drop info when Resolve asks the
		/// provider, using the connection it passes in.
		/// </summary>
		public IModelRoleCubeMemberResolver CreateDimensionTreeNodeResolver(QueryPartDropInfo dropInfo)
		{
			IQueryPartsProvider queryPartsProvider = new DimensionTreeNodeQueryPartProvider(dropInfo, createQueryPartFactory);

			return CreateResolver(queryPartsProvider);
		}

		/// <summary>
		/// The provider keeps the id list by reference and reads it only when Resolve runs, so
		/// changes made to the list before then are seen.
		/// </summary>
		public IModelRoleCubeMemberResolver CreateResourceResolver(IReadOnlyList<Guid> resourceIds)
		{
			IQueryPartsProvider queryPartsProvider = new ResourceQueryPartProvider(resourceIds, insecureResourceService);

			return CreateResolver(queryPartsProvider);
		}

		private ModelRoleCubeMemberResolver CreateResolver(IQueryPartsProvider queryPartsProvider)
		{
			// The local shadows the field of the same name, which is why this. is needed on both
			// arguments. A new wrapper is built for each resolver.
			var cubeConnectionInfoProvider = new NoSecurityCubeConnectionProvider(this.cubeConnectionInfoProvider, this.cubeConnectionInfoFactory);

			var modelRoleCubeMemberResolver = new ModelRoleCubeMemberResolver(model, modelResource, role, cubeConnectionInfoProvider, cubeDefinitionFactory, modelServerProvider, cubeDimensionsProvider, queryPartsProvider);

			return modelRoleCubeMemberResolver;
		}
	}
}
