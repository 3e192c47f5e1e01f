using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources.DomainReferences
{
	/// <summary>
	/// Makes the lazy references to common pipeline definition resources that the model proxies list; the reference
	/// reads the resource only when resolved.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ICommonPipelineDefinitionReferenceFactory) })]
	public class CommonPipelineDefinitionReferenceFactory : ICommonPipelineDefinitionReferenceFactory
	{
		private readonly IInsecureResourceService _insecureResourceService;

		public CommonPipelineDefinitionReferenceFactory(IInsecureResourceService insecureResourceService)
		{
			_insecureResourceService = insecureResourceService;
		}

		public ICommonPipelineDefinitionReference CreateCommonPipelineDefinitionReference(Guid resourceId, string name)
			=> new CommonPipelineDefinitionReference(_insecureResourceService, resourceId, name);
	}
}
