/*
 * Checks filter changer positions, several changers and shutter states. Filter positions count
 * from 1, and deleting one shifts the later ones down. Shutter states form a bit mask, and
 * OI_SetShutterMulti takes the new values first and the mask of shutters to change second.
 */
using System.Text;
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class FilterShutterTests : DriverTest
{
    [Fact]
    public void FilterChangerMovesNamesAndDeletesPositions()
    {
        Same(4, OI_SetFilterCount(4), OI_GetFilterCount(out int count), count);
        Ok(OI_SetFilterName(2, new StringBuilder("GFP")) + OI_SetFilterDescription(2, new StringBuilder("green")) + OI_SetFilterOffset(3, 1.5));
        // Deleting filter 1 of 4 leaves 3, and the move to 3 is awaited before the position is
        // read.
        Same((3, 3), OI_DeleteFilter(1) + OI_MoveToFilter(3, 1) + OI_WaitForStoppedFilter(), OI_GetFilterCount(out count) + OI_GetFilterPosition(out int position), (count, position));
        // GFP was set on filter 2 and, after the deletion, sits on filter 1. The offset on filter
        // 3 moves to filter 2 in the same way.
        Assert.Equal("GFP green", Text((s, n) => OI_GetFilterName(1, s, n)) + " " + Text((s, n) => OI_GetFilterDescription(1, s, n)));
        Same(1.5, 0, OI_GetFilterOffset(2, out double offset), offset);
        Same(1, OI_SetFilterLocation(1), OI_GetFilterPosition(out position), position);
        Same(4.0, OI_SetFilterHomeOffset(4), OI_GetFilterHomeOffset(out offset), offset);
        Same((1, 3.0, 5.0), OI_InitFilterChanger(0, 200), OI_ReadFilterHomeInfo(out int found, out double left, out double right), (found, left, right));
        // 200 units per revolution over three filters gives a spacing of 200 / 3.
        Same((200.0, 200.0 / 3), 0, OI_ReadFilterChangerInfo(out double perRev, out double spacing), (perRev, spacing));
        Same(0, OI_ClearFilterHomeInfo(), OI_ReadFilterHomeInfo(out found, out _, out _), found);
    }

    [Fact]
    public void SeveralFilterChangersKeepTheirOwnSetup()
    {
        Same((2, 1, 0), OI_SelectFilterChanger(1), OI_GetFilterChangerCount(out int count) + OI_GetFilterChanger(out int changer) + OI_IsFilterChangerDetected(1, out int detected), (count, changer, detected));
        Same((1, 6, 1), OI_SetFilterChangerInfo(1, 1, 6), OI_GetFilterChangerInfo(1, out int card, out int axis) + OI_IsFilterChangerDetected(1, out detected), (card, axis, detected));
        Same(30, OI_SetFilterChangerCruise(1, 30), OI_GetFilterChangerCruise(1, out int cruise), cruise);
        // The count of 2 goes to changer 1, while changer 0 still has 6.
        Same(6, OI_SetFilterCount(2) + OI_SelectFilterChanger(0), OI_GetFilterCount(out count), count);
    }

    [Fact]
    public void MovingPastTheFilterCountFails()
    {
        // Changer 0 has 6 filters, so 7 is out of range and the position stays at 1.
        Assert.Equal(BadArgument, OI_MoveToFilter(7, 1));
        Same(1, 0, OI_GetFilterPosition(out int position), position);
    }

    [Fact]
    public void ShuttersOpenCloseAndKeepTheirPercentOpen()
    {
        Same(1, OI_SetShutter(1, 2), OI_GetShutter(out int open, 2), open);
        // Shutter 2 already set bit 0b0100, and the multi call adds 0b0010, giving 0b0110.
        Same(0b0110, OI_SetShutterMulti(0b0010, 0b0010), OI_GetShutterMulti(out int states), states);
        int mask = 0b1001;
        ushort values = 0b0001;
        // Mask 0b1001 with values 0b0001 sets bit 0 and clears bit 3, so 0b0110 becomes 0b0111.
        Same(0b0111, OI_SetShutterEx(out mask, out values), OI_GetShutterMulti(out states), states);
        Same(0, OI_WaitForShutter(1), OI_IsShutterMoving(1, out int moving), moving);
        Same(25.0, OI_SetShutterPosition(3, 25), OI_GetShutterOpenPercent(3, out double percent), percent);
        // The position and the open percent are the same value read two ways.
        Same(60.0, OI_SetShutterOpenPercent(3, 60), OI_GetShutterPosition(3, out percent), percent);
        Same(0.0, OI_InitShutter(3), OI_GetShutterPosition(3, out percent), percent);
        Ok(OI_SetShutterAxis(0, T));
    }

    [Fact]
    public void ShutterMultiChangesOnlyTheMaskedShutters()
    {
        Ok(OI_SetShutterMulti(0b1111, 0b1111));
        // Mask 0b0101 with values 0 clears bits 0 and 2 of 0b1111, leaving 0b1010.
        Same(0b1010, OI_SetShutterMulti(0b0000, 0b0101), OI_GetShutterMulti(out int states), states);
    }
}
