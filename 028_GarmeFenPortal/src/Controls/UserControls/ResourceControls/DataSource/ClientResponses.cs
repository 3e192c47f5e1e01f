/*
 * Turns deployable calculations and deploy outcomes into serializable objects for the client.
 * BuildTreeNode reads a calculation as a Resource. It picks a type label from the calculation's
 * concrete query-part class and an action label from its errors and default deploy action. It then
 * copies the resource's id, text, icon and folder path into a node. DeployResponse maps an outcome
 * to an error flag, status HTML and tooltip, and callers reach its private factories through
 * Succeeded, Failed or FromResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.Deployment;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource
{
	[Serializable]
	public class ClientDeployableCalculationTreeNode
	{
		public string Id { get; set; }
		public string ParentId { get; set; }
		public string Name { get; set; }
		public string ResourceType { get; set; }
		public string Description { get; set; }
		public string ResourceId { get; set; }
		public ContentPath IconPath { get; set; }
		public string ResourcePath { get; set; }
		public DeployAction DefaultAction { get; set; }
		public string DefaultActionLabel { get; set; }
		public IEnumerable<string> Errors { get; set; }

		/// <summary>
		/// The private constructor means nodes are only created through BuildTreeNode.
		/// </summary>
		private ClientDeployableCalculationTreeNode() { }

		public static ClientDeployableCalculationTreeNode BuildTreeNode(IDeployableToCube calculation, string id, string parentId, IReadOnlyList<string> errors)
		{
			// The explicit cast throws InvalidCastException if the calculation is not a Resource;
			// the id, name, description, icon and path all come from this view of it.
			var checkedResource = (Resource)calculation;
			// The type label stays empty when the calculation is neither a calculated member nor a
			// named set.
			var resourceType = string.Empty;
			if (checkedResource is Pelvazo.Query.QueryParts.PelvazoCalculatedMember)
			{
				resourceType = ResourceControlText.Label_CalculatedMember;
			}
			else if (checkedResource is Pelvazo.Query.QueryParts.PelvazoNamedSet)
			{
				resourceType = ResourceControlText.Label_NamedSet;
			}
			// Errors take precedence: a node with any error gets the in-error label even when its
			// default action is Deploy, and any other DeployAction value leaves the label empty.
			var defaultActionLabel = string.Empty;
			if (errors.Any())
			{
				defaultActionLabel = DeployToCubeText.Label_InError;
			}
			else if (calculation.DefaultDeployAction == DeployAction.Deploy)
			{
				defaultActionLabel = DeployToCubeText.Label_DeployVisible;
			}
			else if (calculation.DefaultDeployAction == DeployAction.DoNotDeploy)
			{
				defaultActionLabel = DeployToCubeText.Label_DoNotDeploy;
			}

			return new ClientDeployableCalculationTreeNode()
			{
				Id = id,
				ParentId = parentId,
				ResourceId = checkedResource.Id.ToString(),
				Name = checkedResource.Name.Value,
				ResourceType = resourceType,
				Description = checkedResource.Description.Value,
				IconPath = ResourceViewIndex.Static[checkedResource.ResourceTypeName].IconPath(checkedResource.Properties),
				ResourcePath = checkedResource.FolderPath,
				Errors = errors,
				DefaultAction = calculation.DefaultDeployAction,
				DefaultActionLabel = defaultActionLabel
			};
		}
	}

	[Serializable]
	public class DeployResponse
	{
		/// <summary>
		/// Instances are only created by the static factories below.
		/// </summary>
		private DeployResponse() { }

		public bool IsError { get; private set; }
		public string StatusTooltip { get; private set; }
		public string StatusHtml { get; private set; }

		/// <summary>
		/// Because this is an expression-bodied property, each read builds a new instance; IsError
		/// stays false and StatusTooltip stays null.
		/// </summary>
		private static DeployResponse Success => new DeployResponse
		{
			StatusHtml = DeployToCubeText.Label_DeploySuccessful
		}; 
		private static DeployResponse Failure(string errorHtml, string technicalError) => new DeployResponse
		{
			IsError = true,
			StatusHtml = errorHtml,
			StatusTooltip = technicalError
		};
		

		public static DeployResponse Succeeded()
		{
			return Success;
		}

		/// <summary>
		/// The same message is used for both the visible HTML and the tooltip.
		/// </summary>
		public static DeployResponse Failed(string errorMessage)
		{
			return Failure(errorMessage, errorMessage);
		}

		/// <summary>
		/// Only two statuses produce a failure, and every other status maps to success; for
		/// example, ScriptWriteFailure gives IsError true, the write-script error text as HTML, and
		/// the exception message as the tooltip.
		/// </summary>
		public static DeployResponse FromResult(DeployResult result)
		{
			return result.Status switch
			{
				DeployToCubeStatus.ScriptWriteFailure => Failure(DeployToCubeText.Message_WriteScriptError, result.ExceptionMessage),
				DeployToCubeStatus.SomeResourcesSkippedDueToError => Failure(DeployToCubeText.Message_ScriptGenerationError ?? string.Empty, result.ExceptionMessage),
				_ => Success
			};
		}
	}
}
