// FakeRadar: a stand-in for the radar device, not the radar itself. No machine here has the device,
// so this small program plays it on 127.0.0.1: it waits for the start-scan command that
// Radar_Driver.StartMeasureData sends, then sends the scan read from a file as one frame every scan time.
// Run: dotnet run --project stubs/FakeRadar -- PORT SCANFILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BelteRen
{
    /// <summary>
    /// 一次扫描：雷达信息和距离、反射强度
    /// </summary>
    public class Scan
    {
        public string Model = "";
        public string Serial = "";
        public string Software = "";
        public string Hardware = "";
        public int AngleResolution;     //单位为 1/Unit 度
        public int Unit;
        public int ScanTime;            //ms
        public int SampleTime;          //us
        public int RunStatus;
        public int[] Distances = new int[0];
        public int[] Intensities = new int[0];

        //每行 "名称 值…"
        public static Scan Load(string path)
        {
            Scan scan = new Scan();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Trim().Split(' ', 2);
                string value = parts.Length > 1 ? parts[1].Trim() : "";
                switch (parts[0])
                {
                    case "": break;
                    case "model": scan.Model = value; break;
                    case "serial": scan.Serial = value; break;
                    case "software": scan.Software = value; break;
                    case "hardware": scan.Hardware = value; break;
                    case "angleresolution": scan.AngleResolution = int.Parse(value); break;
                    case "unit": scan.Unit = int.Parse(value); break;
                    case "scantime": scan.ScanTime = int.Parse(value); break;
                    case "sampletime": scan.SampleTime = int.Parse(value); break;
                    case "runstatus": scan.RunStatus = int.Parse(value); break;
                    case "distances": scan.Distances = Numbers(value); break;
                    case "intensities": scan.Intensities = Numbers(value); break;
                    default: throw new FormatException(path + ": unknown line '" + parts[0] + "'");
                }
            }
            return scan;
        }

        static int[] Numbers(string value)
        {
            return value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }
    }

    public class FakeRadar
    {
        const int maxValuesPerPkg = 730;   //1460 字节
        static readonly byte[] bStartScan = new byte[] { 0xFE, 0x5A, 0xA5, 0x55, 0x00, 0x02, 0x01, 0x01 };

        /// <summary>
        /// 一帧的子包：距离包，反射强度包，最后一个信息包
        /// </summary>
        public static List<byte[]> BuildFrame(Scan scan, int totalNum)
        {
            List<(byte, byte[])> datas = new List<(byte, byte[])>();
            AddValues(datas, 1, scan.Distances);
            AddValues(datas, 2, scan.Intensities);
            datas.Add((3, InfoBlock(scan)));

            List<byte[]> pkgs = new List<byte[]>();
            for (int i = 0; i < datas.Count; i++)
            {
                (byte dataType, byte[] data) = datas[i];
                byte[] pkg = new byte[15 + data.Length];
                pkg[0] = 0xFE; pkg[1] = 0x5A; pkg[2] = 0xA5; pkg[3] = 0x55;
                PutBigEndian(pkg, 4, 2, pkg.Length - 6);
                pkg[7] = 0x01;
                PutBigEndian(pkg, 8, 2, totalNum);
                pkg[10] = (byte)datas.Count;
                pkg[11] = (byte)i;
                pkg[12] = dataType;
                PutBigEndian(pkg, 13, 2, data.Length);
                data.CopyTo(pkg, 15);
                for (int j = 7; j < pkg.Length; j++)
                {
                    pkg[6] ^= pkg[j];
                }
                pkgs.Add(pkg);
            }
            return pkgs;
        }

        //16 位小端，每包最多 730 个
        static void AddValues(List<(byte, byte[])> datas, byte dataType, int[] values)
        {
            for (int start = 0; start < values.Length; start += maxValuesPerPkg)
            {
                byte[] data = new byte[2 * Math.Min(maxValuesPerPkg, values.Length - start)];
                for (int i = 0; i < data.Length / 2; i++)
                {
                    data[2 * i] = (byte)values[start + i];
                    data[2 * i + 1] = (byte)(values[start + i] >> 8);
                }
                datas.Add((dataType, data));
            }
        }

        static byte[] InfoBlock(Scan scan)
        {
            byte[] info = new byte[128];
            PutText(info, 0, 39, scan.Model);
            PutText(info, 40, 31, scan.Serial);
            PutBigEndian(info, 72, 4, scan.AngleResolution);
            PutBigEndian(info, 76, 2, scan.Distances.Length);
            PutText(info, 78, 4, scan.Software);
            PutText(info, 82, 4, scan.Hardware);
            info[86] = (byte)scan.RunStatus;
            PutBigEndian(info, 87, 4, scan.Unit);
            PutBigEndian(info, 91, 4, scan.ScanTime);
            PutBigEndian(info, 97, 4, scan.SampleTime);
            return info;
        }

        static void PutText(byte[] buffer, int index, int maxLength, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            Array.Copy(bytes, 0, buffer, index, Math.Min(bytes.Length, maxLength));
        }

        static void PutBigEndian(byte[] buffer, int index, int size, int value)
        {
            for (int i = 0; i < size; i++)
            {
                buffer[index + i] = (byte)(value >> (8 * (size - 1 - i)));
            }
        }

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: FakeRadar PORT SCANFILE");
                return 1;
            }
            Scan scan = Scan.Load(args[1]);
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, int.Parse(args[0])));
            Console.WriteLine("FakeRadar, a stand-in for the radar device, on " + udp.Client.LocalEndPoint + ": waiting for the start-scan command");

            IPEndPoint target = null;
            int totalNum = 0;
            while (true)
            {
                //等命令，开始后最多等一个扫描时间
                if (udp.Client.Poll(target == null ? -1 : scan.ScanTime * 1000, SelectMode.SelectRead))
                {
                    IPEndPoint from = null;
                    if (udp.Receive(ref from).SequenceEqual(bStartScan))
                    {
                        target = from;
                        Console.WriteLine("start-scan from " + from);
                    }
                    continue;
                }
                foreach (byte[] pkg in BuildFrame(scan, totalNum))
                {
                    udp.Send(pkg, pkg.Length, target);
                }
                totalNum = (totalNum + 1) & 0xFFFF;
            }
        }
    }
}
