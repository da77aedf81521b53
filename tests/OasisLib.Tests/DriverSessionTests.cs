/*
 * Checks session bookkeeping, card selection, controller configuration and error reporting. The
 * base class has already opened the driver once, so the use count starts at 1. The tests rely on
 * the hardware reset restoring modes and status bits, and on each card keeping its own identity
 * and status.
 */
using System.Text;
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class DriverSessionTests : DriverTest
{
    [Fact]
    public void SessionCountsUsersAndKeepsModesUntilReset()
    {
        Ok(OI_OpenEx(0));
        Same(2, 0, OI_GetUseCount(out int users), users);
        // Closing once leaves the base class's user, so the driver stays open.
        Same(1, OI_CloseEx(), OI_GetUseCount(out users), users);
        Same(1, 0, OI_GetDriverOpen(out int open), open);
        Same(2, OI_SetHardwareMode(2), OI_GetHardwareMode(out int mode), mode);
        Same(1, 0, OI_GetAFFitted(out int fitted), fitted);
        Same(1u << 16, OI_OpenExtDevice(0), OI_ReadPCBStatus(out uint status), status & 1u << 16);
        Same(0x3Cu, OI_EnableMotorPower(0, 1), OI_ReadPCBStatus(out status), status & 0x3F);
        ushort motors = 0x05;
        // The motor mask 0x05 is assigned before the call and appears unchanged in the low six
        // status bits.
        Same(0x05u, OI_EnableMotorPowerEx(out motors), OI_ReadPCBStatus(out status), status & 0x3F);
        // The reset restores hardware mode 0 and all six low status bits, undoing the settings
        // made above.
        Same(0, OI_ResetHardware(), OI_GetHardwareMode(out mode), mode);
        Same(0x3Fu, 0, OI_ReadPCBStatus(out status), status & 0x3F);
    }

    [Fact]
    public void CardsHaveTheirOwnIdentityAndSelection()
    {
        // Joins type, temperature, checksum, ID and version into one string, so two cards can be
        // compared in a single assertion.
        string Identity()
        {
            Ok(OI_ReadPCBType(out int type));
            Ok(OI_ReadPCBTemperature(out double temperature));
            Ok(OI_GetFlashCheckSum(out ushort sum));
            return $"{type} {temperature} {sum} {Text(OI_ReadPCBID)} {Text(OI_ReadPCBVersion)}";
        }
        Same(2, 0, OI_CountCards(out int cards), cards);
        string first = Identity();
        Same(1, OI_SelectCard(1), OI_GetSelectedCard(out int card), card);
        Assert.NotEqual(first, Identity());
        Ok(OI_GetCardType(1, out int type1));
        // With card 1 selected, the type read for the selected card must match card 1's type.
        Same(type1, OI_GetCardType(0, out int type0), OI_ReadPCBType(out int type), type);
        Assert.NotEqual(type0, type1);
        Same(6, 0, OI_GetCardAxisCount(1, out int axes), axes);
        Assert.NotEqual(Text((s, n) => OI_ReadSerialNum(0, s, n)), Text((s, n) => OI_ReadSerialNum(1, s, n)));
        Assert.NotEqual(Text((s, n) => OI_ReadPCBName(0, s, n)), Text((s, n) => OI_ReadPCBName(1, s, n)));
        Assert.NotEmpty(Text(OI_GetDriverVersion));
        Ok(OI_EnableMotorPower(0, 1));
        // Card 1 is still selected, so motor power changes only card 1's bits, to 0x3C, while card
        // 0 keeps 0x3F.
        Same(0x3Cu, OI_ReadCardStatus(1, out uint status1), OI_ReadPCBStatus(out uint status), status & 0x3F);
        Same(0x3Fu, 0, OI_ReadCardStatus(0, out uint status0), status0 & 0x3F);
        var words = new ushort[7];
        Same((0, 0, 0x40), 0, OI_ReadPCBStatusEx(words), (words[0] & 0xFF, words[X], words[Z]));
    }

    [Fact]
    public void ComponentsAreConfiguredByControllerID()
    {
        Same(2, 0, OI_GetAvailControllerCount(1, out int count), count);
        Ok(OI_GetControllerID(1, 1, out int id));
        Ok(OI_SetControllerNameByID(1, id, new StringBuilder("Bench")));
        int named = 0;
        Assert.Equal("Bench", Text((s, n) => OI_GetControllerName(1, 1, s, n, out named)));
        Assert.Equal(id, named);
        Ok(OI_GetControllerCapabilities(1, id, out int capabilities));
        Assert.NotEqual(0, capabilities);
        Same(id, OI_Configure(1, id), OI_GetConfiguration(1, out int control), control);
        Ok(OI_OpenComponent(1));
        // The low two status bits read 3 once the component is initialised and 2 once it is
        // closed.
        Same(3u, OI_InitComponent(1), OI_GetComponentStatus(1, out uint status), status & 3);
        Same(2u, OI_CloseComponent(1), OI_GetComponentStatus(1, out status), status & 3);
        Assert.Equal("Z focus", Text((s, n) => OI_GetComponentName(1, s, n)));
    }

    [Fact]
    public void CallBeforeOpenFailsAndLastErrorNamesTheEntry()
    {
        Ok(OI_EnableMsgReportDlg(0));
        Ok(OI_Close());
        // After the only open is undone, the next call fails with NotOpen.
        Assert.Equal(NotOpen, OI_CountCards(out _));
        Ok(OI_Open());
        var text = new StringBuilder(128);
        // The last error survives the reopen and still names OI_CountCards.
        Ok(OI_GetLastError(out int command, out int status, text, 128));
        Assert.Equal(NotOpen, status);
        Assert.Contains("OI_CountCards", text.ToString());
        Assert.Equal(BadArgument, OI_SelectCard(2));
        Ok(OI_GetLastError(out int other, out status, text, 128));
        Assert.Equal(BadArgument, status);
        // Each failing entry reports its own command code, so the two codes differ.
        Assert.NotEqual(command, other);
    }

    [Fact]
    public void UnknownComponentControllerOrCardIsABadArgument()
    {
        Assert.Equal(BadArgument, OI_GetComponentName(99, new StringBuilder(8), 8));
        Assert.Equal(BadArgument, OI_Configure(0, 999));
        Ok(OI_GetControllerID(0, 0, out int id));
        // An ID taken from controller type 0 is not accepted under type 1.
        Assert.Equal(BadArgument, OI_GetControllerCapabilities(1, id, out _));
        Assert.Equal(BadArgument, OI_SelectCard(2));
        // The failed selection leaves card 0 selected.
        Same(0, 0, OI_GetSelectedCard(out int card), card);
        Assert.Equal(BadArgument, OI_ReadSerialNum(-1, new StringBuilder(8), 8));
    }

    [Fact]
    public void ShortTextBufferGetsTheTextCut()
    {
        // A capacity of 4 holds three characters plus the terminating null, so only the first
        // three characters come back.
        Assert.Equal("XY ", Text((s, n) => OI_GetComponentName(0, s, n), 4));
    }
}
