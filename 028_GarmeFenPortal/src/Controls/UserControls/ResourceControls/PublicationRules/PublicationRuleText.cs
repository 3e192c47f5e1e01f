/*
 * Gives static, typed access to the localized strings of the publication rule editor. Each
 * property asks one shared ResourceManager for the entry whose key equals the property name, in
 * the culture held by Culture. The manager is built the first time any property is read and is
 * reused after that, so nothing has to be set up beforehand. Culture may be changed at any time
 * and affects every later read, because no string is cached here.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules
{
    /// <summary>
    /// Texts read as PublicationRuleText.X, from the embedded PublicationRuleText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules.PublicationRuleText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class PublicationRuleText
    {
        /// <summary>
        /// Backing field for ResourceManager. It stays null until the first text is read and then
        /// holds the single manager that all properties share.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The constructor is internal and empty. Every member is static, so an instance carries no
        /// state, and code outside the assembly cannot create one.
        /// </summary>
        internal PublicationRuleText()
        {
        }

        /// <summary>
        /// The manager is created lazily with ??= and is bound to this class's assembly. The base
        /// name must equal the embedded resource's manifest name without the .resources suffix;
        /// otherwise every lookup throws MissingManifestResourceException. The assignment takes no
        /// lock, so two threads reading at the same moment may each build a manager. Whichever one
        /// is stored is used afterwards, and both answer the same lookups.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules.PublicationRuleText", typeof(PublicationRuleText).Assembly);

        /// <summary>
        /// Culture is null by default, and then GetString uses the current thread's
        /// CurrentUICulture. A culture that lacks a key falls back through its parent cultures to
        /// the neutral resources. Because the property is static, setting it changes the language
        /// for every caller, not only the current one.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property below fetches its entry anew on every access. The key string must match
        /// the resource entry exactly, because a missing key makes GetString return null rather
        /// than throw, and that null reaches the caller.
        /// </summary>
        public static string Error_CannotQuerySlicesConnection => ResourceManager.GetString("Error_CannotQuerySlicesConnection", Culture);
        public static string Error_CannotQuerySlicesConnectionDetails => ResourceManager.GetString("Error_CannotQuerySlicesConnectionDetails", Culture);
        public static string FromOption_ServiceAccount => ResourceManager.GetString("FromOption_ServiceAccount", Culture);
        public static string Group_Events => ResourceManager.GetString("Group_Events", Culture);
        public static string Group_TestPublication => ResourceManager.GetString("Group_TestPublication", Culture);
        public static string Label_AttachmentFormat => ResourceManager.GetString("Label_AttachmentFormat", Culture);
        public static string Label_Attachments => ResourceManager.GetString("Label_Attachments", Culture);
        public static string Label_Custom => ResourceManager.GetString("Label_Custom", Culture);
        public static string Label_Disable => ResourceManager.GetString("Label_Disable", Culture);
        public static string Label_DistributionType => ResourceManager.GetString("Label_DistributionType", Culture);
        public static string Label_DragResourcesHere => ResourceManager.GetString("Label_DragResourcesHere", Culture);
        public static string Label_Email => ResourceManager.GetString("Label_Email", Culture);
        public static string Label_FilterConditions => ResourceManager.GetString("Label_FilterConditions", Culture);
        public static string Label_From => ResourceManager.GetString("Label_From", Culture);
        public static string Label_History => ResourceManager.GetString("Label_History", Culture);
        public static string Label_MaxTestPublications => ResourceManager.GetString("Label_MaxTestPublications", Culture);
        public static string Label_NoEmailAddress => ResourceManager.GetString("Label_NoEmailAddress", Culture);
        public static string Label_NotifyDistributionResults => ResourceManager.GetString("Label_NotifyDistributionResults", Culture);
        public static string Label_PersonalFolder => ResourceManager.GetString("Label_PersonalFolder", Culture);
        public static string Label_PublishToPortal => ResourceManager.GetString("Label_PublishToPortal", Culture);
        public static string Label_PublishToSlack => ResourceManager.GetString("Label_PublishToSlack", Culture);
        public static string Label_RecipientSlices => ResourceManager.GetString("Label_RecipientSlices", Culture);
        public static string Label_Recipients => ResourceManager.GetString("Label_Recipients", Culture);
        public static string Label_SendTestPublication => ResourceManager.GetString("Label_SendTestPublication", Culture);
        public static string Label_Slack => ResourceManager.GetString("Label_Slack", Culture);
        public static string Label_SlicingConnection => ResourceManager.GetString("Label_SlicingConnection", Culture);
        public static string Label_Subject => ResourceManager.GetString("Label_Subject", Culture);
        public static string MessageTitle_CannotAdd => ResourceManager.GetString("MessageTitle_CannotAdd", Culture);
        public static string Message_EventsOnly => ResourceManager.GetString("Message_EventsOnly", Culture);
        public static string Message_IncompatibleFileFormat => ResourceManager.GetString("Message_IncompatibleFileFormat", Culture);
        public static string Message_InvalidDataSource => ResourceManager.GetString("Message_InvalidDataSource", Culture);
        public static string Message_NoRecipients => ResourceManager.GetString("Message_NoRecipients", Culture);
        public static string Message_NoValidEmail => ResourceManager.GetString("Message_NoValidEmail", Culture);
        public static string Message_NoValidRecipientEmails => ResourceManager.GetString("Message_NoValidRecipientEmails", Culture);
        public static string Message_NonDirectoryRecipientsUsed => ResourceManager.GetString("Message_NonDirectoryRecipientsUsed", Culture);
        public static string Message_PreviousRunAsFailed => ResourceManager.GetString("Message_PreviousRunAsFailed", Culture);
        public static string Message_PrintableOnly => ResourceManager.GetString("Message_PrintableOnly", Culture);
        public static string Message_RecipientSlicesFailed => ResourceManager.GetString("Message_RecipientSlicesFailed", Culture);
        public static string Message_RunAsUserChanged => ResourceManager.GetString("Message_RunAsUserChanged", Culture);
        public static string Message_SentSuccessfully => ResourceManager.GetString("Message_SentSuccessfully", Culture);
        public static string Message_SlicerPlaceholderDisabled => ResourceManager.GetString("Message_SlicerPlaceholderDisabled", Culture);
        public static string Message_TestPublicationSent => ResourceManager.GetString("Message_TestPublicationSent", Culture);
        public static string Message_Warning => ResourceManager.GetString("Message_Warning", Culture);
        /// <summary>
        /// Title_ keys such as Title_NoRecipients and Title_NoValidEmail share their suffix with
        /// Message_ keys, but each is looked up on its own. A translation that carries one and not
        /// the other therefore yields null for the missing half.
        /// </summary>
        public static string Title_InvalidDataSource => ResourceManager.GetString("Title_InvalidDataSource", Culture);
        public static string Title_NoRecipients => ResourceManager.GetString("Title_NoRecipients", Culture);
        public static string Title_NoValidEmail => ResourceManager.GetString("Title_NoValidEmail", Culture);
        public static string Title_NoValidRecipientEmails => ResourceManager.GetString("Title_NoValidRecipientEmails", Culture);
        public static string Title_SelectCustomFolder => ResourceManager.GetString("Title_SelectCustomFolder", Culture);
        public static string Title_SentSuccessfully => ResourceManager.GetString("Title_SentSuccessfully", Culture);
        public static string Tooltip_AttachmentFormat => ResourceManager.GetString("Tooltip_AttachmentFormat", Culture);
        public static string Tooltip_Custom => ResourceManager.GetString("Tooltip_Custom", Culture);
        public static string Tooltip_Disable => ResourceManager.GetString("Tooltip_Disable", Culture);
        public static string Tooltip_DistributionType => ResourceManager.GetString("Tooltip_DistributionType", Culture);
        public static string Tooltip_Email => ResourceManager.GetString("Tooltip_Email", Culture);
        public static string Tooltip_FilterConditions => ResourceManager.GetString("Tooltip_FilterConditions", Culture);
        public static string Tooltip_History => ResourceManager.GetString("Tooltip_History", Culture);
        /// <summary>
        /// Tooltip_HistoryDisabled is a separate entry from Tooltip_History. This class holds no
        /// state, so choosing between the two is left to the caller.
        /// </summary>
        public static string Tooltip_HistoryDisabled => ResourceManager.GetString("Tooltip_HistoryDisabled", Culture);
        public static string Tooltip_MaxTestPublications => ResourceManager.GetString("Tooltip_MaxTestPublications", Culture);
        public static string Tooltip_NoAccessToSlicerConnection => ResourceManager.GetString("Tooltip_NoAccessToSlicerConnection", Culture);
        public static string Tooltip_NotifyDistributionResults => ResourceManager.GetString("Tooltip_NotifyDistributionResults", Culture);
        public static string Tooltip_PersonalFolder => ResourceManager.GetString("Tooltip_PersonalFolder", Culture);
        public static string Tooltip_PublishToPortal => ResourceManager.GetString("Tooltip_PublishToPortal", Culture);
        public static string Tooltip_PublishToSlack => ResourceManager.GetString("Tooltip_PublishToSlack", Culture);
        /// <summary>
        /// Adding a text means adding the entry to the resource file and a property here with the
        /// identical key. Renaming only one side compiles fine and yields null at run time.
        /// </summary>
        public static string Tooltip_SendTestPublication => ResourceManager.GetString("Tooltip_SendTestPublication", Culture);
    }
}
