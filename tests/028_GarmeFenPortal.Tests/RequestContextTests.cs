/*
 * Shows how AmbientRequestContext nests contexts. Disposing an inner SetContext scope brings back
 * the outer context, and a ClearContext scope leaves no context available until it is disposed.
 * Disposing the outermost scope leaves nothing bound.
 */
using System.Collections;
using System.Web;
using GarmeFen.Portal;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class RequestContextTests
    {
        private class Context : HttpContextBase
        {
            /// <summary>
            /// Each instance owns its own Hashtable, so Assert.Same on Items tells which context is
            /// currently bound.
            /// </summary>
            public override IDictionary Items { get; } = new Hashtable();
        }

        [Fact]
        public void RequestStepBindsItsContextUntilDisposedAndABoundaryClearsIt()
        {
            var ambient = new AmbientRequestContext();
            var outer = new Context();
            var inner = new Context();

            using (ambient.SetContext(outer))
            {
                using (ambient.SetContext(inner))
                    Assert.Same(inner.Items, ambient.Items);
                Assert.Same(outer.Items, ambient.Items);

                using (ambient.ClearContext())
                    Assert.False(ambient.IsAvailable);
                Assert.True(ambient.IsAvailable);
            }
            Assert.False(ambient.IsAvailable);
        }
    }
}
