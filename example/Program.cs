// Reads two scans and the radar's information: dotnet run --project example -- IP PORT
using System;
using BelteRen;

Radar_Driver radar = new Radar_Driver();
// args[0] is passed to Open as an IP address and args[1] as the port; Open_TakesAnIpAddress shows
// that Open returns false for a host name rather than throwing.
if (!radar.Open(args[0], int.Parse(args[1])))
{
    return Fail("Open failed: " + args[0] + " " + args[1]);
}
// StartMeasureData needs a successful Open first; the tests show it returns false on a driver that
// was never opened.
if (!radar.StartMeasureData())
{
    return Fail("StartMeasureData failed");
}

// When ok is false the tests show the array is null, so ok is checked before string.Join, which
// throws on a null array.
int[] distances = radar.GetDistance(out bool ok);
if (!ok)
{
    return Fail("GetDistance failed: no scan came");
}
Console.WriteLine("frame " + radar.CurTotalNum + " distances: " + string.Join(" ", distances));

// Both arrays start null and are passed by ref so the driver can hand back arrays sized to the
// scan, as it does when the arrays given are too small.
int[] scanDistances = null;
int[] intensitys = null;
if (!radar.GetDistanceIntensity(ref scanDistances, ref intensitys))
{
    return Fail("GetDistanceIntensity failed: no scan came");
}
// CurTotalNum is read again because this second call gathers a later frame with its own number.
Console.WriteLine("frame " + radar.CurTotalNum + " distances: " + string.Join(" ", scanDistances));
Console.WriteLine("frame " + radar.CurTotalNum + " intensities: " + string.Join(" ", intensitys));

Console.WriteLine("model: " + radar.ModelNumber);
Console.WriteLine("serial: " + radar.SerialNumber);
Console.WriteLine("software: " + radar.SoftWareVersion);
Console.WriteLine("hardware: " + radar.HardWareVersion);
Console.WriteLine("angle resolution: " + radar.AngResolution + " (unit " + radar.AngleResolutionUnit + ")");
Console.WriteLine("points: " + radar.PointsCount);
Console.WriteLine("scan time: " + radar.ScanTime + " ms");
Console.WriteLine("sample time: " + radar.SampleTime + " us");
Console.WriteLine("run state: " + radar.RunState);
return 0;

// Returning 1 here and 0 at the end sets the process exit code.
static int Fail(string message)
{
    Console.Error.WriteLine(message);
    return 1;
}
