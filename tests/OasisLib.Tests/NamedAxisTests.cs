/*
 * Checks the letter-named F, T and S axis calls and the micron, step and absolute conversions.
 * Maximum move is the range divided by the step size, and speed is cruise × pitch / 50. Setting a
 * position or an origin shifts the range and limits by the current position. The expected numbers
 * imply step sizes of 0.1 for X, 0.02 for Z and 0.05 for F, plus the 0.5 the test sets on Y.
 */
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class NamedAxisTests : DriverTest
{
    [Fact]
    public void FAxisInitialisesMovesDrivesAndKeepsItsLimits()
    {
        Same((-100.0, 900.0), OI_InitializeFRange(-100, 900), OI_ReadRangeF(out double lo, out double hi), (lo, hi));
        Ok(OI_InitializeF());
        Ok(OI_MoveToF(50, 1));
        Same(60.0, OI_StepF(10, 1), OI_ReadF(out double f), f);
        Same(0.1, OI_SetStepSizeF(0.1), OI_GetStepSizeF(out double step), step);
        // The range −100..900 at step 0.1 gives 1000 / 0.1 = 10000 steps.
        Same("10000 10", 0, OI_ReadMaxMoveF(out uint steps, out ushort decel), $"{steps} {decel}");
        Same(1.5, OI_SetPitchF(1.5), OI_GetPitchF(out double pitch), pitch);
        Same(1, OI_DriveContinuousF(2), OI_ReadStatusF(out ushort status), status & 1);
        Assert.Equal(Timeout, OI_WaitForStoppedF());
        Same(0, OI_HaltF(), OI_WaitForStoppedF(), 0);
        Same((1, 1), OI_SetUserLimitsF(0, 100), OI_GetUserLimitsEnabledF(out int a, out int b), (a, b));
        // F sits at 60 when its origin is set, so the limits 0..100 become −60..40.
        Same((-60.0, 40.0), OI_SetOriginF(), OI_GetUserLimitsF(out lo, out hi), (lo, hi));
        Assert.Equal(OutsideLimits, OI_DriveToLimitF(-1, 1));
        Ok(OI_ClearUserLimitsF());
        Same((1, 0), OI_DriveToLimitF(-1, 1), OI_ReadLimitAlarmsF(out a, out b), (a, b));
        // 0.09 selects cruise 3, since 3 × 1.5 / 50 = 0.09.
        Same(3, OI_SelectSpeedF(0.09, 0), OI_GetCruiseF(out int value), value);
        Same(0.09, OI_LookupSpeedF(3, out double looked), OI_GetSpeedF(out double speed), speed);
        Assert.Equal(looked, speed);
    }

    [Fact]
    public void TAxisInitialisesMovesAndKeepsItsLimits()
    {
        Same((-90.0, 90.0), OI_InitializeTRange(-90, 90), OI_ReadRangeT(out double lo, out double hi), (lo, hi));
        Ok(OI_InitializeT());
        Ok(OI_MoveToT(30, 1));
        Same(25.0, OI_StepT(-5, 1), OI_ReadT(out double t), t);
        // T is at 25, so calling that position 0 shifts the range −90..90 down to −115..65.
        Same((-115.0, 65.0), OI_SetPositionT(0), OI_ReadRangeT(out lo, out hi), (lo, hi));
        Same(0.5, OI_SetStepSizeT(0.5), OI_GetStepSizeT(out double step), step);
        // A range of 180 at step 0.5 gives 360 steps, and the ramp of 3 shows as the deceleration.
        Same("360 3", OI_SetRampT(3), OI_ReadMaxMoveT(out uint steps, out ushort decel), $"{steps} {decel}");
        Same(0.8, OI_SetCruiseT(20) + OI_SetPitchT(2) + OI_SetOriginT(), OI_GetSpeedT(out double speed), speed);
        Same(1.6, OI_SelectSpeedT(1.6, 0), OI_LookupSpeedT(40, out speed), speed);
        Same((-5.0, 5.0), OI_SetUserLimitsT(-5, 5), OI_GetUserLimitsT(out lo, out hi), (lo, hi));
        // Stepping 6 from 0 would pass the user limit of 5.
        Assert.Equal(OutsideLimits, OI_StepT(6, 1));
        Ok(OI_ClearUserLimitsT());
        // 65 is the top of the range, so the maximum alarm trips.
        Same((0, 1), OI_MoveToT(65, 1), OI_ReadLimitAlarmsT(out int a, out int b), (a, b));
        Same(0, OI_HaltT(), OI_ReadStatusT(out ushort status), status & 1);
        Ok(OI_WaitForStoppedT());
    }

    [Fact]
    public void SAxisInitialisesMovesAndKeepsItsLimits()
    {
        Same((0.0, 2000.0), OI_InitializeSRange(0, 2000), OI_ReadRangeS(out double lo, out double hi), (lo, hi));
        Ok(OI_InitializeS());
        Ok(OI_MoveToS(300, 1));
        Same(200.0, OI_StepS(-100, 1), OI_ReadS(out double s), s);
        // S is at 200, so calling it 100 shifts the range 0..2000 down by 100.
        Same((-100.0, 1900.0), OI_SetPositionS(100), OI_ReadRangeS(out lo, out hi), (lo, hi));
        Same(2.0, OI_SetStepSizeS(2), OI_GetStepSizeS(out double step), step);
        Same("1000 4", OI_SetRampS(4), OI_ReadMaxMoveS(out uint steps, out ushort decel), $"{steps} {decel}");
        Same(3.0, OI_SetCruiseS(50) + OI_SetPitchS(3) + OI_SetOriginS(), OI_GetSpeedS(out double speed), speed);
        Same(0.6, OI_SelectSpeedS(0.6, 0), OI_LookupSpeedS(10, out speed), speed);
        Same((-50.0, 50.0), OI_SetUserLimitsS(-50, 50), OI_GetUserLimitsS(out lo, out hi), (lo, hi));
        Assert.Equal(OutsideLimits, OI_MoveToS(-60, 1));
        Ok(OI_ClearUserLimitsS());
        // Setting the origin at 100 moved the range to −200..1800, so −200 reaches the minimum.
        Same((1, 0), OI_MoveToS(-200, 1), OI_ReadLimitAlarmsS(out int a, out int b), (a, b));
        Same(0, OI_HaltS(), OI_ReadStatusS(out ushort status), status & 1);
        Ok(OI_WaitForStoppedS());
    }

    [Fact]
    public void ConversionsFollowEachAxisStepSize()
    {
        // At step 0.5, 500 µm is 1000 steps.
        Same(1000, OI_SetAxisStepSize(Y, 0.5), OI_MicronsToStepsY(500, out int steps), steps);
        Same(500.0, 0, OI_StepsToMicronsY(steps, out double microns), microns);
        Same(5000u, 0, OI_MicronsToAbsoluteX(500, out uint abs), abs);
        Same(500.0, 0, OI_AbsoluteToMicronsX(abs, out microns), microns);
        Same(1000u, OI_MicronsToStepsX(100, out steps), OI_MicronsToAbsoluteY(500, out abs), abs);
        // Z's 1250 steps are 25 µm at step 0.02.
        Same(25.0, OI_MicronsToStepsF(1, out steps), OI_StepsToMicronsZ(1250, out microns), microns);
        Same(50.0, OI_MicronsToAbsoluteF(1, out abs), OI_AbsoluteToMicronsF(1000, out microns), microns);
        Same(2.0, OI_AbsoluteToMicronsY(4, out microns), OI_StepsToMicronsX(20, out microns), microns);
        Same(20.0, OI_MicronsToAbsoluteZ(1, out abs), OI_AbsoluteToMicronsZ(1000, out microns), microns);
        Same(5.0, OI_MicronsToStepsZ(1, out steps), OI_StepsToMicronsF(100, out microns), microns);
    }

    [Fact]
    public void NegativeMicronsGiveNegativeStepsAndBack()
    {
        Same(-200, 0, OI_MicronsToStepsZ(-4, out int steps), steps);
        Same(-4.0, 0, OI_StepsToMicronsZ(steps, out double microns), microns);
        // Absolute counts are unsigned, yet −4 µm converts to one and back to −4.
        Same(-4.0, OI_MicronsToAbsoluteZ(-4, out uint abs), OI_AbsoluteToMicronsZ(abs, out microns), microns);
    }

    [Fact]
    public void CountersGiveStepCountsAndKeepTheExCounters()
    {
        Ok(OI_MoveToXYZ(10, 20, 2, 1));
        // X 10 / 0.1, Y 20 / 0.1, Z 2 / 0.02 and F 5 / 0.05 give 100, 200, 100 and 100 steps.
        Same("100 200 100 100", OI_MoveToF(5, 1), OI_ReadCounters(out uint x, out uint y, out uint z, out uint f), $"{x} {y} {z} {f}");
        uint dsp = 7, encoders = 9;
        Same((7u, 9u), OI_SetCountersEx(out dsp, out encoders), OI_ReadCountersEx(out uint d, out uint e), (d, e));
    }
}
