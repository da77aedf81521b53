using Xunit;

namespace OasisLib.Tests
{
    public class AxisTests : DriverTest
    {
        [Fact]
        public void AxisMovesStepsAndComputesFromItsSettings()
        {
            Same(12, 0, Oasis.OI_GetTotalAxisCount(out int count), count);
            Same(1, 0, Oasis.OI_GetAxisEnabled(X, out int enabled), enabled);
            Ok(Oasis.OI_MoveAxis(X, 1000, 1));
            Same(1250.0, Oasis.OI_StepAxis(X, 250, 1), Oasis.OI_ReadAxis(X, out double x), x);
            Same((-1000.0, 2000.0), Oasis.OI_SetAxisTravel(X, -1000, 2000), Oasis.OI_GetAxisRange(X, out double min, out double max), (min, max));
            Same((-1000.0, 2000.0), Oasis.OI_InitAxisByLimits(X, out min, out max), Oasis.OI_GetAxisTravel(X, out double lo, out double hi), (lo, hi));
            Same(0.5, Oasis.OI_SetAxisStepSize(X, 0.5), Oasis.OI_GetAxisStepSize(X, out double step), step);
            Same(1, Oasis.OI_SetAxisBacklash(X, 1), Oasis.OI_GetAxisBacklash(X, out int value), value);
            Same(2, Oasis.OI_SetAxisType(X, 2), Oasis.OI_GetAxisType(X, out value), value);
            Same(-1, Oasis.OI_SetAxisSense(X, -1), Oasis.OI_GetAxisSense(X, out value), value);
            Same(3, Oasis.OI_SetAxisInitMethod(X, 3), Oasis.OI_GetAxisInitMethod(X, out value), value);
            Same(50, Oasis.OI_SetAxisCruise(X, 50), Oasis.OI_GetAxisCruise(X, out value), value);
            Same(5, Oasis.OI_SetAxisRamp(X, 5), Oasis.OI_GetAxisRamp(X, out value), value);
            Same(4.0, Oasis.OI_SetAxisPitch(X, 4), Oasis.OI_GetAxisPitch(X, out double pitch), pitch);
            Same(8000u, 0, Oasis.OI_GetAxisStepsPerRev(X, out uint perRev), perRev);
            Same(6000u, 0, Oasis.OI_GetAxisMaxMove(X, out uint maxMove), maxMove);
            Ok(Oasis.OI_ReadAxisRampValue(X, 4, out ushort interval, out ushort stepSize));
            Assert.Equal("1200 50", $"{interval} {stepSize}");
            Same(4.0, 0, Oasis.OI_LookupAxisSpeed(X, 50, out double speed), speed);
            Same(3000, Oasis.OI_MoveAxisAbs(X, 3000, 1), Oasis.OI_ReadAxisAbs(X, out int abs), abs);
            Same(2800, Oasis.OI_StepAxisAbs(X, -200, 1), Oasis.OI_ReadAxisAbs(X, out abs), abs);
            Same((-2000, 4000), 0, Oasis.OI_GetAxisRangeAbs(X, out int absMin, out int absMax), (absMin, absMax));
            Same(0.1, Oasis.OI_SetAxisToDefaults(X), Oasis.OI_GetAxisStepSize(X, out step), step);
        }

        [Fact]
        public void DrivenAxisMovesAndWaitTimesOutUntilHalted()
        {
            Ok(Oasis.OI_DriveAxisContinuous(Y, 20));
            Same(1, 0, Oasis.OI_ReadAxisMoving(Y, out int moving), moving);
            Same(1, 0, Oasis.OI_ReadAxisStatus(Y, out ushort status), status & 1);
            Assert.Equal(Timeout, Oasis.OI_WaitForAxisStopped(Y));
            Same(0, Oasis.OI_HaltAxis(Y), Oasis.OI_WaitForAxisStopped(Y), 0);
            Ok(Oasis.OI_GetAxisRange(Y, out double min, out _));
            Same((1, 0), Oasis.OI_MoveAxis(Y, min, 1), Oasis.OI_ReadAxisAtLimit(Y, out int atMin, out int atMax), (atMin, atMax));
        }

        [Fact]
        public void ExCallsActOnTheNamedCardOnly()
        {
            Ok(Oasis.OI_MoveAxisEx(1, Z, 100, 1));
            Ok(Oasis.OI_StepAxisEx(1, Z, 5, 1));
            Same(110.0, Oasis.OI_StepAxisAbsEx(1, Z, 250, 1), Oasis.OI_ReadAxisEx(1, Z, out double z), z);
            Same(3.0, Oasis.OI_SetAxisPitchEx(1, Z, 3), Oasis.OI_GetAxisPitchEx(1, Z, out double pitch), pitch);
            Same(7, Oasis.OI_SetAxisCruiseEx(1, Z, 7), Oasis.OI_GetAxisCruiseEx(1, Z, out int value), value);
            Same(3, Oasis.OI_SetAxisRampEx(1, Z, 3), Oasis.OI_GetAxisRampEx(1, Z, out value), value);
            Same(1, Oasis.OI_DriveAxisContinuousEx(1, Z, 5), Oasis.OI_ReadAxisStatusEx(1, Z, out ushort status), status & 1);
            Assert.Equal(Timeout, Oasis.OI_WaitForAxisStoppedEx(1, Z));
            Same(0, Oasis.OI_HaltAxisEx(1, Z), Oasis.OI_WaitForAxisStoppedEx(1, Z), 0);
            Same(0, 0, Oasis.OI_GetSelectedCard(out int card), card);
            Same((0.0, 0.2), Oasis.OI_ReadAxis(Z, out z), Oasis.OI_GetAxisPitch(Z, out pitch), (z, pitch));
            Same(100, 0, Oasis.OI_GetAxisCruise(Z, out value), value);
        }

        [Fact]
        public void HomingMovesToTheSwitchAndRecordsIt()
        {
            Ok(Oasis.OI_InitAxisToHome(F));
            Ok(Oasis.OI_ReadAxis(F, out double f));
            Ok(Oasis.OI_ReadAxisHome(F, out int found, out double left, out double right));
            Assert.Equal(1, found);
            Assert.True(left < f && f < right && f != 0);
            Same(500.0, 0, Oasis.OI_GetAxisHomeInfo(F, out double unitsPerRev), unitsPerRev);
            Same(0, Oasis.OI_ClearAxisHome(F), Oasis.OI_ReadAxisHome(F, out found, out _, out _), found);
        }

        [Fact]
        public void EncodersKeepTheirSettingsAndReadThePositions()
        {
            Same(1, 0, Oasis.OI_GetAxisEncoderFitted(X, out int fitted), fitted);
            Same((1, 1), Oasis.OI_SetAxisEncoderEnabled(F, 1, 1), Oasis.OI_GetAxisEncoderEnabled(F, out int on, out int fix), (on, fix));
            Same(0.05, Oasis.OI_SetAxisStepSize(X, 0.2), Oasis.OI_GetAxisEncoderStepSize(X, out double size), size);
            Same((1, 3, 0, 4), Oasis.OI_SetEncoderEnabledXY(1, 3, 0, 4), Oasis.OI_GetEncoderEnabledXY(out int ex, out int tx, out int ey, out int ty), (ex, tx, ey, ty));
            Same((1, 6), Oasis.OI_SetEncoderEnabledZ(1, 6), Oasis.OI_GetEncoderEnabledZ(out int ez, out int tz), (ez, tz));
            Ok(Oasis.OI_SetEncoderModule(5, 1, 100, 0, 200, 0, 7, 0, 8, 2));
            Ok(Oasis.OI_ReadEncoderModule(out ushort info, out ushort options, out ushort width, out uint c1, out uint c2, out uint r1, out uint r2));
            Assert.Equal("1 2 5 100 200 7 8", $"{info} {options} {width} {c1} {c2} {r1} {r2}");
            Same((0.0, 30.0), Oasis.OI_MoveAxis(Y, 30, 1), Oasis.OI_ReadEncoderValues(out double x, out double y, out _, out _), (x, y));
            Same((2, 3, 4), Oasis.OI_SetEncoderClosedLoopResponseXYZ(2, 3, 4), Oasis.OI_GetEncoderClosedLoopResponseXYZ(out int rx, out int ry, out int rz), (rx, ry, rz));
            Ok(Oasis.OI_FlashReadAxisPitch(Y, out double flash));
            Same(flash, Oasis.OI_SetPitchFromFlashXYZ(), Oasis.OI_GetAxisPitch(Y, out double pitch), pitch);
            Assert.NotEqual(2.0, flash);
        }

        [Fact]
        public void MoveOrStepOutsideTheTravelFailsAndLeavesThePosition()
        {
            Ok(Oasis.OI_MoveAxis(X, 100, 1));
            Assert.Equal(OutsideLimits, Oasis.OI_MoveAxis(X, 60000, 1));
            Assert.Equal(OutsideLimits, Oasis.OI_StepAxis(X, -50101, 1));
            Same(100.0, 0, Oasis.OI_ReadAxis(X, out double x), x);
        }

        [Fact]
        public void UnknownAxisIsABadArgument()
        {
            Assert.Equal(BadArgument, Oasis.OI_MoveAxis(7, 0, 1));
            Assert.Equal(BadArgument, Oasis.OI_ReadAxisEx(0, 0, out _));
        }
    }
}
