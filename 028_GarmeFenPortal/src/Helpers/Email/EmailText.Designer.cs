namespace GarmeFen.Portal.Helpers.Email
{
    /// <summary>
    /// Texts of the portal's e-mails (subjects and failure notices of distributions), read from the embedded EmailText
    /// resources (manifest name GarmeFen.Portal.Helpers.Email.EmailText.resources).
    /// </summary>
    public class EmailText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal EmailText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Helpers.Email.EmailText", typeof(EmailText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Message_DistributionFailureDetails => ResourceManager.GetString("Message_DistributionFailureDetails", Culture);
        public static string Message_TechnicalDetailsAttached => ResourceManager.GetString("Message_TechnicalDetailsAttached", Culture);
        public static string Subject_DistributionFailedForRecipient => ResourceManager.GetString("Subject_DistributionFailedForRecipient", Culture);
        public static string Subject_ErrorPrefix => ResourceManager.GetString("Subject_ErrorPrefix", Culture);
        public static string Subject_NoSubject => ResourceManager.GetString("Subject_NoSubject", Culture);
    }
}
