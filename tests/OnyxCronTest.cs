/*
 * Runs OnyxCron.CreateCron on the simulated clock; over 10 seconds with these arguments, the
 * callback fires three times, at 0, 2 and 4 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OnyxCronTest
{
    [Fact]
    public void CreateCronCallsBackOnScheduleAsTheClockAdvances()
    {
        Engine.Reset();
        var cron = new GameObject("OnyxCron").AddComponent<OnyxCron>();
        var calls = new List<float>();

        cron.CreateCron(() => calls.Add(Time.time), 2, 3, true);
        Engine.Run(10f);

        Assert.Equal(3, calls.Count);
        Assert.Equal(0f, calls[0], 2);
        Assert.Equal(2f, calls[1], 1);
        Assert.Equal(4f, calls[2], 1);
    }
}
