namespace GarmeFen.Portal.OptionItemTypes.Data.Attachments;

// Marker names of a publication's attachment and distribution items.

internal class Custom;

internal class DistributionType;

internal class Email;

internal class FileFormat;

internal class FileFormatItem;

internal class PersonalFolder;

internal class PublishToPortal;

internal class Slack;
