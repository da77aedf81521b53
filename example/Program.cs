using System;
using System.Globalization;
using System.Text;
using OasisLib;

// Opens the driver, prints its version and the number of cards, initialises the XY stage, moves it
// to the X and Y in microns given as the two arguments, prints the position read back and closes.
if (args.Length != 2
    || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
    || !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <x microns> <y microns>");
    return 2;
}

if (Oasis.OI_Open() != 0)
    return Fail();
try
{
    var version = new StringBuilder(64);
    if (Oasis.OI_GetDriverVersion(version, version.Capacity) != 0 || Oasis.OI_CountCards(out int cards) != 0)
        return Fail();
    Console.WriteLine($"driver {version}, {cards} card(s)");
    if (Oasis.OI_InitializeXY() != 0 || Oasis.OI_MoveToXY(x, y, 1) != 0 || Oasis.OI_ReadXY(out double readX, out double readY) != 0)
        return Fail();
    Console.WriteLine(FormattableString.Invariant($"stage at X {readX} um, Y {readY} um"));
    return 0;
}
finally
{
    Oasis.OI_Close();
}

static int Fail()
{
    var text = new StringBuilder(256);
    Oasis.OI_GetLastError(out _, out int status, text, text.Capacity);
    Console.Error.WriteLine($"status {status}: {text}");
    return 1;
}
