using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using EpicPenCommonUtils;
using Microsoft.FSharp.Core;
using Xunit;

public class CommonUtilsTests
{
    [Fact]
    public void RobustSubscriptionOutlivesAFailingHandler()
    {
        var source = new Subject<int>();
        var handled = new List<int>();
        using (Utils.robustSubscribe(FuncConvert.FromAction<int>(i =>
        {
            if (i == 1) throw new InvalidOperationException("handler fault");
            handled.Add(i);
        }), source))
        {
            source.OnNext(1);
            source.OnNext(2);
        }
        source.OnNext(3);

        Assert.Equal(new[] { 2 }, handled);
    }
}
