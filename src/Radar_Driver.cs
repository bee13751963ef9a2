/*
 * Drives a radar sensor over UDP and turns its multi-datagram frames into arrays of distance and
 * intensity values. Open connects the client and StartMeasureData sends the start command; after
 * that, GetDistance or GetDistanceIntensity is called repeatedly, each blocking until one complete
 * frame is assembled. Sub-packets are validated, then stored in the sensorPkgs slot named by their
 * sub-packet index. A frame counts as complete when every slot up to the sub-packet count holds
 * the same frame counter. The last sub-packet of the frame is copied into ExtraInfo, which the
 * read-only properties decode, so they reflect the most recently assembled frame and read zeros
 * before any frame arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace BelteRen
{
    /// <summary>
    /// Holds one received sub-packet between datagrams, so a frame can be rebuilt from sub-packets
    /// that arrive one at a time.
    /// </summary>
    class SensorPkg
    {
        public byte SubPkgCount;
        public byte SubPkgNum;
        public byte DataType;
        /// <summary>
        /// Number of valid payload bytes in Data; Data is reused across frames and only grows, so
        /// its Length can exceed this.
        /// </summary>
        public int DataLen;
        public byte[] Data;
        /// <summary>
        /// Frame counter of the datagram last stored here; -1 marks a slot never filled, which
        /// cannot match a received counter (0 to 65535).
        /// </summary>
        public int TotalNum = -1;
    }

    /// <summary>
    /// Keeps the socket, the sub-packet slots and the latest info block as shared state; the two
    /// frame-reading methods both overwrite sensorPkgs, ExtraInfo and curTotalNum.
    /// </summary>
    public class Radar_Driver
    {
        /// <summary>
        /// 创建Radar核心变量
        /// </summary>
        const int maxSubPkgCount = 20;
        const int maxDataLen = 1460;

        /// <summary>
        /// Byte offsets in each received datagram: 16-bit big-endian length at 4-5, XOR checksum at
        /// 6, command type at 7, 16-bit frame counter at 8-9, sub-packet count at 10, sub-packet
        /// index at 11, payload type at 12, 16-bit payload length at 13-14, payload from 15; bytes
        /// 0-3 are not inspected.
        /// </summary>
        const int lenthIndex = 4;
        const int checkSumIndex = 6;
        const int cmdTypeIndex = 7;
        const int totalNumIndex = 8;
        const int subPkgCountIndex = 10;
        const int subPkgNumIndex = 11;
        const int dataTypeIndex = 12;
        const int dataLenIndex = 13;
        const int dataIndex = 15;

        /// <summary>
        /// Frame counter of the last frame assembled by either read method.
        /// </summary>
        private int curTotalNum;
        /// <summary>
        /// Offsets below are relative to the start of ExtraInfo, that is the payload of a frame's
        /// last sub-packet; several share a position (86, 87, 91).
        /// </summary>
        const int extraInfoOffset = 0;
        const int extraInfoTypeIndex = 0 + extraInfoOffset;
        const int extraInfoSerialNumberIndex = 40 + extraInfoOffset;
        const int extraInfoAngResolutionIndex = 72 + extraInfoOffset;
        const int extraInfoPointCountIndex = 76 + extraInfoOffset;
        const int extraInfoSoftVersionIndex = 78 + extraInfoOffset;
        const int extraInfoHardVersionIndex = 82 + extraInfoOffset;
        const int extraInfoRunStatusIndex = 86 + extraInfoOffset;
        const int extraInfoAngleResolutionUnitIndex = 87 + extraInfoOffset;
        const int extraInfoScanTimeIndex = 91 + extraInfoOffset;
        const int extraInfoSampleTimeIndex = 97 + extraInfoOffset;
        const int extraInfoHasIntensityIndex = 86 + extraInfoOffset;
        const int extraInfoSendStatus = 87 + extraInfoOffset;
        const int extraInfoRecvStatus = 91 + extraInfoOffset;
        const int extraInfoDistUnitIndex = 107 + extraInfoOffset;

        /// <summary>
        /// Command datagram sent verbatim by StartMeasureData.
        /// </summary>
        byte[] bStartScan = new byte[] { 0xFE, 0x5A, 0xA5, 0x55, 0x00, 0x02, 0x01, 0x01 };


        private UdpClient udpConnect;       //UDP通信工具
        private IPEndPoint ipRemoteEndPoint;//UDP通信对象：存储IP和端口对象
        private byte[] dataReceived;        //UDP通信工具收到的数据


        private string modelNumber;     //雷达设备的型号
        private string serialNumber;    //雷达设备的出厂序列号
        private string softWareVersion;  //雷达设备的软件版本（7段数字）
        private string hardWareVersion; //雷达设备的硬件版本（7段数字）

        private int angleResolutionUnit;    //雷达设备的角度分辨率的单位，如单位是千分之一度，那么该数字为1000
        private int scanTime;               //雷达设备的扫描时间，单位ms，毫秒，如扫描时间为10ms，那么该数字为10ms
        private int sampleTime;             //雷达设备的采样时间，单位us，微秒，如采样时间为27.78us，那么该数字为27us，类型int，无法显示小数点

        //距离缓存
        int firstStepIndex = 0;
        int lastStepIndex = 29999;
        int[] LocalDistances = new int[30000];
        int[] LocalIntensitys = new int[30000];
        int maxDistance = 999999;

        double angResolution = 0.2;       //雷达设备的角度分辨率
        int pointsCount = 1081;             //雷达设备的数据带数据的个数，假设周期内一个角度都能返回一个数据，那么pointsCount等于周期内测量的总个数

        int runStatus = 0;      //雷达的运行状态，（0：正常，1：测量失效，4：内部错误，200：初始化中，不可控制启停）
        int distanceUnit = 0;   //雷达设备的距离单位，如距离单位为0.1厘米，那么该数字为0.1

        /// <summary>
        /// Sub-packet slots indexed by sub-packet number; they persist across calls, so slots
        /// filled during an earlier call still count toward completeness.
        /// </summary>
        private List<SensorPkg> sensorPkgs = new List<SensorPkg>();

        /// <summary>
        /// Info block copied from the last sub-packet of each frame; starts as 128 zero bytes and
        /// is replaced by a larger array when a payload exceeds its length, never shrunk.
        /// </summary>
        byte[] ExtraInfo = new byte[128];

        /// <summary>
        /// Pre-creates 20 slots so sub-packet indices 0-19 can be stored before any growth happens.
        /// </summary>
        public Radar_Driver()
        {
            for (int i = 0; i < maxSubPkgCount; i++)
            {
                SensorPkg pkg = new SensorPkg();
                sensorPkgs.Add(pkg);
            }
        }

        /// <summary>
        /// Parses the address, connects a new UdpClient to it and returns false if parsing or
        /// connecting throws; it must succeed before any other call touches the socket.
        /// </summary>
        public bool Open(string strIp, int iPortNum)
        {
            try
            {
                IPAddress ipAddress = IPAddress.Parse(strIp);
                ipRemoteEndPoint = new IPEndPoint(ipAddress, iPortNum);
                udpConnect = new UdpClient();
                udpConnect.Connect(ipRemoteEndPoint);
                // A receive that waits longer than 3000 ms throws, which the read methods catch
                // and report as failure.
                udpConnect.Client.ReceiveTimeout = 3000;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when a client exists and the full command length was handed to Send;
        /// without a prior successful Open it returns false.
        /// </summary>
        public bool StartMeasureData()
        {
            bool bSuccessful = false;

            if (udpConnect != null)
            {
                if (udpConnect.Send(bStartScan, bStartScan.Length) == bStartScan.Length)
                {
                    bSuccessful = true;
                }
                else
                {
                    bSuccessful = false;
                }
            }
            else
            {
                bSuccessful = false;
            }



            return bSuccessful;
        }

        /// <summary>
        /// Adds every byte of the array into a byte, so the sum wraps modulo 256; for bytes 200 and
        /// 100 it returns 44.
        /// </summary>
        byte DoDataCheck(byte[] bDataToCheck, int iNumber)
        {
            byte sum = 0;

            for (int i = 0; i < bDataToCheck.Length; i++)
            {
                sum += bDataToCheck[i];
            }
            return sum;
        }

        /// <summary>
        /// Checks a datagram against its own header before any field is read or copied, so the
        /// later checksum loop and Array.Copy stay inside the array.
        /// </summary>
        private bool IsWellFormedSubPkg(byte[] pkg, bool firstRun)
        {
            // Anything shorter than 15 bytes cannot hold the full header and is rejected.
            if (pkg == null || pkg.Length < dataIndex)
            {
                return false;
            }
            // Header lengths are big-endian: bytes 0x01 and 0x2C give 300.
            int pkgLength = (pkg[lenthIndex] << 8) + pkg[lenthIndex + 1];
            int dataLen = (pkg[dataLenIndex] << 8) + pkg[dataLenIndex + 1];
            byte subPkgCount = pkg[subPkgCountIndex];
            byte subPkgNum = pkg[subPkgNumIndex];
            // The checksum loop reads up to index 5 + pkgLength and the copy reads dataIndex +
            // dataLen bytes; for a 315-byte datagram, pkgLength may be at most 309 and dataLen at
            // most 300.
            if (cmdTypeIndex + pkgLength - 1 > pkg.Length || dataIndex + dataLen > pkg.Length)
            {
                return false;
            }
            // A zero count or an index at or past the count cannot address a slot.
            if (subPkgCount == 0 || subPkgNum >= subPkgCount)
            {
                return false;
            }
            // On the first accepted datagram of a call the slot list may still grow, so a larger
            // count passes; afterwards counts beyond the list size are rejected.
            return firstRun || subPkgCount <= sensorPkgs.Count;
        }
        /// <summary>
        /// Reads status byte 86 of the latest info block on each access.
        /// </summary>
        public int RunStatus
        {
            get { runStatus = ExtraInfo[extraInfoRunStatusIndex]; return runStatus; }
        }
        /// <summary>
        /// Returns the live array, not a copy, so the next frame read changes what the caller sees.
        /// </summary>
        public byte[] RadarExtraInfo
        {
            get { return ExtraInfo; }
        }
        /// <summary>
        /// Sets and returns 1; the read methods multiply raw distances by the same value.
        /// </summary>
        public int DistanceUnit
        {
            get { distanceUnit = 1; return distanceUnit; }
        }
        public int CurTotalNum
        {
            get { return curTotalNum; }
            set { curTotalNum = value; }
        }

        /// <summary>
        /// Blocks until a full frame is assembled, then decodes its distance payloads; on any
        /// exception, including the receive timeout, it returns null with bSuccessful false.
        /// </summary>
        public int[] GetDistance(out bool bSuccessful)
        {
            try
            {
                bSuccessful = true;
                bool findStartOfNew = false;
                int pkgLength = 0;
                byte checkSum = 0;
                int totalNum = 0;
                byte subPkgCount = 0;
                byte subPkgNum = 0;
                byte dataType = 0;
                int dataLen = 0;

                int[] distances = null;

                // Allows the slot list to grow once per call, on the first datagram that passes
                // the checksum.
                bool firstRun = true;

                //先获取一帧完整数据
                while (!findStartOfNew)
                {
                    // Receive also overwrites ipRemoteEndPoint with the sender's endpoint.
                    dataReceived = udpConnect.Receive(ref ipRemoteEndPoint);
                    if (!IsWellFormedSubPkg(dataReceived, firstRun))
                    {
                        continue;                       //继续等包
                    }
                    // Re-reads the header fields already checked by IsWellFormedSubPkg.
                    pkgLength = (dataReceived[lenthIndex] << 8) + dataReceived[lenthIndex + 1];
                    totalNum = (dataReceived[totalNumIndex] << 8) + dataReceived[totalNumIndex + 1];
                    subPkgCount = dataReceived[subPkgCountIndex];
                    subPkgNum = dataReceived[subPkgNumIndex];
                    dataType = dataReceived[dataTypeIndex];
                    dataLen = (dataReceived[dataLenIndex] << 8) + dataReceived[dataLenIndex + 1];

                    // The checksum is the XOR of pkgLength - 1 bytes starting at the command type
                    // byte and must equal byte 6; with pkgLength 0 or 1 nothing is XORed and byte
                    // 6 must be 0.
                    checkSum = 0;


                    //查找或校验包头
                    for (int i = 0; i < pkgLength - 1; i++)
                    {
                        checkSum ^= dataReceived[cmdTypeIndex + i];
                    }

                    //校验错误
                    if (checkSum != dataReceived[checkSumIndex])
                    {
                        continue;                       //继续等包
                    }

                    //确保第一次执行的时候数组容器足够存储所有子包，为了减少循环判断，只有第一次分配才执行运算
                    if (firstRun)
                    {
                        firstRun = false;
                        // Adds empty slots so an index up to subPkgCount - 1 can be stored.
                        if (sensorPkgs.Count < subPkgCount)
                        {
                            for (int j = sensorPkgs.Count; j < subPkgCount; j++)
                            {
                                sensorPkgs.Add(new SensorPkg());
                            }
                        }
                    }

                    //记录子包数据
                    sensorPkgs[subPkgNum].TotalNum = totalNum;
                    sensorPkgs[subPkgNum].SubPkgCount = subPkgCount;
                    sensorPkgs[subPkgNum].SubPkgNum = subPkgNum;
                    sensorPkgs[subPkgNum].DataType = dataType;
                    sensorPkgs[subPkgNum].DataLen = dataLen;
                    // Reuses the slot's buffer unless the payload is longer; stale bytes past
                    // DataLen are ignored by later reads.
                    if (sensorPkgs[subPkgNum].Data == null || sensorPkgs[subPkgNum].Data.Length < dataLen)
                    {
                        sensorPkgs[subPkgNum].Data = new byte[dataLen];
                    }

                    //拷贝传感器数据到子包
                    Array.Copy(dataReceived, dataIndex, sensorPkgs[subPkgNum].Data, 0, dataLen);

                    //检查完整性
                    bool bFinish = true;
                    // Complete when slots 0 to subPkgCount - 1 all carry the counter in slot 0;
                    // for count 3 with counters 42, 42, 41 it keeps waiting, and it finishes once
                    // slot 2 receives frame 42.
                    totalNum = sensorPkgs[0].TotalNum;
                    for (int x = 0; x < subPkgCount; x++)
                    {
                        if (sensorPkgs[x].TotalNum != totalNum)
                        {
                            bFinish = false;
                            break;
                        }
                    }

                    //未完成的继续等包
                    if (bFinish == false)
                    {
                        continue;
                    }

                    //拷贝扩展信息
                    if (sensorPkgs[subPkgCount - 1].DataLen > ExtraInfo.Length)
                    {
                        ExtraInfo = new byte[sensorPkgs[subPkgCount - 1].DataLen];
                    }
                    // The last sub-packet is taken as the info block whatever its payload type,
                    // and PointsCount and the other properties decode it.
                    Array.Copy(sensorPkgs[subPkgCount - 1].Data, ExtraInfo, sensorPkgs[subPkgCount - 1].DataLen);

                    bSuccessful = true;
                    findStartOfNew = true;
                }

                // Records which frame was just assembled, readable through CurTotalNum.
                curTotalNum = sensorPkgs[0].TotalNum;


                // The point count comes from big-endian bytes 76-77 of the info block just copied,
                // sizing the result array.
                pointsCount = (ExtraInfo[extraInfoPointCountIndex] << 8) + ExtraInfo[extraInfoPointCountIndex + 1];
                distanceUnit = 1;
                distances = new int[pointsCount];
                int alredayGetPointsCount = 0;

                for (int i = 0; i < subPkgCount; i++)
                {
                    if (sensorPkgs[i].DataType == 1)//代表这个包是数据包
                    {
                        // Walks payload type 1 sub-packets in index order, two bytes per point,
                        // until pointsCount values are filled; an odd trailing byte is skipped and
                        // points not received stay 0.
                        for (int j = 0; j + 1 < sensorPkgs[i].DataLen && alredayGetPointsCount < distances.Length; j += 2)
                        {
                            // Samples are little-endian, unlike the header: bytes 0x10 and 0x27
                            // give 10000.
                            distances[alredayGetPointsCount] = (sensorPkgs[i].Data[j] + (sensorPkgs[i].Data[j + 1] << 8)) * distanceUnit;//距离单位
                            alredayGetPointsCount++;
                        }
                    }
                }

                return distances;
            }
            catch (Exception)
            {
                // Also reached when Open never succeeded, because the receive then runs on a null
                // client.
                bSuccessful = false;
                return null;
            }
        }

        /// <summary>
        /// Same frame assembly as GetDistance, then fills distances from type 1 payloads and
        /// intensities from type 2 payloads; returns false and sets both arrays to null on any
        /// exception.
        /// </summary>
        public bool GetDistanceIntensity(ref int[] distances, ref int[] intensitys)
        {
            try
            {
                //先获取一帧完整数据
                bool findStartOfNew = false;
                int pkgLength = 0;
                // XOR of bytes cannot exceed 255, so the wider type compares the same as the byte
                // version.
                ushort checkSum = 0;
                int totalNum = 0;
                byte subPkgCount = 0;
                byte subPkgNum = 0;
                byte dataType = 0;
                int dataLen = 0;
                bool firstRun = true;
                while (!findStartOfNew)
                {
                    dataReceived = udpConnect.Receive(ref ipRemoteEndPoint);
                    if (!IsWellFormedSubPkg(dataReceived, firstRun))
                    {
                        continue;                       //继续等包
                    }
                    pkgLength = (dataReceived[lenthIndex] << 8) + dataReceived[lenthIndex + 1];
                    totalNum = (dataReceived[totalNumIndex] << 8) + dataReceived[totalNumIndex + 1];
                    subPkgCount = dataReceived[subPkgCountIndex];
                    subPkgNum = dataReceived[subPkgNumIndex];
                    dataType = dataReceived[dataTypeIndex];
                    dataLen = (dataReceived[dataLenIndex] << 8) + dataReceived[dataLenIndex + 1];

                    checkSum = 0;


                    //查找或校验包头
                    for (int i = 0; i < pkgLength - 1; i++)
                    {
                        checkSum ^= dataReceived[cmdTypeIndex + i];
                    }

                    //校验错误
                    if (checkSum != dataReceived[checkSumIndex])
                    {
                        continue;                       //继续等包
                    }

                    //确保第一次执行的时候数组容器足够存储所有子包，为了减少循环判断，只有第一次分配才执行运算
                    if (firstRun)
                    {
                        firstRun = false;
                        if (sensorPkgs.Count < subPkgCount)
                        {
                            for (int j = sensorPkgs.Count; j < subPkgCount; j++)
                            {
                                sensorPkgs.Add(new SensorPkg());
                            }
                        }
                    }

                    //记录子包数据
                    sensorPkgs[subPkgNum].TotalNum = totalNum;
                    sensorPkgs[subPkgNum].SubPkgCount = subPkgCount;
                    sensorPkgs[subPkgNum].SubPkgNum = subPkgNum;
                    sensorPkgs[subPkgNum].DataType = dataType;
                    sensorPkgs[subPkgNum].DataLen = dataLen;
                    if (sensorPkgs[subPkgNum].Data == null || sensorPkgs[subPkgNum].Data.Length < dataLen)
                    {
                        sensorPkgs[subPkgNum].Data = new byte[dataLen];
                    }

                    //拷贝传感器数据到子包
                    Array.Copy(dataReceived, dataIndex, sensorPkgs[subPkgNum].Data, 0, dataLen);

                    //检查完整性
                    bool bFinish = true;
                    totalNum = sensorPkgs[0].TotalNum;
                    for (int x = 0; x < subPkgCount; x++)
                    {
                        if (sensorPkgs[x].TotalNum != totalNum)
                        {
                            bFinish = false;
                            break;
                        }
                    }

                    //未完成的继续等包
                    if (bFinish == false)
                    {
                        continue;
                    }

                    //拷贝扩展信息
                    if (sensorPkgs[subPkgCount - 1].DataLen > ExtraInfo.Length)
                    {
                        ExtraInfo = new byte[sensorPkgs[subPkgCount - 1].DataLen];
                    }
                    Array.Copy(sensorPkgs[subPkgCount - 1].Data, ExtraInfo, sensorPkgs[subPkgCount - 1].DataLen);

                    findStartOfNew = true;
                }

                curTotalNum = sensorPkgs[0].TotalNum;
                pointsCount = (ExtraInfo[extraInfoPointCountIndex] << 8) + ExtraInfo[extraInfoPointCountIndex + 1];
                distanceUnit = 1;
                int alredayGetDistancesCount = 0;
                int alredayGetIntensityCount = 0;

                // Reuse depends only on distances being non-null and long enough; intensitys is
                // then reused without its own check. Reused arrays are not cleared, so entries
                // past the filled count keep earlier values.
                if (distances == null || distances.Length < pointsCount)
                {
                    distances = new int[pointsCount];
                    intensitys = new int[pointsCount];
                }

                for (int i = 0; i < subPkgCount; i++)
                {
                    if (sensorPkgs[i].DataType == 1)//代表这个包是数据包
                    {
                        for (int j = 0; j + 1 < sensorPkgs[i].DataLen && alredayGetDistancesCount < distances.Length; j += 2)
                        {
                            distances[alredayGetDistancesCount] = (sensorPkgs[i].Data[j] + (sensorPkgs[i].Data[j + 1] << 8)) * distanceUnit;//距离单位
                            alredayGetDistancesCount++;
                        }
                    }
                    else if (sensorPkgs[i].DataType == 2)//代表这个包是反射数据包
                    {
                        // Intensity samples use the same little-endian pairs as distances but are
                        // not scaled; the loop stops at intensitys.Length.
                        for (int j = 0; j + 1 < sensorPkgs[i].DataLen && alredayGetIntensityCount < intensitys.Length; j += 2)
                        {
                            intensitys[alredayGetIntensityCount] = (sensorPkgs[i].Data[j] + (sensorPkgs[i].Data[j + 1] << 8));
                            alredayGetIntensityCount++;
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
                // Replaces the caller's arrays, so a later call allocates fresh ones.
                intensitys = null;
                distances = null;
                return false;
            }
        }

        /// <summary>
        /// Treats info bytes 0-39 as one character per byte, stopping at the first zero; before any
        /// frame it returns an empty string.
        /// </summary>
        public string ModelNumber
        {
            get
            {
                modelNumber = "";
                for (int i = 0; i < extraInfoSerialNumberIndex; i++)
                {
                    if (ExtraInfo[i] == 0) break;
                    modelNumber += ((char)ExtraInfo[i]).ToString();
                }
                return modelNumber;
            }
        }

        /// <summary>
        /// Same decoding over bytes 40-71.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                serialNumber = "";
                for (int i = extraInfoSerialNumberIndex; i < extraInfoAngResolutionIndex; i++)
                {
                    if (ExtraInfo[i] == 0) break;
                    serialNumber += ((char)ExtraInfo[i]).ToString();
                }

                return serialNumber;
            }
        }

        public double AngResolution
        {
            get
            {
                // Both values are 32-bit big-endian; a first byte of 0x80 or above makes the
                // result negative.
                angResolution = (ExtraInfo[extraInfoAngResolutionIndex] << 24) + (ExtraInfo[extraInfoAngResolutionIndex + 1] << 16) + (ExtraInfo[extraInfoAngResolutionIndex + 2] << 8) + ExtraInfo[extraInfoAngResolutionIndex + 3];
                angleResolutionUnit = (ExtraInfo[extraInfoAngleResolutionUnitIndex] << 24) + (ExtraInfo[extraInfoAngleResolutionUnitIndex + 1] << 16) + (ExtraInfo[extraInfoAngleResolutionUnitIndex + 2] << 8) + ExtraInfo[extraInfoAngleResolutionUnitIndex + 3];
                // Raw 250 over unit 1000 gives 0.25; a zero unit makes this Infinity or NaN rather
                // than throwing, as it is floating-point division.
                angResolution = angResolution / angleResolutionUnit;
                return angResolution;
            }
        }



        /// <summary>
        /// Same big-endian decoding of bytes 76-77 that the read methods use to size their arrays.
        /// </summary>
        public int PointsCount
        {
            get
            {
                pointsCount = (ExtraInfo[extraInfoPointCountIndex] << 8) + ExtraInfo[extraInfoPointCountIndex + 1];
                return pointsCount;
            }
        }

        public string SoftWareVersion
        {
            get
            {
                softWareVersion = "";
                for (int i = extraInfoSoftVersionIndex; i < extraInfoHardVersionIndex; i++)
                {
                    softWareVersion += ((char)ExtraInfo[i]).ToString();
                    if (i < extraInfoSoftVersionIndex + 3)
                    {
                        softWareVersion += ".";
                    }
                }

                return softWareVersion;
            }
        }

        /// <summary>
        /// Same formatting over bytes 82-85.
        /// </summary>
        public string HardWareVersion
        {
            get
            {
                hardWareVersion = "";
                for (int i = extraInfoHardVersionIndex; i < extraInfoHardVersionIndex + 4; i++)
                {
                    hardWareVersion += ((char)ExtraInfo[i]).ToString();
                    if (i < extraInfoHardVersionIndex + 3)
                    {
                        hardWareVersion += ".";
                    }
                }

                return hardWareVersion;
            }

        }

        /// <summary>
        /// Reads the same byte 86 as RunStatus.
        /// </summary>
        public int RunState
        {
            get
            {
                runStatus = ExtraInfo[extraInfoRunStatusIndex];
                return runStatus;
            }
        }

        /// <summary>
        /// The divisor used by AngResolution, decoded from big-endian bytes 87-90.
        /// </summary>
        public int AngleResolutionUnit
        {
            get
            {
                angleResolutionUnit = (ExtraInfo[extraInfoAngleResolutionUnitIndex] << 24) + (ExtraInfo[extraInfoAngleResolutionUnitIndex + 1] << 16) + (ExtraInfo[extraInfoAngleResolutionUnitIndex + 2] << 8) + ExtraInfo[extraInfoAngleResolutionUnitIndex + 3];
                return angleResolutionUnit;
            }
        }

        /// <summary>
        /// 32-bit big-endian value at bytes 91-94 of the info block.
        /// </summary>
        public int ScanTime
        {
            get
            {
                scanTime = (ExtraInfo[extraInfoScanTimeIndex] << 24) + (ExtraInfo[extraInfoScanTimeIndex + 1] << 16) + (ExtraInfo[extraInfoScanTimeIndex + 2] << 8) + ExtraInfo[extraInfoScanTimeIndex + 3];
                return scanTime;
            }
        }

        /// <summary>
        /// 32-bit big-endian value at bytes 97-100 of the info block.
        /// </summary>
        public int SampleTime
        {
            get
            {
                sampleTime = (ExtraInfo[extraInfoSampleTimeIndex] << 24) + (ExtraInfo[extraInfoSampleTimeIndex + 1] << 16) + (ExtraInfo[extraInfoSampleTimeIndex + 2] << 8) + ExtraInfo[extraInfoSampleTimeIndex + 3];
                return sampleTime;
            }
        }
    }
}
