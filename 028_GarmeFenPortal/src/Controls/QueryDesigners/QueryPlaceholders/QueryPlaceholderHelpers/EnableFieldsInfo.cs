namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers
{
    /// <summary>
    /// The value of the query designer's <see cref="ClientAction.EnableFieldsAction"/> for a publication rule:
    /// which of the rule's fields the client enables after its filter or recipient slicer changed.
    /// </summary>
    public class EnableFieldsInfo
    {
        public bool RecipientList { get; set; }
    }
}
