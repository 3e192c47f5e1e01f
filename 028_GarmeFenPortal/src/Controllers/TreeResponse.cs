/*
 * Immutable response holding one array of resource tree items.
 */
using System.Web.Http;
using Pelvazo.DependencyInjection;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

/// <summary>
/// Record equality compares Items by array reference, not contents.
/// </summary>
[UsedInTypeScript]
public record TreeResponse (ResourceTreeItem[] Items);
