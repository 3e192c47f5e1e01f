/*
 * Backs a cell set's shapes placeholder. It passes tab and bin drops to the tab handler, and it
 * lists, adds, removes and edits the shape file mappings in the injected cell set's Shapes
 * collection. AddShape reports a rejected resource through the Error text of its response rather
 * than by throwing, while UpdateShape throws when no mapping exists. Every mapping is converted to
 * a view model by one shared helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Shapes;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
[ResourceController]
public class ShapesPlaceholderController : Controller
{
    private readonly ShapesPlaceholderTabHandler _tabHandler;
    private readonly CellSetResource _cellSet;
    private readonly IUserResourceService _resourceService;

    public ShapesPlaceholderController(ShapesPlaceholderTabHandler tabHandler, CellSetResource cellSet, IUserResourceService resources)
    {
        _tabHandler = tabHandler;
        _cellSet = cellSet;
        _resourceService = resources;
    }

    public JsonResult TabDrop(TabDropInfo tabDropInfo)
    {
        var actions = _tabHandler.TabDrop(tabDropInfo, _cellSet);
        return Json(actions);
    }

    public JsonResult BinDrop(TabDropInfo tabDropInfo, string statePocketKey)
    {
        var actions = _tabHandler.BinDrop(tabDropInfo, _cellSet);
        return Json(actions);
    }

    public JsonNetResult<IEnumerable<ShapeMappingViewModel>> GetShapes() => JsonNetResult.Create(_cellSet.Shapes.Select(ShapeModel));

    public JsonNetResult<AddShapeResponse> AddShape(Guid resourceId)
    {
        var resourceType = _resourceService.GetResourceProperties(resourceId).ResourceType;
        // The type check runs first, so a resource that is not a shape file is rejected even if it
        // is already mapped.
        if (resourceType != "ShapeFile")
        {
            return JsonNetResult.Create(new AddShapeResponse
            {
                Error = CellSetText.Error_PlaceholderIsForShapesOnly
            });
        }

        if (_cellSet.Shapes.Contains(resourceId))
        {
            return JsonNetResult.Create(new AddShapeResponse
            {
                Error = CellSetText.Error_ResourceIsAlreadyOnPlaceholder
            });
        }

        // Only the resource reference is set, so the other mapping fields start at their defaults.
        var newShape = new ShapeFileMapping { Resource = new ResourceReference<ShapeFile>(resourceId) };
        _cellSet.Shapes.Add(newShape);
        return JsonNetResult.Create(new AddShapeResponse
        {
            Shape = ShapeModel(newShape)
        });
    }

    public void RemoveShapes(IEnumerable<Guid> resourceIds)
    {
        // Each id is removed in turn.
        resourceIds.ForEach(id => _cellSet.Shapes.Remove(id));
    }

    public void UpdateShape(ShapeMappingViewModel updated)
    {
        var mappedShape = _cellSet.Shapes.Get(updated.ResourceId);
        if (null == mappedShape)
        {
            throw new InvalidOperationException($"Couldn't find mapping for shape '{updated.ResourceId}' to update");
        }

        // Only these two fields are copied; the Caption and KeyProperty sent by the client are
        // ignored.
        mappedShape.IsAutoMapped = updated.IsAutoMapped;
        mappedShape.LocationProperty = updated.LocationProperty;
    }

    private static ShapeMappingViewModel ShapeModel(ShapeFileMapping shape) => new ShapeMappingViewModel
    {
        ResourceId = shape.ResourceId,
        Caption = shape.Resource.Name.Value,
        IsAutoMapped = shape.IsAutoMapped,
        KeyProperty = shape.KeyProperty,
        LocationProperty =shape.LocationProperty
    };
}

/// <summary>
/// In the shown code each response sets exactly one of Error or Shape.
/// </summary>
[UsedInTypeScript]
public class AddShapeResponse
{
    [CanBeNull]
    public string Error { get; set; }
    [CanBeNull]
    public ShapeMappingViewModel Shape { get; set; }
}

[UsedInTypeScript]
public class ShapeMappingViewModel
{
    public Guid ResourceId { get; set; }
    public string Caption { get; set; }
    public bool IsAutoMapped { get; set; }
    public string KeyProperty { get; set; }
    public string LocationProperty { get; set; }
}
