/*
 * Checks the driver's autofocus and video calls on the state left by the base class's reset. C#
 * evaluates arguments left to right, so each Same runs its setter, then its getter, and only then
 * builds the compared tuple from the out variables. Where statuses are added, only their sum is
 * checked against zero.
 */
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

// The stand-in's sample is in focus at Z 25, where the focus score peaks at 1000.
public class AutofocusVideoTests : DriverTest
{
    [Fact]
    public void AutofocusSearchesAroundZAndLeavesItAtTheBestScore()
    {
        Ok(OI_SetAutoFocusEx(10, 1, 1, 0.5));
        // 161 samples is 2 × 80 + 1, just as the 41 for OI_AutoFocusEx below is 2 × 20 + 1.
        Same((1, 1, 161), OI_SetAutoFocus(80, 1, 1) + OI_AutoFocus(), OI_RequestAutoFocusStatus(out ushort finished, out ushort success, out ushort samples), (finished, success, (int)samples));
        Same((1000.0, 25.0), OI_WaitForAutoFocus(), OI_ReadFocusScoreEx(out double score, out double z), (score, z));
        Same((-40.0, 161), 0, OI_ReadFocusProfile(new double[1], out z, 1, out int count), (z, count));
        Same(3, OI_AutoFocus_Step(20, 1, 1, 2), OI_RequestFocusStatus(out ushort status), status);
        var profile = new double[5];
        // profile[2] is the middle of the five fine samples, and it must equal the peak score of
        // 1000.
        Same((5, 1000.0, 1000.0), OI_AutoFocus_Fine(10, 5, 1), OI_ReadFocusProfile(profile, out _, 5, out count) + OI_ReadFocusScore(out score), (count, score, profile[2]));
        Same(41, OI_AutoFocusEx(20, 1, 1), OI_ReadFocusProfile(profile, out _, 1, out count), count);
        Same((1, 50, -5), OI_SetDigitalAutofocus(1, 50, -5), OI_GetDigitalAutofocus(out int on, out ushort interval, out short pulse), (on, (int)interval, (int)pulse));
    }

    [Fact]
    public void AutofocusFailsWhenTheFocusLiesOutsideTheRange()
    {
        Same((1, 0), OI_AutoFocus_Step(20, 1, 1, 1), OI_RequestAutoFocusStatus(out ushort finished, out ushort success, out _), ((int)finished, (int)success));
    }

    [Fact]
    public void VideoMeasuresTheWindowScaledByTheFocusScore()
    {
        // The window spans columns 100–199 and rows 50–99. That is 100 by 50, so the area read
        // back is 5000 and the chord is 100.
        Same(1, OI_SetVideoWindow(100, 199, 50, 99) + OI_MoveToXYZ(3, 4, 25, 1), OI_IsVideoDetected(out int found), found);
        Same("1 5000 100 255", 0, OI_ReadVideoData(out ushort status, out uint area, out ushort chord, out ushort gradient), $"{status} {area} {chord} {gradient}");
        Same("442368 768 255", OI_ReadVideoResults(1, out area, out chord), OI_ReadVideoResultsEx(1, out area, out chord, out gradient), $"{area} {chord} {gradient}");
        // The XYZ results echo the move to X 3, Y 4, Z 25.
        Same((5000.0, 3.0, 25.0, 4.0), OI_ReadVideoResultsXYZF(0, out double result, out double x) + OI_ReadVideoResultsZ(0, out _, out double z), OI_ReadVideoResultsXY(0, out _, out _, out double y), (result, x, z, y));
        ushort registers = 0x55;
        Same(0x55, OI_SetDC1Registers(out registers), OI_GetDC1Registers(out ushort read), read);
    }
}
