/*
 * Resource details that also report whether the item is a drop placeholder.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public interface IResourcePlaceholder : IResourceDetails
{
	bool IsDropPlaceholder { get; }
}
