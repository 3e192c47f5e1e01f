/*
 * Turns a name and caption into a database object name whose display part comes from the friendly
 * name generator.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = new[] { typeof(IDatabaseObjectNameGenerator) })]
public class DatabaseObjectNameGenerator : IDatabaseObjectNameGenerator
{
    private readonly IFriendlyNameGenerator friendlyNameGenerator;

    public DatabaseObjectNameGenerator(IFriendlyNameGenerator friendlyNameGenerator)
    {
        this.friendlyNameGenerator = friendlyNameGenerator;
    }

    public IDatabaseObjectName GetDatabaseObjectName(SourceSchemaColumn objectWithCaptionAndName) => 
        GetDatabaseObjectName(objectWithCaptionAndName.Name, objectWithCaptionAndName.Caption);

    public IDatabaseObjectName GetDatabaseObjectName(string name, string caption)
    {
        var friendlyName = friendlyNameGenerator.GetFriendlyName(name, caption);
        DisplayName displayName = new(friendlyName);
        // A non-null caption keeps the raw name as a separate database name. With a null caption,
        // only the display name is set.
        return caption != null ? new DatabaseObjectName(displayName,
            new DatabaseName(name)) : new DatabaseObjectName(displayName);
    }
}
