using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace lorlerio.Tests;

public partial class IpcTests
{
    [Fact]
    public async Task two_calls_in_flight_on_one_client_both_return()
    {
        var c = client();
        var a = c.call(sp, "add", 1, 2).task;
        var b = c.call(sp, "add", 3, 4).task;
        Assert.Equal(3, (await a.WaitAsync_(5000))["sum"].Value<int>());
        Assert.Equal(7, (await b.WaitAsync_(5000))["sum"].Value<int>());
    }
}
