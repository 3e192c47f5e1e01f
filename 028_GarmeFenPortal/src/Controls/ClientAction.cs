/*
 * Lists, as string constants, the action names shared between server code and the query designer's
 * client script. Because each value comes from nameof, renaming a constant also changes the string
 * sent, so the client script must change with it.
 */
namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Names of the actions the query designer's client script understands; each value is its name.
    /// </summary>
    public static class ClientAction
    {
        /// <summary>
        /// As consts, these values are copied into every assembly that references them at compile
        /// time, so a changed value reaches those callers only after they are rebuilt.
        /// </summary>
        public const string AddTabAction = nameof(AddTabAction);
        /// <summary>
        /// The value equals the identifier exactly, case included, e.g.
        /// "AddTemplateInstanceEditorAction".
        /// </summary>
        public const string AddTemplateInstanceEditorAction = nameof(AddTemplateInstanceEditorAction);
        public const string DisplayErrorAction = nameof(DisplayErrorAction);
        public const string DisplayUnmappedQueryPartPromptAction = nameof(DisplayUnmappedQueryPartPromptAction);
        public const string EnableFieldsAction = nameof(EnableFieldsAction);
        public const string HighlightTabAction = nameof(HighlightTabAction);
        public const string MarkAsUnsavedChangesAction = nameof(MarkAsUnsavedChangesAction);
        public const string MeasureGroupFilterAction = nameof(MeasureGroupFilterAction);
        public const string MoveTabAction = nameof(MoveTabAction);
        public const string OpenContextMenuAction = nameof(OpenContextMenuAction);
        /// <summary>
        /// Its value is OptionItemsChanged, with no Action suffix, and it is a different string
        /// from UpdateOptionItemsAction; the client must match each exactly.
        /// </summary>
        public const string OptionItemsChanged = nameof(OptionItemsChanged);
        public const string PopulateCubeDropDownAction = nameof(PopulateCubeDropDownAction);
        public const string RemoveTabAction = nameof(RemoveTabAction);
        public const string RemoveTemplateInstanceEditorAction = nameof(RemoveTemplateInstanceEditorAction);
        public const string ReplaceTabAction = nameof(ReplaceTabAction);
        public const string ReplaceTemplateInstanceEditorAction = nameof(ReplaceTemplateInstanceEditorAction);
        public const string RepopulateParametersAction = nameof(RepopulateParametersAction);
        public const string RepopulatePlaceholderAction = nameof(RepopulatePlaceholderAction);
        public const string SetPlaceholderStateAction = nameof(SetPlaceholderStateAction);
        public const string ShowUserInputAction = nameof(ShowUserInputAction);
        public const string SourcePlaceholderUpdateViewAction = nameof(SourcePlaceholderUpdateViewAction);
        public const string UpdateOptionItemsAction = nameof(UpdateOptionItemsAction);
        public const string UpdateParametersAction = nameof(UpdateParametersAction);
        public const string UpdateSlicerPanelAction = nameof(UpdateSlicerPanelAction);
        public const string UpdateViewAction = nameof(UpdateViewAction);
    }
}
