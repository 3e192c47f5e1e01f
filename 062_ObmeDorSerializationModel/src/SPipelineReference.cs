/*
 * Points to a pipeline by two Guids and a name, and Name stays null until it is assigned.
 */
namespace ObmeDor.SerializationModel;

public class SPipelineReference
{
    public Guid ResourceId { get; set; }

    public Guid DomainId { get; set; }

    public string Name { get; set; }
}
