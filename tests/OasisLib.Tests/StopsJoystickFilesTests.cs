/*
 * Exercises the driver's stop commands, trackball and joystick state, settings and position files,
 * and digital I/O through the static OasisLib.Oasis calls. Each test changes state with a chain of
 * calls, adds up their return codes, then reads the state back for the Same and Ok helpers
 * inherited from DriverTest to check.
 */
using System.IO;
using System.Text;
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class StopsJoystickFilesTests : DriverTest
{
    [Fact]
    public void HaltAllAxesAndEmergencyStopStopEveryDrivenAxis()
    {
        // Seven words are read back, but only the low six bits of the first are checked, and they
        // must all be clear after the stop.
        var moving = new ushort[7];
        Same(0, OI_DriveContinuousXYZ(1, 2, 3) + OI_DriveContinuousF(4) + OI_HaltAllAxes(), OI_ReadPCBStatusEx(moving), moving[0] & 0x3F);
        Same(0, OI_DriveAxisContinuous(S, 1) + OI_EmergencyStopAll(), OI_ReadPCBStatusEx(moving), moving[0] & 0x3F);
        Same(5000u, OI_SetMoveTimeout(5000), OI_GetMoveTimeout(out uint timeout), timeout);
    }

    [Fact]
    public void TrackballReportsTheAxesMovedAndJoystickKeepsItsSettings()
    {
        // Stepping X and Z but not Y should give 0b101: bits 0 and 2 set, bit 1 clear.
        Same(0b101, OI_StepX(1, 1) + OI_StepZ(1, 1), OI_ReadTrackballStatus(out ushort status), status);
        // The argument is a mask of bits to clear, so clearing 0b001 from 0b101 leaves 0b100.
        Same(0b100, OI_ClearTrackballStatus(0b001), OI_ReadTrackballStatus(out status), status);
        ushort sensitivity = 3, digital = 4, buttons = 5, smart = 6;
        // The expected string follows the interpolation order, so the by-value arguments 1 and 2
        // come back first and fourth.
        Same("1 3 4 2 5 6", OI_SetJoystickSettings(1, out sensitivity, out digital, 2, out buttons, out smart), OI_GetJoystickSettings(out ushort z, out sensitivity, out digital, out ushort pass, out buttons, out smart), $"{z} {sensitivity} {digital} {pass} {buttons} {smart}");
    }

    [Fact]
    public void SettingsAndPositionsFilesSaveAndLoad()
    {
        string file = Path.GetTempFileName(), part = Path.GetTempFileName(), positions = Path.GetTempFileName();
        // These three calls give each saved file something to record.
        Ok(OI_SetAxisCruise(Z, 42) + OI_SetLensMag(2, 63) + OI_MoveToXY(10, 20, 1));
        Ok(OI_SaveSettings(new StringBuilder(file)) + OI_SaveSettingsEx(new StringBuilder(part), 8) + OI_SavePositions(new StringBuilder(positions)));
        // After a reset, the file saved with 8 restores magnification 63 but leaves cruise at 100.
        Same((63.0, 100), OI_ResetHardware() + OI_LoadSettings(new StringBuilder(part)), OI_GetLensMag(2, out double mag) + OI_GetAxisCruise(Z, out int cruise), (mag, cruise));
        // Loading the full file with 1 restores cruise 42, while magnification stays at its
        // post-reset 10.
        Same((10.0, 42), OI_ResetHardware() + OI_LoadSettingsEx(new StringBuilder(file), 1), OI_GetLensMag(2, out mag) + OI_GetAxisCruise(Z, out cruise), (mag, cruise));
        Same(63.0, OI_LoadSettings(new StringBuilder(file)), OI_GetLensMag(2, out mag), mag);
        Same((10.0, 20.0), OI_LoadPositions(new StringBuilder(positions)), OI_ReadXY(out double x, out double y), (x, y));
        foreach (string name in new[] { file, part, positions })
            File.Delete(name);
    }

    [Fact]
    public void LoadingAMissingFileFailsAndChangesNothing()
    {
        // A random name that was never created, so both loads meet a missing file.
        var missing = new StringBuilder(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        Ok(OI_SetAxisCruise(Z, 42));
        Assert.Equal(FileError, OI_LoadSettings(missing));
        Assert.Equal(FileError, OI_LoadPositions(missing));
        // Cruise still reads 42, so the failed loads changed nothing.
        Same(42, 0, OI_GetAxisCruise(Z, out int cruise), cruise);
    }

    [Fact]
    public void InputsReadBackTheOutputsOfTheirCard()
    {
        Same(0xA5, OI_WriteIO(0xA5), OI_ReadIO(out byte output), output);
        Same(0xA5, 0, OI_ReadInputPorts(out byte input), input);
        // Port 0 echoes the 0xA5 written to the outputs, while port 1 reads 0.
        Same((0xA5, 0), OI_ReadInputPortsEx(0, out ushort first), OI_ReadInputPortsEx(1, out ushort second), (first, second));
    }
}
