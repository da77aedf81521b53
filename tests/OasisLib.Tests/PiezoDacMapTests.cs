/*
 * Checks the piezo focus, the DAC channels and the predictive Z map. Piezo positions are measured
 * from the origin set on it. The map's predictions include the Z offset of 2 set early in the map
 * test.
 */
using Xunit;
using static OasisLib.Oasis;

namespace OasisLib.Tests;

public class PiezoDacMapTests : DriverTest
{
    [Fact]
    public void PiezoMovesWithinItsRangeAndKeepsItsSettings()
    {
        Same(1, 0, OI_IsPiezoFitted(out int fitted), fitted);
        Same(40.0, OI_SetPiezoZ(40), OI_ReadPiezoZ(out double z), z);
        Ok(OI_SetPiezoOrigin());
        // The origin was set at 40, so a range of 50 spans −40..10 around it.
        Same((-40.0, 10.0), OI_SetPiezoRange(50), OI_GetPiezoLimits(out double lo, out double hi), (lo, hi));
        Same(50.0, 0, OI_GetPiezoRange(out double range), range);
        Same(1000, OI_SetPiezoOriginDac(1000), OI_GetPeizoOriginDac(out int value), value);
        // The sweep from −40 to −10 leaves the piezo at its end point.
        Same(-10.0, OI_SweepPiezo(0, 0, -40, -10, 5), OI_ReadPiezoZ(out z), z);
        Same(0.0, OI_InitPiezo(0), OI_ReadPiezoZ(out z), z);
        Same(1, OI_SelectActiveFocusDevice(1), OI_GetActiveFocusDevice(out value), value);
        Same(3, OI_SetPiezoDacChannel(3), OI_GetPiezoDacChannel(out value), value);
    }

    [Fact]
    public void PiezoPositionOutsideItsRangeFails()
    {
        Assert.Equal(OutsideLimits, OI_SetPiezoZ(101));
        Assert.Equal(OutsideLimits, OI_SweepPiezo(0, 0, -1, 5, 2));
        Same(0.0, 0, OI_ReadPiezoZ(out double z), z);
    }

    [Fact]
    public void DacsLoadTheFlaggedValuesAndSweep()
    {
        Ok(OI_SetDAC(1, 500, 0, 0, 0, 0, 0, 0));
        ushort[] dac = new ushort[4], adc = new ushort[4];
        // Values go in as flag and value pairs per channel. A flag of 0 keeps channel 0 at 500,
        // while channel 1 loads 7, which the ADC reads back.
        Same((500, 7), OI_SetDAC(0, 9, 1, 7, 0, 0, 0, 0), OI_ReadDAC(dac) + OI_ReadADCValues(adc), (dac[0], adc[1]));
        Same(900, OI_SweepDAC(1, 0, 0, 100, 900, 8), OI_ReadADCValues(adc), adc[0]);
        Ok(OI_SetDACSweep(4, 2, -3, 1, 20, 50));
        Ok(OI_StartDACSweep(1));
        Ok(OI_GetDACSweep(out ushort on, out ushort slices, out ushort channel, out int step, out ushort trigger, out ushort delay, out ushort copy, out ushort timer));
        // The values read back in the order on, slices, channel, step, trigger, delay, copy and
        // timer, with on set by the start call.
        Assert.Equal("1 4 2 -3 1 20 20 50", $"{on} {slices} {channel} {step} {trigger} {delay} {copy} {timer}");
    }

    [Fact]
    public void PredictiveMapPredictsFromItsPointAndPlane()
    {
        Ok(OI_SetAutoPredictiveZParams(0, 0, 10, 1, 0, -10));
        Same(2.0, OI_SetPredictiveZOffset(2), OI_GetPredictiveZOffset(out double offset), offset);
        // The plane rises 1 per 10 in X from Z 10 at the origin. X 100 gives 20, plus the offset
        // of 2 makes 22; X 200 later gives 32.
        Same((22.0, 1), 0, OI_GetPredictiveZ(100, 50, out double z, out int status), (z, status));
        Ok(OI_SetAutoPredictiveZ(1));
        Same((1, 1, 32.0), OI_MoveToXY(200, 0, 1), OI_GetAutoPredictiveZ(out int on, out int valid, out z), (on, valid, z));
        Ok(OI_GetAutoPredictiveZParams(out on, out valid, out double x, out _, out z, out double a, out _, out double c));
        Assert.Equal((0.0, 10.0, 1.0, -10.0), (x, z, a, c));
        double[] xs = { 0, 10, -10 }, ys = { 0, 0, 30 }, zs = { 5, 7.5, 17.5 }, read = new double[16];
        // The three points fit Z 7.5 at X 10, Y 0, and the offset of 2 makes 9.5.
        Same((9.5, 1), OI_SetPredictiveZ(xs, ys, zs), OI_GetPredictiveZ(10, 0, out z, out status), (z, status));
        Same((2, 3, 17.5), OI_SetMultiPredictiveZ(2, 3, xs, ys, zs), OI_GetMultiPredictiveZ(out int method, out int points, read, read, read), (method, points, read[2]));
        Ok(OI_MoveToXYZ(7, 8, 9, 1));
        // The update takes the stage's Z 9 at X 7, Y 8, so the prediction there is 9 + 2 = 11.
        Same((11.0, 1), OI_UpdatePredictiveZ(0), OI_GetPredictiveZ(7, 8, out z, out status), (z, status));
        // The first domain's corner matches the XY stage's lower travel of −50000, −37500.
        Same((2, -5e4, -37500.0), 0, OI_GetPredictiveZDomains(out int domains, out x, out double y, out _, out _, out _, out _), (domains, x, y));
        Same(1, 0, OI_GetCoincDomain(40000, 30000, out int domain), domain);
        Same(2, 0, OI_GetPredictiveZMethodCount(out int count), count);
        int id = 0;
        Assert.NotEmpty(Text((s, n) => OI_GetPredictiveZMethodInfo(1, out id, s, n)));
        Assert.Equal(2, id);
    }

    [Fact]
    public void InvalidatedMapReportsAnInvalidStatus()
    {
        Ok(OI_SetPredictiveZ(new[] { 0.0, 1, 0 }, new[] { 0.0, 0, 1 }, new double[3]));
        Same(0, OI_InvalidatePredictiveZ(), OI_GetPredictiveZ(0, 0, out _, out int status), status);
    }
}
