/*
 * Checks the driver's turret, lamp, iris and changer calls: each test sets values through the
 * static OasisLib.Oasis functions and reads them back, and the Text helper fetches string results
 * through a buffer and its length. Unknown magnifications, out-of-range lamp levels, contrast
 * modes and changer positions are expected to be refused or to leave the hardware state where it
 * was.
 */
using System.Text;
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class TurretLightChangerTests : DriverTest
{
    [Fact]
    public void TurretMovesToLensesAndSelectsByMagnification()
    {
        // Initialising with 4 lenses leaves the turret at position 1.
        Same((4, 1), OI_InitTurret(0, 4, 4000, 100), OI_GetLensCount(out int count) + OI_GetLensPos(out int position), (count, position));
        Same(2100, OI_SetLensMag(3, 63) + OI_SetLensNA(3, 1.4) + OI_SetLensName(3, new StringBuilder("Oil")), OI_GetLensMicroStepPos(3, out int steps), steps);
        // Selecting 63x finds lens 3, the one just given that magnification, so found is 1 and the
        // turret moves to position 3.
        Same((3, 1, 1.4), OI_SelectLensByMag(63, out int found), OI_GetLensPos(out position) + OI_GetLensNA(3, out double na), (position, found, na));
        // Lens 3 keeps its name after the turret moves to lens 2 and halts.
        Same("Oil", OI_MoveToLens(2) + OI_HaltTurret(), 0, Text((s, n) => OI_GetLensName(3, s, n)));
        // Raising the count to 5 makes position 5 reachable, and lens 3 keeps its magnification.
        Same((5, 63.0), OI_SetLensCount(5) + OI_MoveToLens(5), OI_GetLensPos(out position) + OI_GetLensMag(3, out double mag), (position, mag));
    }

    [Fact]
    public void MagnificationThatNoLensHasLeavesTheTurret()
    {
        // No lens has 7x, so found is 0 and the turret stays at position 1.
        Same((0, 1), OI_SelectLensByMag(7, out int found), OI_GetLensPos(out int position), (found, position));
    }

    [Fact]
    public void LampSetsTheLevelOfTheSelectedChannel()
    {
        // Lamp 0 is set directly, while SetLampIntensity sets whichever channel SetLampChannel
        // chose, here 2.
        Same((30.0, 80.0), OI_SetLamp(0, 30) + OI_SetLampChannel(2) + OI_SetLampIntensity(80), OI_GetLamp(0, out double first) + OI_GetLamp(2, out double third), (first, third));
        // Setting the top lens leaves the chosen channel and its level unchanged.
        Same((2, 80.0, 1), OI_SetTopLens(1), OI_GetLampChannel(out int channel) + OI_GetLampIntensity(out double level) + OI_GetTopLens(out int top), (channel, level, top));
        // 101 lies above the accepted intensity range.
        Assert.Equal(BadArgument, OI_SetLampIntensity(101));
    }

    [Fact]
    public void IrisKeepsItsAperturesAndContrastModes()
    {
        Same(2.5, OI_SetAperture(1, 2.5), OI_GetAperture(1, out double aperture), aperture);
        // There are four contrast modes, and mode 3 becomes current.
        Same((4, 3), OI_SetContrastMode(3, 1), OI_GetContrastModeCount(out int count) + OI_GetContrastMode(out int mode), (count, mode));
        Assert.Equal("DIC", Text((s, n) => OI_GetContrastModeName(3, s, n)));
        // With four modes, index 4 is one past the last valid one, 3.
        Assert.Equal(BadArgument, OI_SetContrastMode(4, 1));
    }

    [Fact]
    public void ChangersAreConfiguredAndMoveBetweenPositions()
    {
        // Two changers exist and changer 1 starts unconfigured; 0 is passed because nothing needs
        // to run before the reads.
        Same((2, 0), 0, OI_ChangerGetCount(out int count) + OI_ChangerIsConfigured(1, out int configured), (count, configured));
        // Configure's controller 5 replaces the 4 set just before it, and configuring marks the
        // changer as configured.
        Same((5, 3, 2, 1), OI_ChangerSetController(1, 4) + OI_ChangerConfigure(1, 5, 3, 2), OI_ChangerGetConfiguration(1, out int controller, out int component, out int option) + OI_ChangerIsConfigured(1, out configured), (controller, component, option, configured));
        Same("Condenser", OI_ChangerSetName(1, new StringBuilder("Condenser")), 0, Text((s, n) => OI_ChangerGetName(1, s, n)));
        // Selecting component 1 replaces the 3 given to Configure.
        Same((2, 2, 1, 1), OI_ChangerSelectComponent(1, 1), OI_ChangerGetType(1, out int type) + OI_ChangerGetComponentCount(1, out count) + OI_ChangerGetSelectedComponent(1, out component) + OI_ChangerIsComponentAvailable(1, 1, out int available), (type, count, component, available));
        Assert.Equal("Slider", Text((s, n) => OI_ChangerGetComponentName(1, 1, s, n)));
        // Changer 1 has six positions, numbered 1 to 6.
        Same((6, 1, 6), 0, OI_ChangerGetPositionCount(1, out count) + OI_ChangerGetPositionRange(1, out int min, out int max), (count, min, max));
        // An unnamed position is reported as "Position" followed by its number.
        Assert.Equal("Position 4", Text((s, n) => OI_ChangerGetPositionName(1, 4, s, n)));
        // After the move to 4 the changer reads position 4 and no longer reports moving.
        Same((4, 0), OI_ChangerOpen(1) + OI_ChangerMoveTo(1, 4, 1), OI_ChangerReadPosition(1, out int position) + OI_ChangerIsMoving(1, out int moving), (position, moving));
        // Init sends the changer back to position 1.
        Same(1, OI_ChangerInit(1), OI_ChangerReadPosition(1, out position), position);
    }

    [Fact]
    public void ChangerMoveOutsideItsRangeFails()
    {
        Ok(OI_ChangerGetPositionRange(0, out int min, out int max));
        // Positions one past either end of changer 0's range are refused, and the changer stays at
        // 1.
        Assert.Equal(BadArgument, OI_ChangerMoveTo(0, max + 1, 1));
        Assert.Equal(BadArgument, OI_ChangerMoveTo(0, min - 1, 1));
        Same(1, 0, OI_ChangerReadPosition(0, out int position), position);
    }
}
