using GarmeFen.Core.Resources.Events;
using GarmeFen.Resources.Events;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    public class ConditionalEventTests
    {
        public ConditionalEventTests() => ResourceTypeInfoManagerTests.Install();

        // Crossing conditions wait for a change (Transition); state conditions are checked on every run (State).
        [Theory]
        [InlineData(ConditionType.RisesAbove, ConditionBehavior.Transition)]
        [InlineData(ConditionType.IsBelow, ConditionBehavior.State)]
        public void CrossingsAreTransitionsAndStatesAreStates(ConditionType type, ConditionBehavior expected)
        {
            var conditionalEvent = new ConditionalEvent { ConditionType = type };
            Assert.Equal(expected, conditionalEvent.Behavior);
        }
    }
}
