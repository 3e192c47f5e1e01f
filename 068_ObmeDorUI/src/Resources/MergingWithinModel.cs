/*
 * Defines the solution folder errors as immutable classes, and a Match extension that sends an
 * ISolutionFolderError to one handler per error type. Each class only stores the objects passed to
 * its constructor, so a handler has everything it needs to describe that one problem. Callers
 * build an error and later reduce it to a single result by calling Match with a function for every
 * case. An error type without a case in Match makes it throw ArgumentOutOfRangeException, so a new
 * error class also needs a new case and parameter there.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources
{
	/// <summary>
	/// Error to be corrected before execution. We cannot include model A if it is already included via model B.
	/// </summary>
	public sealed class MergingWithinModel : ISolutionFolderError
	{
		/// <summary>
		/// Keeps the merge, the merge resource and the model that appears more than once, so a
		/// handler can name both the merge involved and the repeated model.
		/// </summary>
		public MergingWithinModel(
			IResolvedSolutionFolderMerge merge, 
			IModellerResource<IMergeState> mergeResource, 
			IModelResourceBase modelUsedMoreThanOnce)
		{
			Merge = merge;
			MergeResource = mergeResource;
			ModelUsedMoreThanOnce = modelUsedMoreThanOnce;
		}

		public IResolvedSolutionFolderMerge Merge { get; }

		public IModellerResource<IMergeState> MergeResource { get; }

		public IModelResourceBase ModelUsedMoreThanOnce { get; }
	}

	/// <summary>
	/// Error to be corrected before execution
	/// </summary>
	public sealed class MissingPublishedModelResource : ISolutionFolderError
	{
		/// <summary>
		/// Pairs the unresolved model reference with both the model resource and the merge resource
		/// it was checked against.
		/// </summary>
		public MissingPublishedModelResource(
			ModelResource modelResource,
			IModellerResource<IMergeState> mergeResource,
			IModelReferenceState modelReference)
		{
			ModelResource = modelResource;
			MergeResource = mergeResource;
			ModelReference = modelReference;
		}

		public ModelResource ModelResource { get; }

		public IModellerResource<IMergeState> MergeResource { get; }

		public IModelReferenceState ModelReference { get; }
	}

	/// <summary>
	/// Unlike MissingPublishedModelResource, this holds no ModelResource, only the merge resource
	/// and the model reference that did not resolve.
	/// </summary>
	public sealed class MissingModelResource : ISolutionFolderError
	{
		public MissingModelResource(
			IModellerResource<IMergeState> mergeResource,
			IModelReferenceState modelReference)
		{
			MergeResource = mergeResource;
			ModelReference = modelReference;
		}

		public IModellerResource<IMergeState> MergeResource { get; }

		public IModelReferenceState ModelReference { get; }
	}

	/// <summary>
	/// Error to be corrected before execution
	/// </summary>
	public sealed class MissingPipelineResource : ISolutionFolderError
	{
		/// <summary>
		/// The pipeline counterpart of MissingModelResource: it keeps the merge resource and the
		/// pipeline reference that did not resolve.
		/// </summary>
		public MissingPipelineResource(
			IModellerResource<IMergeState> mergeResource,
			IPipelineReferenceState pipelineReference)
		{
			MergeResource = mergeResource;
			PipelineReference = pipelineReference;
		}

		public IModellerResource<IMergeState> MergeResource { get; }

		public IPipelineReferenceState PipelineReference { get; }
	}

	/// <summary>
	/// Error to be corrected before execution
	/// </summary>
	public sealed class PipelineNotOnModel : ISolutionFolderError
	{
		/// <summary>
		/// Carries the resolved merge, its merge resource, the primary model and the primary
		/// pipeline id, so the report can show which pipeline id was sought on which model.
		/// </summary>
		public PipelineNotOnModel(
			IResolvedSolutionFolderMerge solutionFolderResource,
			IModellerResource<IMergeState> mergeResource,
			IReadOnlyModel primaryModel,
			DomainObjectId primaryPipelineId)
		{
			SolutionFolderResource = solutionFolderResource;
			MergeResource = mergeResource;
			PrimaryModel = primaryModel;
			PrimaryPipelineId = primaryPipelineId;
		}

		public IResolvedSolutionFolderMerge SolutionFolderResource { get; }

		public IModellerResource<IMergeState> MergeResource { get; }

		public IReadOnlyModel PrimaryModel { get; }

		public DomainObjectId PrimaryPipelineId { get; }
	}

	/// <summary>
	/// Holds only the two columns and no merge resource, so a handler gets no merge context from
	/// this object.
	/// </summary>
	public sealed class MatchColumnDataTypesIncompatible : ISolutionFolderError
	{
		public MatchColumnDataTypesIncompatible(IColumn primaryColumn, IColumn additionalColumn)
		{
			PrimaryColumn = primaryColumn;
			AdditionalColumn = additionalColumn;
		}

		public IColumn PrimaryColumn { get; }
		public IColumn AdditionalColumn { get; }
	}

	/// <summary>
	/// The dictionary groups merges under a Guid key. It is stored as given rather than copied, so
	/// later changes by the caller show through.
	/// </summary>
	public sealed class NotAllMergesTargetPrimaryModel : ISolutionFolderError
	{
		public NotAllMergesTargetPrimaryModel(
			IDictionary<Guid, ICollection<IResolvedSolutionFolderMerge>> groupedById)
		{
			GroupedById = groupedById;
		}

		public IDictionary<Guid, ICollection<IResolvedSolutionFolderMerge>> GroupedById { get; }
	}

	/// <summary>
	/// Differs from PipelineColumnNotFound by keeping only the ColumnId, without a DisplayName.
	/// </summary>
	public sealed class PipelineAdditionalColumnNotFound : ISolutionFolderError
	{
		public PipelineAdditionalColumnNotFound(
			IModellerResource<IMergeState> mergeResource,
			IPipeline pipeline,
			ColumnId id)
		{
			MergeResource = mergeResource;
			Pipeline = pipeline;
			Id = id;
		}

		public IModellerResource<IMergeState> MergeResource { get; }

		public IPipeline Pipeline { get; }

		public ColumnId Id { get; }
	}

	public sealed class PipelineColumnNotFound : ISolutionFolderError
	{
		public PipelineColumnNotFound(
			IModellerResource<IMergeState> mergeResource,
			IPipeline pipeline,
			ColumnId id,
			DisplayName name)
		{
			MergeResource = mergeResource;
			Pipeline = pipeline;
			Id = id;
			Name = name;
		}

		public IModellerResource<IMergeState> MergeResource { get; }

		public IPipeline Pipeline { get; }

		public ColumnId Id { get; }

		public DisplayName Name { get; }
	}

	public static class SolutionFolderErrorExtensions
	{
		/// <summary>
		/// Works as an exhaustive switch over the error kinds. Each case matches one sealed
		/// concrete type and calls its function with the cast value. The types are distinct and
		/// sealed, so at most one case can match, and the order of cases does not change the
		/// result. A null error matches no type pattern and reaches the default branch, which
		/// throws.
		/// </summary>
		public static T Match<T>(
			this ISolutionFolderError solutionFolderError,
			Func<MergingWithinModel, T> mergingWithinModel,
			Func<MissingModelResource, T> missingModelResource,
			Func<MissingPipelineResource, T> missingPipelineResource,
			Func<PipelineNotOnModel, T> primaryPipelineNotOnModel,
			Func<NotAllMergesTargetPrimaryModel, T> notAllMergesTargetPrimaryModel,
			Func<PipelineAdditionalColumnNotFound, T> pipelineAdditionalColumnNotFound,
			Func<PipelineColumnNotFound, T> pipelinesMissingColumns,
			Func<MissingPublishedModelResource, T> missingPublishedModelResource,
			Func<MatchColumnDataTypesIncompatible, T> matchColumnDataTypesIncompatible)
		{
			switch (solutionFolderError)
			{
				case MergingWithinModel r: return mergingWithinModel(r);
				case MissingModelResource r: return missingModelResource(r);
				case MissingPipelineResource r: return missingPipelineResource(r);
				case PipelineNotOnModel r: return primaryPipelineNotOnModel(r);
				case NotAllMergesTargetPrimaryModel r: return notAllMergesTargetPrimaryModel(r);
				case PipelineAdditionalColumnNotFound r: return pipelineAdditionalColumnNotFound(r);
				case PipelineColumnNotFound r: return pipelinesMissingColumns(r);
				case MissingPublishedModelResource r: return missingPublishedModelResource(r);
				case MatchColumnDataTypesIncompatible r: return matchColumnDataTypesIncompatible(r);
				default: throw new ArgumentOutOfRangeException(nameof(solutionFolderError));
			}
		}
	}
}
