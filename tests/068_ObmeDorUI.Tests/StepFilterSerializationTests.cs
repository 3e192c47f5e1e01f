using GarmeFen.Core.Copilot;
using ObmeDor.UI.Copilot.PipelineSummary;
using Xunit;

namespace ObmeDor.UI.Tests;

public class StepFilterSerializationTests
{
    // NOT over two clauses joined by OR is reported to the copilot rather than read as a negated first clause with the rest
    // leaking into the outer group.
    [Fact]
    public void Not_over_two_clauses_joined_by_or_is_reported()
    {
        Assert.Throws<InvalidToolUsageException>(() => StepFilterSerialization.Parse("NOT ([A] = 'x' OR [B] = 'y') AND [C] = 'z'"));
    }
}
