/*
 * Subtypes of the event entity category: social, cultural or natural.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public enum EventEntityTag
    {
        SocialEvent,
        CulturalEvent,
        NaturalEvent
    }
}
