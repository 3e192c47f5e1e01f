/*
 * Adds no members and groups database-side model objects under ModelObject.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public abstract class DatabaseModelObject : ModelObject
    {
    }
}
