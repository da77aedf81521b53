/*
 * Checks the combined XYZ and XY stage calls and the Z focus calls. Expected values follow from
 * the reset state, from step sizes of 0.1 for X and Y and 0.02 for Z, and from speed being cruise
 * × pitch / 50.
 */
using System.Text;
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class StageTests : DriverTest
{
    [Fact]
    public void XyzMovesStepsAndReadsTogether()
    {
        Ok(OI_SetPositionXYZ(10, 20, 30));
        Ok(OI_MoveToXYZ(100, 200, 300, 1));
        Ok(OI_MoveToXYZ_Auto(4, 5, 6, 1));
        Same((1.0, 2.0, 3.0), OI_MoveToXYZ_Triggered(1, 2, 3, 0, 0), OI_ReadXYZ(out double x, out double y, out double z), (x, y, z));
        Ok(OI_DriveContinuousXYZ(0, 0, 4));
        // Flags 0, 0, 1 wait on Z, which is still driving, so the wait times out. Flags 1, 1, 0
        // leave Z out, so the wait returns.
        Assert.Equal(Timeout, OI_WaitForStoppedXYZ(0, 0, 1));
        Ok(OI_WaitForStoppedXYZ(1, 1, 0));
        Ok(OI_ReadMaxMoveXYZ(out uint steps, out ushort decel, out _, out _, out _, out _));
        // X's full travel of 100000 µm at step 0.1 is 1000000 steps.
        Assert.Equal("1000000 10", $"{steps} {decel}");
        Ok(OI_StepAxis_Abs(X, 10, 1));
        Ok(OI_StepXYZF_Abs(10, 0, 50, 20, 1));
        Ok(OI_ReadXYZF_Abs(out uint ax, out uint ay, out uint az, out uint af));
        // X at 1 µm is 10 counts, and the two steps of 10 make 30. Z at 3 µm is 150 counts, and
        // the step of 50 makes 200.
        Assert.Equal("30 20 200 20", $"{ax} {ay} {az} {af}");
    }

    [Fact]
    public void XyStageInitialisesMovesAndDrives()
    {
        Same(0, 0, OI_GetFullTravelXY(out _, out _, out _, out _, out int init), init);
        // Initialising sets the flag and reports a full travel of ±50000 in X and ±37500 in Y.
        Same((-5e4, 5e4, -37500.0, 37500.0, 1), OI_InitializeXY(), OI_GetFullTravelXY(out double x0, out double x1, out double y0, out double y1, out init), (x0, x1, y0, y1, init));
        Same((5.0, 5.0), OI_SetPositionXY(5, 5), OI_ReadXY(out double x, out double y), (x, y));
        Ok(OI_SetOriginXY());
        Ok(OI_MoveToXY(10, 20, 1));
        Ok(OI_StepXY(1, 2, 1));
        Ok(OI_StepX(1, 1));
        // Measured from the new origin, X is 10 + 1 + 1 = 12 and Y is 20 + 2 + 3 = 25.
        Same((12.0, 25.0), OI_StepY(3, 1), OI_ReadXY(out x, out y), (x, y));
        // 5 × 2.5 / 50 = 0.25 and 5 × 3 / 50 = 0.3.
        Same((0.25, 0.3), OI_SetCruiseXY(5, 5) + OI_SetPitchXY(2.5, 3), OI_GetSpeedXY(out x, out y), (x, y));
        Same("1 0", OI_DriveContinuousXY(5, 0), OI_ReadStatusXY(out ushort sx, out ushort sy), $"{sx & 1} {sy & 1}");
        Assert.Equal(Timeout, OI_WaitForStoppedXY());
        Same(0, OI_HaltXY(), OI_WaitForStoppedXY(), 0);
        // X drives to its maximum and Y to its minimum. The alarms read in the order X min, X max,
        // Y min, Y max.
        Same((0, 1, 1, 0), OI_DriveToLimitsXY(1, -1, 1), OI_ReadLimitAlarmsXY(out int a, out int b, out int c, out int d), (a, b, c, d));
        Same((-100, 200), OI_MoveToXY_Abs(-100, 200, 1), OI_ReadXY_Abs(out int ax, out int ay), (ax, ay));
        Same((1.0, 0.0), OI_SetAxisBacklash(X, 1), OI_GetBacklashXY(out x, out y), (x, y));
    }

    [Fact]
    public void XyMovePastAnEnabledUserLimitFailsUntilCleared()
    {
        Same((1, 1, 1, 1), OI_SetUserLimitsXY(-100, 100, -50, 50), OI_GetUserLimitsEnabledXY(out int a, out int b, out int c, out int d), (a, b, c, d));
        Assert.Equal(OutsideLimits, OI_MoveToXY(150, 0, 1));
        Same((0.0, 0.0), 0, OI_ReadXY(out double x, out double y), (x, y));
        Same((-10.0, 10.0, -5.0, 5.0), OI_DefineUserLimitsXY(0, -10, 1, 10, 0, -5, 0, 5), OI_GetUserLimitsXY(out double x0, out double x1, out double y0, out double y1), (x0, x1, y0, y1));
        // The X maximum stays enabled with its flag of 1, so 150 still fails.
        Assert.Equal(OutsideLimits, OI_MoveToXY(150, 0, 1));
        Same((0, 0, 0, 1), OI_SetUserLimitsEnabledXY(0, 0, 0, 1), OI_GetUserLimitsEnabledXY(out a, out b, out c, out d), (a, b, c, d));
        Ok(OI_ClearUserLimitsXY());
        // With the limits cleared, the move to 150, 60 is accepted.
        Ok(OI_MoveToXY(150, 60, 1));
    }

    [Fact]
    public void SelectedSpeedIsTheNearestCruisesSpeed()
    {
        Ok(OI_SelectSpeedXY(4.03, 1.0, 0));
        Ok(OI_GetCruiseXY(out int cx, out int cy));
        Ok(OI_LookupSpeedXY(cx, cy, out double lx, out double ly));
        // 4.03 falls between cruise steps, so the nearest speed, 4.04, is chosen, and the chosen
        // cruises look up to that same speed.
        Same((4.04, 1.0), 0, OI_GetSpeedXY(out double x, out double y), (x, y));
        Assert.Equal((lx, ly), (x, y));
    }

    [Fact]
    public void ZFocusInitialisesMovesDrivesAndKeepsItsLimits()
    {
        Ok(OI_MoveToZ(100, 1));
        // Z at 100, with 300 above and 50 below, gives the range 50..400.
        Same((50.0, 400.0), OI_InitializeZ(300, 50), OI_ReadRangeZ(out double lo, out double hi), (lo, hi));
        Same(105.0, OI_StepZ(5, 1), OI_ReadZ(out double z), z);
        // Calling the Z position 105 zero moves the lower end from 50 to −55.
        Same(-55.0, OI_SetPositionZ(0), OI_ReadRangeZ(out lo, out _), lo);
        Same(0.4, OI_SetPitchZ(0.4), OI_GetPitchZ(out double pitch), pitch);
        Same(1, OI_DriveContinuousZ(3), OI_ReadStatusZ(out ushort status), status & 1);
        Assert.Equal(Timeout, OI_WaitForStoppedZ());
        Same(0, OI_HaltZ(), OI_WaitForStoppedZ(), 0);
        Same((1, 1), OI_SetUserLimitsZ(-10, 10), OI_GetUserLimitsEnabledZ(out int a, out int b), (a, b));
        Same((-10.0, 10.0), OI_SetOriginZ(), OI_GetUserLimitsZ(out lo, out hi), (lo, hi));
        Assert.Equal(OutsideLimits, OI_DriveToLimitZ(1, 1));
        Same((0, 1), OI_SetUserLimitsEnabledZ(0, 1), OI_GetUserLimitsEnabledZ(out a, out b), (a, b));
        Ok(OI_ClearUserLimitsZ());
        Same((0, 1), OI_DriveToLimitZ(1, 1), OI_ReadLimitAlarmsZ(out a, out b), (a, b));
        Same(20, OI_InitializeZLimits(), OI_ReadStatusZ(out status), status & 20);
        Same(101, OI_SelectSpeedZ(0.81, 0), OI_GetCruiseZ(out int value), value);
        // 101 × 0.4 / 50 = 0.808, the cruise speed nearest to 0.81.
        Same(101 * 0.4 / 50, OI_LookupSpeedZ(value, out double looked), OI_GetSpeedZ(out double speed), speed);
        Assert.Equal(looked, speed);
        Ok(OI_ReadSyncZ(out ushort field, out z));
        // The joystick setting advances the sync field by one while the Z reading stays the same.
        Same(field + 1, OI_SetFocusJoystick(1, 2), OI_ReadSyncZ(out ushort next, out double same), next);
        Assert.Equal(z, same);
        Same("COM3", OI_SetPortZ(new StringBuilder("COM3")), 0, Text(OI_GetPortZ));
    }
}
