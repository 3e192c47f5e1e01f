/*
 * Wraps a hierarchy analytics object so that its default-culture name and description, its enabled
 * flag and its force-natural flag are read and written straight through to it; the setters change
 * the wrapped object itself. Levels are mapped lazily to new level view models each time they are
 * enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class HierarchyViewModel
{
    private IHierarchyAnalytics _hierarchy;

    public HierarchyViewModel(IHierarchyAnalytics hierarchy)
    {
        _hierarchy = hierarchy;
    }

    public string Name
    {
        get => _hierarchy.Name.DefaultCultureValue;
        set => _hierarchy.Name.SetDefaultCultureValue(value);
    }

    public string Description
    {
        get => _hierarchy.Description.DefaultCultureValue;
        set => _hierarchy.Description.SetDefaultCultureValue(value);
    }

    public HierarchyId Id => _hierarchy.Id;

    public bool Enabled
    {
        get => _hierarchy.Enabled;
        set => _hierarchy.Enabled = value;
    }

    public bool ForceNatural
    {
        get => _hierarchy.ForceNatural;
        set => _hierarchy.ForceNatural = value;
    }

    public IEnumerable<LevelAttributeViewModel> Levels => _hierarchy.Levels.Select(l => new LevelAttributeViewModel(l));
}
