/*
 * A UdpClient on a free loopback port acts as the device for the driver under test. Start must run
 * before Send because receiving the start command is what fills driverEndPoint. The shared scan's
 * 1000 distances and 1000 intensities exceed 730 values, so BuildFrame splits each into two
 * sub-packages; each whole frame therefore has five sub-packages, the info block last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelteRen;
using Xunit;

// Each test plays the radar: it receives the driver's start command and sends frames built by FakeRadar.BuildFrame.
public class Radar_DriverTests : IDisposable
{
    static readonly Scan scan = new Scan
    {
        Model = "BR-LR100", Serial = "SN2026120001", Software = "1204", Hardware = "0301",
        AngleResolution = 2, Unit = 8, ScanTime = 50, SampleTime = 27, RunStatus = 4,
        Distances = Enumerable.Range(1, 1000).ToArray(), Intensities = Enumerable.Range(3000, 1000).ToArray()
    };

    /// <summary>
    /// Port 0 lets the operating system pick a free port, which Port reads back for Open.
    /// </summary>
    readonly UdpClient radar = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
    readonly Radar_Driver driver = new Radar_Driver();
    IPEndPoint driverEndPoint;

    int Port => ((IPEndPoint)radar.Client.LocalEndPoint).Port;

    byte[] Start()
    {
        // Receive throws after 3000 ms instead of hanging if the driver never sends.
        radar.Client.ReceiveTimeout = 3000;
        Assert.True(driver.Open("127.0.0.1", Port));
        Assert.True(driver.StartMeasureData());
        return radar.Receive(ref driverEndPoint);
    }

    void Send(IEnumerable<byte[]> pkgs)
    {
        foreach (byte[] pkg in pkgs)
        {
            radar.Send(pkg, pkg.Length, driverEndPoint);
        }
    }

    public void Dispose() => radar.Dispose();

    [Fact]
    public void Open_TakesAnIpAddress()
    {
        Assert.True(driver.Open("127.0.0.1", Port));
        Assert.False(new Radar_Driver().Open("not-an-ip", Port));
    }

    [Fact]
    public void StartMeasureData_SendsStartScanAfterOpen()
    {
        // Before Open there is nowhere to send, so false is expected.
        Assert.False(driver.StartMeasureData());
        Assert.Equal(new byte[] { 0xFE, 0x5A, 0xA5, 0x55, 0x00, 0x02, 0x01, 0x01 }, Start());
    }

    [Fact]
    public void GetDistance_GathersOneWholeFrameAndSkipsBadSubPackages()
    {
        Start();
        // one-sub-package frames, that would end the read at once if they were taken
        byte[] wrongCheckSum = FakeRadar.BuildFrame(new Scan(), 5)[0];
        wrongCheckSum[6] ^= 0xFF;
        byte[] cutShort = FakeRadar.BuildFrame(new Scan(), 6)[0][..^1];
        // 1000 distances give two distance sub-packages plus info; SkipLast(1) drops the info, so
        // frame 7 never completes.
        List<byte[]> unfinished = FakeRadar.BuildFrame(new Scan { Distances = scan.Intensities }, 7);
        Send(new[] { wrongCheckSum, cutShort }.Concat(unfinished.SkipLast(1)).Concat(FakeRadar.BuildFrame(scan, 8)));

        int[] distances = driver.GetDistance(out bool ok);
        Assert.True(ok);
        Assert.Equal(scan.Distances, distances);
        Assert.Equal(8, driver.CurTotalNum);

        // Nothing more is sent, so a second read gets no frame and must give null with ok false.
        distances = driver.GetDistance(out ok);
        Assert.False(ok);
        Assert.Null(distances);
    }

    [Fact]
    public void GetDistanceIntensity_ReplacesArraysTooSmall()
    {
        Start();
        Send(FakeRadar.BuildFrame(scan, 1));
        // Length-1 arrays are smaller than the 1000 points, so passing the checks proves the
        // driver replaced them through ref.
        int[] distances = new int[1];
        int[] intensitys = new int[1];
        Assert.True(driver.GetDistanceIntensity(ref distances, ref intensitys));
        Assert.Equal(scan.Distances, distances);
        Assert.Equal(scan.Intensities, intensitys);
    }

    [Fact]
    public void Information_IsReadFromTheLastSubPackage()
    {
        Start();
        Send(FakeRadar.BuildFrame(scan, 1));
        driver.GetDistance(out bool ok);
        Assert.True(ok);
        Assert.Equal("BR-LR100", driver.ModelNumber);
        Assert.Equal("SN2026120001", driver.SerialNumber);
        // The four-character version text is expected back with a dot between each character.
        Assert.Equal("1.2.0.4", driver.SoftWareVersion);
        Assert.Equal("0.3.0.1", driver.HardWareVersion);
        // AngleResolution 2 in units of 1/8 degree gives 2 / 8 = 0.25 degrees.
        Assert.Equal(0.25, driver.AngResolution);
        Assert.Equal(8, driver.AngleResolutionUnit);
        Assert.Equal(1000, driver.PointsCount);
        Assert.Equal(50, driver.ScanTime);
        Assert.Equal(27, driver.SampleTime);
        Assert.Equal(4, driver.RunState);
        Assert.Equal(4, driver.RunStatus);
    }
}
