/*
 * Builds the application's top-level ribbon tabs as empty RibbonItems, each named by its own
 * partial class type. SortOrder places them relative to one another: Home 0, New 5, Toolbar 10,
 * Data 20, View 30, Design 40, Table Formatting 45. Each tab except Toolbar has its own
 * accelerator letter.
 */
using GarmeFen.Portal.Controls.UserControls;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.OptionItemTypes.Tabs
{
    // The common tabs make their own (empty) tab item, which the option providers fill.

    internal partial class Home
    {
        /// <summary>
        /// Home's factory is called CreateOptionItem while every other tab's is CreateTab, so
        /// callers must use the name that matches the class.
        /// </summary>
        public static RibbonItem CreateOptionItem()
        {
            // Every tab here is built with EventHandlerLocation.None and is shown only on the
            // ribbon.
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(Home),
                Text = "Home",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 0,
                Accelerator = "h",
            };
        }
    }

    internal partial class Data
    {
        public static RibbonItem CreateTab()
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(Data),
                Text = "Data",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 20,
                Accelerator = "d",
            };
        }
    }

    internal partial class View
    {
        public static RibbonItem CreateTab()
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(View),
                Text = "View",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 30,
                Accelerator = "v",
            };
        }
    }

    internal partial class Design
    {
        /// <summary>
        /// Accelerator letters are distinct across these tabs; Design takes "g" because "d" already
        /// belongs to Data.
        /// </summary>
        public static RibbonItem CreateTab()
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(Design),
                Text = "Design",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 40,
                Accelerator = "g",
            };
        }
    }

    internal partial class TableFormatting
    {
        /// <summary>
        /// SortOrder 45 is the highest here, placing Table Formatting after Design.
        /// </summary>
        public static RibbonItem CreateTab()
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(TableFormatting),
                Text = "Table Formatting",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 45,
                Accelerator = "t",
            };
        }
    }

    internal partial class Toolbar
    {
        /// <summary>
        /// Toolbar is the only tab here with no Accelerator set.
        /// </summary>
        public static RibbonItem CreateTab()
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(Toolbar),
                Text = "Toolbar",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 10,
            };
        }
    }

    internal partial class New
    {
        /// <summary>
        /// SortOrder 5 places New between Home (0) and Toolbar (10).
        /// </summary>
        public static RibbonItem CreateTab()
        {
            return new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(New),
                Text = "New",
                DisplayTargets = OptionDisplayTargets.Ribbon,
                SortOrder = 5,
                Accelerator = "n",
            };
        }
    }
}
