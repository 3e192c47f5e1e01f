/*
 * Three authentication modes, with Service at 0 as the default value.
 */
namespace ObmeDor.SerializationModel
{
    public enum SDatabaseAuthentication
    {
        Service,
        Sql,
        Windows
    }
}
