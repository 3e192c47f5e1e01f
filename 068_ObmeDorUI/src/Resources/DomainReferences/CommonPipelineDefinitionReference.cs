/*
 * Holds a light pointer to a stored common pipeline definition, made of a resource id and a
 * display name, and builds the domain object only when Resolve is called. Equality and hashing use
 * the resource id alone, so two references with different names but the same id are equal.
 */
using System;
using System.Diagnostics;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources.DomainReferences
{
	[DebuggerDisplay("Reference to common pipeline definition: {Name}")]
	public class CommonPipelineDefinitionReference : ICommonPipelineDefinitionReference
	{
		public CommonPipelineDefinitionReference(IInsecureResourceService insecureResourceService,
			Guid resourceId, string name)
		{
			_insecureResourceService = insecureResourceService;
			Name = name;
			ResourceId = resourceId;
		}


		public ICommonPipelineDefinition Resolve()
		{
			// When the stored resource is not an ICommonPipelineDefinitionResource, the as-cast
			// gives null and Resolve returns null.
			var pipelineResource = _insecureResourceService.GetResourceForRead(ResourceId) as ICommonPipelineDefinitionResource;
			var pipelineState = pipelineResource?.Data;
			return pipelineResource != null
				? new CommonPipelineDefinition(pipelineResource.Name.Clone(), pipelineResource.Id, pipelineState)
				: null;
		}

		/// <summary>
		/// Asks the resource service again on every read; the answer is not cached.
		/// </summary>
		public bool IsValid => _insecureResourceService.ResourceExists(ResourceId);

		public string Name { get; }

		public Guid ResourceId { get; }

		public override bool Equals(object obj) =>
			obj is ICommonPipelineDefinitionReference d
				? ResourceId.Equals(d.ResourceId)
				: false;

		public override int GetHashCode() => ResourceId.GetHashCode();

		private readonly IInsecureResourceService _insecureResourceService;
	}
}
