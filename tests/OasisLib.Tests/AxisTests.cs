/*
 * Exercises per-axis motion and settings through the axis-numbered calls, using the axis numbers
 * from DriverTest. Expected values follow from the settings the test makes: positions are in
 * microns, absolute counts are in units of the step size, and speed is cruise × pitch / 50. The Ex
 * calls address a card directly and must leave the selected card 0 untouched.
 */
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class AxisTests : DriverTest
{
    [Fact]
    public void AxisMovesStepsAndComputesFromItsSettings()
    {
        Same((12, 1), 0, OI_GetTotalAxisCount(out int count) + OI_GetAxisEnabled(X, out int enabled), (count, enabled));
        // The move is absolute and the step is relative, so 1000 + 250 = 1250.
        Same(1250.0, OI_MoveAxis(X, 1000, 1) + OI_StepAxis(X, 250, 1), OI_ReadAxis(X, out double x), x);
        Same((-1e3, 2e3, -1e3, 2e3), OI_SetAxisTravel(X, -1000, 2000) + OI_InitAxisByLimits(X, out double min, out double max), OI_GetAxisTravel(X, out double lo, out double hi), (min, max, lo, hi));
        Same((-1e3, 2e3), 0, OI_GetAxisRange(X, out lo, out hi), (lo, hi));
        Same((0.5, 50, 5, 4.0), OI_SetAxisStepSize(X, 0.5) + OI_SetAxisCruise(X, 50) + OI_SetAxisRamp(X, 5) + OI_SetAxisPitch(X, 4), OI_GetAxisStepSize(X, out double step) + OI_GetAxisCruise(X, out int cruise) + OI_GetAxisRamp(X, out int ramp) + OI_GetAxisPitch(X, out double pitch), (step, cruise, ramp, pitch));
        // At step 0.5, the travel span 2000 − (−1000) = 3000 gives 6000 steps of maximum move.
        // Pitch 4 gives 4 × 1000 / 0.5 = 8000 steps per revolution.
        Same("8000 6000 1200 50", OI_GetAxisStepsPerRev(X, out uint perRev) + OI_GetAxisMaxMove(X, out uint maxMove), OI_ReadAxisRampValue(X, 4, out ushort interval, out ushort stepSize), $"{perRev} {maxMove} {interval} {stepSize}");
        // Cruise 50 at pitch 4 gives 50 × 4 / 50 = 4.0.
        Same(4.0, 0, OI_LookupAxisSpeed(X, 50, out double speed), speed);
        Same(3000, OI_MoveAxisAbs(X, 3000, 1), OI_ReadAxisAbs(X, out int abs), abs);
        // 3000 − 200 = 2800 counts. The travel −1000..2000 at step 0.5 gives an absolute range of
        // −2000..4000.
        Same((2800, -2000, 4000), OI_StepAxisAbs(X, -200, 1), OI_ReadAxisAbs(X, out abs) + OI_GetAxisRangeAbs(X, out int absMin, out int absMax), (abs, absMin, absMax));
        Same(0.1, OI_SetAxisToDefaults(X), OI_GetAxisStepSize(X, out step), step);
    }

    [Fact]
    public void DrivenAxisMovesAndWaitTimesOutUntilHalted()
    {
        Ok(OI_DriveAxisContinuous(Y, 20));
        // The sum is 2 only if both the moving flag and bit 0 of the status are 1. The wait below
        // returns Timeout until the axis is halted.
        Same(2, 0, OI_ReadAxisMoving(Y, out int moving) + OI_ReadAxisStatus(Y, out ushort status), moving + (status & 1));
        Assert.Equal(Timeout, OI_WaitForAxisStopped(Y));
        Same(0, OI_HaltAxis(Y), OI_WaitForAxisStopped(Y), 0);
        Ok(OI_GetAxisRange(Y, out double min, out _));
        Same((1, 0), OI_MoveAxis(Y, min, 1), OI_ReadAxisAtLimit(Y, out int atMin, out int atMax), (atMin, atMax));
    }

    [Fact]
    public void ExCallsActOnTheNamedCardOnly()
    {
        // On card 1, Z goes 100 + 5 = 105, and the absolute step of 250 counts adds the last 5.
        Same(110.0, OI_MoveAxisEx(1, Z, 100, 1) + OI_StepAxisEx(1, Z, 5, 1) + OI_StepAxisAbsEx(1, Z, 250, 1), OI_ReadAxisEx(1, Z, out double z), z);
        Same((3.0, 7, 3), OI_SetAxisPitchEx(1, Z, 3) + OI_SetAxisCruiseEx(1, Z, 7) + OI_SetAxisRampEx(1, Z, 3), OI_GetAxisPitchEx(1, Z, out double pitch) + OI_GetAxisCruiseEx(1, Z, out int cruise) + OI_GetAxisRampEx(1, Z, out int ramp), (pitch, cruise, ramp));
        Same(1, OI_DriveAxisContinuousEx(1, Z, 5), OI_ReadAxisStatusEx(1, Z, out ushort status), status & 1);
        Assert.Equal(Timeout, OI_WaitForAxisStoppedEx(1, Z));
        Same(0, OI_HaltAxisEx(1, Z), OI_WaitForAxisStoppedEx(1, Z), 0);
        // Card 0 stays selected, and its Z keeps position 0, pitch 0.2 and cruise 100, so none of
        // the Ex calls reached it.
        Same((0, 0.0, 0.2, 100), OI_GetSelectedCard(out int card) + OI_ReadAxis(Z, out z), OI_GetAxisPitch(Z, out pitch) + OI_GetAxisCruise(Z, out cruise), (card, z, pitch, cruise));
    }

    [Fact]
    public void HomingMovesToTheSwitchAndRecordsIt()
    {
        Same((1, 500.0), OI_InitAxisToHome(F) + OI_ReadAxis(F, out double f), OI_ReadAxisHome(F, out int found, out double left, out double right) + OI_GetAxisHomeInfo(F, out double unitsPerRev), (found, unitsPerRev));
        // The home position must lie strictly between the two switch edges and away from zero.
        Assert.True(left < f && f < right && f != 0);
        Same(0, OI_ClearAxisHome(F), OI_ReadAxisHome(F, out found, out _, out _), found);
    }

    [Fact]
    public void EncodersKeepTheirSettingsAndReadThePositions()
    {
        Same((1, 1, 1), OI_SetAxisEncoderEnabled(F, 1, 1), OI_GetAxisEncoderFitted(X, out int fitted) + OI_GetAxisEncoderEnabled(F, out int on, out int fix), (fitted, on, fix));
        Same(0.05, OI_SetAxisStepSize(X, 0.2), OI_GetAxisEncoderStepSize(X, out double size), size);
        Same(0b100000, OI_SetEncoderEnabledXY(0, 3, 1, 4), OI_ReadAxisStatus(Y, out ushort status), status & 0b100000);
        Same("1 2 5 100 200 7 8", OI_SetEncoderModule(5, 1, 100, 0, 200, 0, 7, 0, 8, 2), OI_ReadEncoderModule(out ushort info, out ushort options, out ushort width, out uint c1, out uint c2, out uint r1, out uint r2), $"{info} {options} {width} {c1} {c2} {r1} {r2}");
        Same((0.0, 30.0), OI_MoveAxis(Y, 30, 1), OI_ReadEncoderValues(out double x, out double y, out _, out _), (x, y));
        Ok(OI_FlashReadAxisPitch(Y, out double flash));
        Same(flash, OI_SetPitchFromFlashXYZ(), OI_GetAxisPitch(Y, out double pitch), pitch);
        Assert.NotEqual(2.0, flash);
    }

    [Fact]
    public void MoveOrStepOutsideTheTravelFailsAndLeavesThePosition()
    {
        Ok(OI_MoveAxis(X, 100, 1));
        Assert.Equal(OutsideLimits, OI_MoveAxis(X, 60000, 1));
        // X travel ends at −50000 µm, so stepping −50101 from 100 would end one micron past it, at
        // −50001.
        Assert.Equal(OutsideLimits, OI_StepAxis(X, -50101, 1));
        Same(100.0, 0, OI_ReadAxis(X, out double x), x);
    }

    [Fact]
    public void UnknownAxisIsABadArgument()
    {
        // The axis numbers run from 1 to 6, so 7 is unknown; axis 0 on card 0 is rejected as well.
        Assert.Equal(BadArgument, OI_MoveAxis(7, 0, 1));
        Assert.Equal(BadArgument, OI_ReadAxisEx(0, 0, out _));
    }
}
