/*
 * Describes an entry in a settings menu. It is either a text item, which counts as a heading when
 * it has no children, or an item in a settings group that carries pane info, an optional action
 * and a pane name. Items sort by section, with headings first in each section and the rest in
 * ordinal order of pane title or text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Settings
{
  [UsedInTypeScript]
  public class SettingsItem : IComparable<SettingsItem>
  {
    public SettingsGroup Group { get; }

    [CanBeNull]
    public string Id { get;  }

    [CanBeNull]
    public Action<ISettingsPageChanger, SettingsOpenPaneInfo> Action { get; }

    public bool HandledByClient { get; }

    [CanBeNull]
    public SettingsOpenPaneInfo PaneInfo { get; }

    [CanBeNull]
    public string PaneName { get; }

    public int Section { get; }

    [CanBeNull]
    public string Text { get; }

    [CanBeNull]
    public IEnumerable<SettingsItem> Children { get; }

    /// <summary>
    /// A text item with children is not a heading, and items from the pane constructor have no
    /// text, so they never are.
    /// </summary>
    public bool IsHeading => Text != null && Children == null;
    
    /// <summary>
    /// Text items belong to the user group and have no id and no pane info.
    /// </summary>
    public SettingsItem(string text, int section, IEnumerable<SettingsItem> children = null) : this(SettingsGroup.User, section, null, null)
    {
      Text = text;
      // Children sort with CompareTo below, and because OrderBy is deferred the sort runs each
      // time Children is enumerated.
      Children = children?.OrderBy(c => c);
    }

    public SettingsItem(SettingsGroup group, int section, string id, SettingsOpenPaneInfo openPaneInfo, [CanBeNull] Action<ISettingsPageChanger, SettingsOpenPaneInfo> action = null, bool handledByClient = false, string paneName = null)
    {
      Group = @group;
      Id = id;
      Action = action;
      HandledByClient = handledByClient;
      PaneInfo = openPaneInfo;
      PaneName = paneName;
      Section = section;
    }

    public int CompareTo(SettingsItem other)
    {
      if (Section != other.Section)
      {
        return Section.CompareTo(other.Section);
      }
      
      // Within one section, two headings compare equal and a heading comes before any non-heading.
      if (IsHeading)
      {
        if (other.IsHeading)
        {
          return 0;
        }

        return -1;
      }
      
      if (other.IsHeading)
      {
        return 1;
      }

      // Text is used when there is no pane title. Titles "Alpha" and "beta" sort Alpha first
      // because ordinal 'A' is less than 'b'.
      return string.Compare(PaneInfo?.Title ?? Text, other.PaneInfo?.Title ?? other.Text, StringComparison.Ordinal);
    }

  }
}
