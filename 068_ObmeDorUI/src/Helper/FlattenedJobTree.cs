/*
 * Holds job-tree data as two flat lists, jobs and messages, in place of a nested tree. Each job
 * record keeps its parent id and position, so the hierarchy and sibling order stay recoverable.
 * PositionedJobViewModel is the flat form of one tree node, and FromViewModel copies it from a
 * live node.
 */
using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Threading;
using System;
using System.Collections.Generic;
using System.Text.Json;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Helper
{
	public class FlattenedJobTree
	{
		public FlattenedJobTree(IReadOnlyList<IPositionedJobViewModel> jobs, IReadOnlyList<IPositionedJobMessageViewModel> messages)
		{
			Jobs = jobs;
			Messages = messages;
		}

		/// <summary>
		/// Setters are private, so both lists are fixed by the constructor.
		/// </summary>
		public IReadOnlyList<IPositionedJobViewModel> Jobs { get; private set; }
		public IReadOnlyList<IPositionedJobMessageViewModel> Messages { get; private set; }
	}

	public record PositionedJobViewModel(
		string Id,
		string ParentId,
		int Position,

		JobStateViewModel State,
		JobResultViewModel Result,
		Enum Code,
		string CodeType,

		IEnumerable<object> CaptionArguments,
		string ElapsedTime,
		double? ElapsedTimeMinutes,
		Guid? PipelineId  
	) : IPositionedJobViewModel
	{
		/// <summary>
		/// Captures the node's values at call time; the caller supplies the parent id and position.
		/// CodeType keeps the full name of the enum's runtime type alongside its value. PipelineId
		/// is filled only when the node is a pipeline job and is null otherwise.
		/// </summary>
		public static PositionedJobViewModel FromViewModel(IJobViewModelTreeNode jobViewModel, string parentId, int position)
		{
			return new PositionedJobViewModel(
				Id: jobViewModel.Id,
				ParentId: parentId,
				Position: position,

				State: jobViewModel.State,
				Result: jobViewModel.Result,
				Code: jobViewModel.Code,
				CodeType: jobViewModel.Code.GetType().FullName,


				CaptionArguments: jobViewModel.CaptionArguments.Arguments,
				ElapsedTime: jobViewModel.ElapsedTime,
				ElapsedTimeMinutes: jobViewModel.ElapsedTimeMinutes,
				PipelineId: (jobViewModel as IPipelineJobViewModel)?.PipelineId
			);
		}
	}
}
