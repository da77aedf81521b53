using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class AxisTests : DriverTest
{
    [Fact]
    public void AxisMovesStepsAndComputesFromItsSettings()
    {
        Same(12, 0, OI_GetTotalAxisCount(out int count), count);
        Same(1, 0, OI_GetAxisEnabled(X, out int enabled), enabled);
        Ok(OI_MoveAxis(X, 1000, 1));
        Same(1250.0, OI_StepAxis(X, 250, 1), OI_ReadAxis(X, out double x), x);
        Same((-1000.0, 2000.0), OI_SetAxisTravel(X, -1000, 2000), OI_GetAxisRange(X, out double min, out double max), (min, max));
        Same((-1000.0, 2000.0), OI_InitAxisByLimits(X, out min, out max), OI_GetAxisTravel(X, out double lo, out double hi), (lo, hi));
        Same(0.5, OI_SetAxisStepSize(X, 0.5), OI_GetAxisStepSize(X, out double step), step);
        Same(1, OI_SetAxisBacklash(X, 1), OI_GetAxisBacklash(X, out int value), value);
        Same(2, OI_SetAxisType(X, 2), OI_GetAxisType(X, out value), value);
        Same(-1, OI_SetAxisSense(X, -1), OI_GetAxisSense(X, out value), value);
        Same(3, OI_SetAxisInitMethod(X, 3), OI_GetAxisInitMethod(X, out value), value);
        Same(50, OI_SetAxisCruise(X, 50), OI_GetAxisCruise(X, out value), value);
        Same(5, OI_SetAxisRamp(X, 5), OI_GetAxisRamp(X, out value), value);
        Same(4.0, OI_SetAxisPitch(X, 4), OI_GetAxisPitch(X, out double pitch), pitch);
        Same(8000u, 0, OI_GetAxisStepsPerRev(X, out uint perRev), perRev);
        Same(6000u, 0, OI_GetAxisMaxMove(X, out uint maxMove), maxMove);
        Ok(OI_ReadAxisRampValue(X, 4, out ushort interval, out ushort stepSize));
        Assert.Equal("1200 50", $"{interval} {stepSize}");
        Same(4.0, 0, OI_LookupAxisSpeed(X, 50, out double speed), speed);
        Same(3000, OI_MoveAxisAbs(X, 3000, 1), OI_ReadAxisAbs(X, out int abs), abs);
        Same(2800, OI_StepAxisAbs(X, -200, 1), OI_ReadAxisAbs(X, out abs), abs);
        Same((-2000, 4000), 0, OI_GetAxisRangeAbs(X, out int absMin, out int absMax), (absMin, absMax));
        Same(0.1, OI_SetAxisToDefaults(X), OI_GetAxisStepSize(X, out step), step);
    }

    [Fact]
    public void DrivenAxisMovesAndWaitTimesOutUntilHalted()
    {
        Ok(OI_DriveAxisContinuous(Y, 20));
        Same(1, 0, OI_ReadAxisMoving(Y, out int moving), moving);
        Same(1, 0, OI_ReadAxisStatus(Y, out ushort status), status & 1);
        Assert.Equal(Timeout, OI_WaitForAxisStopped(Y));
        Same(0, OI_HaltAxis(Y), OI_WaitForAxisStopped(Y), 0);
        Ok(OI_GetAxisRange(Y, out double min, out _));
        Same((1, 0), OI_MoveAxis(Y, min, 1), OI_ReadAxisAtLimit(Y, out int atMin, out int atMax), (atMin, atMax));
    }

    [Fact]
    public void ExCallsActOnTheNamedCardOnly()
    {
        Ok(OI_MoveAxisEx(1, Z, 100, 1));
        Ok(OI_StepAxisEx(1, Z, 5, 1));
        Same(110.0, OI_StepAxisAbsEx(1, Z, 250, 1), OI_ReadAxisEx(1, Z, out double z), z);
        Same(3.0, OI_SetAxisPitchEx(1, Z, 3), OI_GetAxisPitchEx(1, Z, out double pitch), pitch);
        Same(7, OI_SetAxisCruiseEx(1, Z, 7), OI_GetAxisCruiseEx(1, Z, out int value), value);
        Same(3, OI_SetAxisRampEx(1, Z, 3), OI_GetAxisRampEx(1, Z, out value), value);
        Same(1, OI_DriveAxisContinuousEx(1, Z, 5), OI_ReadAxisStatusEx(1, Z, out ushort status), status & 1);
        Assert.Equal(Timeout, OI_WaitForAxisStoppedEx(1, Z));
        Same(0, OI_HaltAxisEx(1, Z), OI_WaitForAxisStoppedEx(1, Z), 0);
        Same(0, 0, OI_GetSelectedCard(out int card), card);
        Same((0.0, 0.2), OI_ReadAxis(Z, out z), OI_GetAxisPitch(Z, out pitch), (z, pitch));
        Same(100, 0, OI_GetAxisCruise(Z, out value), value);
    }

    [Fact]
    public void HomingMovesToTheSwitchAndRecordsIt()
    {
        Ok(OI_InitAxisToHome(F));
        Ok(OI_ReadAxis(F, out double f));
        Ok(OI_ReadAxisHome(F, out int found, out double left, out double right));
        Assert.Equal(1, found);
        Assert.True(left < f && f < right && f != 0);
        Same(500.0, 0, OI_GetAxisHomeInfo(F, out double unitsPerRev), unitsPerRev);
        Same(0, OI_ClearAxisHome(F), OI_ReadAxisHome(F, out found, out _, out _), found);
    }

    [Fact]
    public void EncodersKeepTheirSettingsAndReadThePositions()
    {
        Same(1, 0, OI_GetAxisEncoderFitted(X, out int fitted), fitted);
        Same((1, 1), OI_SetAxisEncoderEnabled(F, 1, 1), OI_GetAxisEncoderEnabled(F, out int on, out int fix), (on, fix));
        Same(0.05, OI_SetAxisStepSize(X, 0.2), OI_GetAxisEncoderStepSize(X, out double size), size);
        Same((1, 3, 0, 4), OI_SetEncoderEnabledXY(1, 3, 0, 4), OI_GetEncoderEnabledXY(out int ex, out int tx, out int ey, out int ty), (ex, tx, ey, ty));
        Same((1, 6), OI_SetEncoderEnabledZ(1, 6), OI_GetEncoderEnabledZ(out int ez, out int tz), (ez, tz));
        Ok(OI_SetEncoderModule(5, 1, 100, 0, 200, 0, 7, 0, 8, 2));
        Ok(OI_ReadEncoderModule(out ushort info, out ushort options, out ushort width, out uint c1, out uint c2, out uint r1, out uint r2));
        Assert.Equal("1 2 5 100 200 7 8", $"{info} {options} {width} {c1} {c2} {r1} {r2}");
        Same((0.0, 30.0), OI_MoveAxis(Y, 30, 1), OI_ReadEncoderValues(out double x, out double y, out _, out _), (x, y));
        Same((2, 3, 4), OI_SetEncoderClosedLoopResponseXYZ(2, 3, 4), OI_GetEncoderClosedLoopResponseXYZ(out int rx, out int ry, out int rz), (rx, ry, rz));
        Ok(OI_FlashReadAxisPitch(Y, out double flash));
        Same(flash, OI_SetPitchFromFlashXYZ(), OI_GetAxisPitch(Y, out double pitch), pitch);
        Assert.NotEqual(2.0, flash);
    }

    [Fact]
    public void MoveOrStepOutsideTheTravelFailsAndLeavesThePosition()
    {
        Ok(OI_MoveAxis(X, 100, 1));
        Assert.Equal(OutsideLimits, OI_MoveAxis(X, 60000, 1));
        Assert.Equal(OutsideLimits, OI_StepAxis(X, -50101, 1));
        Same(100.0, 0, OI_ReadAxis(X, out double x), x);
    }

    [Fact]
    public void UnknownAxisIsABadArgument()
    {
        Assert.Equal(BadArgument, OI_MoveAxis(7, 0, 1));
        Assert.Equal(BadArgument, OI_ReadAxisEx(0, 0, out _));
    }
}
