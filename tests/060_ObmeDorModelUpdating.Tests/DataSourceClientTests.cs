using System;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Serilog;
using Xunit;

namespace ObmeDor.ModelUpdating.Tests;

public class DataSourceClientTests
{
    public interface IProxy
    {
    }

    [Fact]
    public async Task The_typed_client_hands_the_timeout_logger_and_token_to_the_untyped_client_in_their_places()
    {
        var info = Mock.Of<IDataSourceProxyConnectionInfo>();
        var logger = Mock.Of<ILogger>();
        var timeout = TimeSpan.FromSeconds(42);
        using var cancellation = new CancellationTokenSource();
        Func<IProxy, CancellationToken, Task<int>> call = (_, _) => Task.FromResult(0);
        var untyped = new Mock<IDataSourceClient>();
        untyped.Setup(c => c.Get<int, IProxy>(info, call, timeout, logger, cancellation.Token)).ReturnsAsync(7);
        untyped.Setup(c => c.Get<int, IProxy>(info, call, timeout, cancellation.Token)).ReturnsAsync(8);

        var client = new DataSourceClient<IProxy>(untyped.Object);

        Assert.Equal(7, await client.Get(info, logger, call, cancellation.Token, timeout));
        Assert.Equal(8, await client.Get(info, call, cancellation.Token, timeout));
    }
}
