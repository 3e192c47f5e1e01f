/*
 * Labelled rule with a Guid id, whose root condition is a clause group.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class SClassificationRule
    {
        public string Label { get; set; }
        public Guid Id { get; set; }
        public SClassificationClauseGroup Condition { get; set; }
    }
}
