namespace GarmeFen.Portal.OptionItemTypes.Tabs
{
    // Marker names of the ribbon tabs (RibbonItem.Name = typeof(tab)); TabItems.cs makes the
    // common tabs' items.

    internal partial class Assembly
    {
    }

    internal partial class Chart
    {
    }

    internal partial class Colors
    {
    }

    internal partial class Data
    {
    }

    internal partial class Debug
    {
    }

    internal partial class Design
    {
    }

    internal partial class Folder
    {
    }

    internal partial class Gauge
    {
    }

    internal partial class Home
    {
    }

    internal partial class Insert
    {
    }

    // The expression template designer's tab; its items are in OptionItemTypes.TemplateFunctions.
    internal partial class TemplateFunctions
    {
    }

    internal partial class New
    {
        // The New tab's folder item (FolderViewOptionProvider); the Folder tab's own item is Folder.NewFolder.
        internal class Folder
        {
        }
    }

    internal partial class Scorecard
    {
    }

    internal partial class SectionOptions
    {
    }

    internal partial class Solutions
    {
    }

    internal partial class TableFormatting
    {
    }

    internal partial class TableOfContents
    {
    }

    internal partial class Toolbar
    {
    }

    internal partial class View
    {
    }
}
