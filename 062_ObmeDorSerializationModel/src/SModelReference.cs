/*
 * Identifies a model by a Guid resource id and a name.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class SModelReference
    {
        public Guid ResourceId { get; set; }
        public string Name { get; set; }
    }
}
