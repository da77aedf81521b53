using System;
using System.Text;
using Xunit;
using static OasisLib.Oasis;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OasisLib.Tests;

// Opens the driver and resets both cards, card 0 left selected, before each test; closes it after.
public abstract class DriverTest : IDisposable
{
    protected const int NotOpen = 1, BadArgument = 2, OutsideLimits = 3, FileError = 4, Timeout = 5;
    protected const int X = 1, Y = 2, Z = 3, F = 4, T = 5, S = 6;

    protected DriverTest()
    {
        Ok(OI_Open());
        for (int card = 1; card >= 0; card--)
        {
            Ok(OI_SelectCard(card));
            Ok(OI_ResetHardware());
        }
    }

    public void Dispose() => OI_Close();

    protected static void Ok(int status) => Assert.Equal(0, status);

    // Checks that a setter and then a getter succeed and that the getter gave the expected value.
    protected static void Same<TValue>(TValue expected, int setStatus, int getStatus, TValue actual)
    {
        Ok(setStatus);
        Ok(getStatus);
        Assert.Equal(expected, actual);
    }

    // Runs a call that fills a text buffer of the given capacity and returns the text.
    protected static string Text(Func<StringBuilder, int, int> call, int capacity = 64)
    {
        var buffer = new StringBuilder(capacity);
        Ok(call(buffer, capacity));
        return buffer.ToString();
    }
}
