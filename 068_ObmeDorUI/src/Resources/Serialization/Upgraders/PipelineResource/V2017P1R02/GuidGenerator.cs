/*
 * Supplies new GUIDs from Guid.NewGuid to code that depends on IGuidGenerator.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R02
{
    using System;

    public class GuidGenerator : IGuidGenerator
    {
        public Guid NewGuid() => Guid.NewGuid();
    }
}
