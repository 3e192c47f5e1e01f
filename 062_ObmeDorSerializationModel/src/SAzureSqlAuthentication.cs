/*
 * Three authentication choices, Sql 0, User 1 and Entra 2; the trailing comma is permitted.
 */
namespace ObmeDor.SerializationModel;

public enum SAzureSqlAuthentication
{
    Sql,
    User,
    Entra,
}
