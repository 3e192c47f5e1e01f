using System;
using GarmeFen.Core;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ThemeStackTests
    {
        [Fact]
        public void ALaterThemeOverridesOnlyWhereItSetsAValue()
        {
            var baseTheme = Mock.Of<ITheme>(t => t[It.IsAny<Enum>()] == "red");
            var overrides = Mock.Of<ITheme>(t => t[DayOfWeek.Monday] == "blue" && t[DayOfWeek.Tuesday] == "");
            var stack = new ThemeStack(new[] { baseTheme });
            stack.AddTheme(overrides);

            Assert.Equal("blue", stack[DayOfWeek.Monday]);
            Assert.Equal("red", stack[DayOfWeek.Tuesday]);
            Assert.Null(new ThemeStack()[DayOfWeek.Monday]);
            Assert.False(stack.IsEmpty);
        }
    }
}
