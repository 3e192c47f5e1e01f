/*
 * Four origins numbered by position, with None at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SRelationshipOrigin
    {
        None,
        FromProfiling,
        FromDataSource,
        UserAdded
    }
}
