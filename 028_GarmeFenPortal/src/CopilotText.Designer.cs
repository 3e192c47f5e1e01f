namespace GarmeFen.Portal
{
    /// <summary>
    /// Texts of the AI assistant (ribbon items, tool captions, errors), read from the embedded CopilotText resources
    /// (manifest name GarmeFen.Portal.CopilotText.resources).
    /// </summary>
    public class CopilotText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal CopilotText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.CopilotText", typeof(CopilotText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Error_NoDataAccess => ResourceManager.GetString("Error_NoDataAccess", Culture);
        public static string Error_NotCopilotEnabled => ResourceManager.GetString("Error_NotCopilotEnabled", Culture);
        public static string Label_ChangeAIDescription => ResourceManager.GetString("Label_ChangeAIDescription", Culture);
        public static string Label_TalkDataToMe => ResourceManager.GetString("Label_TalkDataToMe", Culture);
        public static string Tool_CreateNotification => ResourceManager.GetString("Tool_CreateNotification", Culture);
        public static string Tool_DeleteNotification => ResourceManager.GetString("Tool_DeleteNotification", Culture);
        public static string Tool_EnableNotification => ResourceManager.GetString("Tool_EnableNotification", Culture);
        public static string Tool_GetCalculatedMemberDesign => ResourceManager.GetString("Tool_GetCalculatedMemberDesign", Culture);
        public static string Tool_GetDimensionTree => ResourceManager.GetString("Tool_GetDimensionTree", Culture);
        public static string Tool_GetDimensionTreeNode => ResourceManager.GetString("Tool_GetDimensionTreeNode", Culture);
        public static string Tool_GetMembersInLevel => ResourceManager.GetString("Tool_GetMembersInLevel", Culture);
        public static string Tool_GetNamedSetDesign => ResourceManager.GetString("Tool_GetNamedSetDesign", Culture);
        public static string Tool_GetRelatedDimensions => ResourceManager.GetString("Tool_GetRelatedDimensions", Culture);
        public static string Tool_ListAvailableServers => ResourceManager.GetString("Tool_ListAvailableServers", Culture);
        public static string Tool_ListDatabases => ResourceManager.GetString("Tool_ListDatabases", Culture);
        public static string Tool_ListNotificationsForConversation => ResourceManager.GetString("Tool_ListNotificationsForConversation", Culture);
        public static string Tool_ListUserNotifications => ResourceManager.GetString("Tool_ListUserNotifications", Culture);
        public static string Tool_TestNotification => ResourceManager.GetString("Tool_TestNotification", Culture);
        public static string Tooltip_ChangeAIDescription => ResourceManager.GetString("Tooltip_ChangeAIDescription", Culture);
        public static string Tooltip_TalkDataToMe => ResourceManager.GetString("Tooltip_TalkDataToMe", Culture);
    }
}
