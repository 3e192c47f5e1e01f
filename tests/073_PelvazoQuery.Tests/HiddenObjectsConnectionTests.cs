/*
 * Checks that HiddenObjectsConnection built with false still reports hidden objects when the
 * wrapped connection returns them.
 */
using GarmeFen.Core.Resources.DataSources;
using Moq;
using Pelvazo.Query.Connections;
using Xunit;

namespace Pelvazo.Query.Tests
{
	public class HiddenObjectsConnectionTests
	{
		[Fact]
		public void WrapperWithoutTheFlagFollowsADatabaseThatReturnsHiddenObjects()
		{
			var inner = Mock.Of<ICubeConnectionInfo>(c => c.ReturnHiddenObjects == true);
			Assert.True(new HiddenObjectsConnection(inner, false).ReturnHiddenObjects);
		}
	}
}
