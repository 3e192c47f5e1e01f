/*
 * Describes a pane to open: its template, title, icon, parameters as a JSON string and pane type.
 * IconName and ClientControlType may be null.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    [UsedInTypeScript]
    public class OpenPaneInfo
    {
        public string TemplatePath { get; set; }
        public string Title { get; set; }
        public string IconPath { get; set; }
        public string ParametersJson { get; set; }

        [CanBeNull]
        public IconName IconName { get; set; }
        [CanBeNull]
        public string ClientControlType { get; set; }
        public PaneType PaneType { get; set; }
    }
}
