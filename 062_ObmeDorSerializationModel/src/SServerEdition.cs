/*
 * Fourteen editions, where each edition at an even value is followed by its 64 variant at the next
 * odd value; for example, Enterprise is 2 and Enterprise64 is 3.
 */
namespace ObmeDor.SerializationModel;

public enum SServerEdition
{
    Standard,
    Standard64,
    Enterprise,
    Enterprise64,
    Developer,
    Developer64,
    Evaluation,
    Evaluation64,
    LocalCube,
    LocalCube64,
    BusinessIntelligence,
    BusinessIntelligence64,
    EnterpriseCore,
    EnterpriseCore64
}
