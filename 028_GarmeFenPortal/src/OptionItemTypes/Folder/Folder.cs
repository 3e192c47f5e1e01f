/*
 * Declares memberless internal classes, each with no fields or methods, so each serves only as a
 * type of its own.
 */
namespace GarmeFen.Portal.OptionItemTypes.Folder;

internal class NewFolder;

internal class Upload;

/// <summary>
/// This is a different type from Layout.Delete, so code that imports both namespaces must qualify
/// the name.
/// </summary>
internal class Delete;

internal class Rename;

internal class Summary;

internal class Compare;

internal class Export;

internal class Import;

internal class ImportNew;

internal class ImportExisting;

internal class Refresh;

internal class Cut;

internal class Copy;

internal class Paste;

internal class Properties;

internal class Security;

internal class ReviewCalculations;

internal class Validate;

internal class ChangeConnection;

internal class MissingMembers;

internal class MapResources;

internal class ResourceTranslation;

internal class StartSolutionTest;
