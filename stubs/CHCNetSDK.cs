// Stand-in for Hikvision's HCNetSDK and the NVR behind it, which can't be had here: the members
// and structs that SVM calls. It is one device with two analogue channels (1, 2) and two IP
// channels (33, 34, stream type 0). A login with an empty user name or password is refused; a
// download by time writes a placeholder file for the channel and time range asked for, and fails
// for a channel the device doesn't have.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace SVM
{
    public class CHCNetSDK
    {
        public const int NET_DVR_PASSWORD_ERROR = 1;
        public const int NET_DVR_CHANNEL_ERROR = 4;
        public const int NET_DVR_NOTLOGIN = 5;
        public const int NET_DVR_PARAMETER_ERROR = 17;
        public const uint NET_DVR_GET_IPPARACFG_V40 = 1062;
        public const uint NET_DVR_PLAYSTART = 1;

        private const byte AnalogChannels = 2, IPChannels = 2, StartDChan = 33;
        private static readonly object sync = new object();
        private static readonly HashSet<int> users = new HashSet<int>();
        private static readonly Dictionary<int, Download> downloads = new Dictionary<int, Download>();
        private static int nextHandle;
        [ThreadStatic] private static uint lastError;

        private class Download
        {
            public string File;
            public NET_DVR_PLAYCOND Condition;
            public int Position;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_DEVICEINFO_V30
        {
            public byte byChanNum;
            public byte byStartChan;
            public byte byIPChanNum;
            public byte byHighDChanNum;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_GET_STREAM_UNION
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 492)]
            public byte[] byUnion;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_STREAM_MODE
        {
            public byte byGetStreamType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] byRes;
            public NET_DVR_GET_STREAM_UNION uGetStream;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_IPCHANINFO
        {
            public byte byEnable;
            public byte byIPID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_IPPARACFG_V40
        {
            public uint dwSize;
            public uint dwGroupNum;
            public uint dwAChanNum;
            public uint dwDChanNum;
            public uint dwStartDChan;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] byAnalogChanEnable;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public NET_DVR_STREAM_MODE[] struStreamMode;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_TIME
        {
            public uint dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_PLAYCOND
        {
            public uint dwChannel;
            public NET_DVR_TIME struStartTime;
            public NET_DVR_TIME struStopTime;
        }

        /// <summary>
        /// Always succeeds here without setting anything up; the real NET_DVR_Init initialises the
        /// SDK and must be called before its other functions.
        /// </summary>
        public static bool NET_DVR_Init() => true;

        /// <summary>
        /// Ignores all three arguments and writes no log; the real call makes the SDK write its log
        /// files into strLogDir.
        /// </summary>
        public static bool NET_DVR_SetLogToFile(int nLogLevel, string strLogDir, bool bAutoDel) => true;

        public static uint NET_DVR_GetLastError() => lastError;

        private static bool Fail(uint error)
        {
            lastError = error;
            return false;
        }

        private static int Refuse(uint error)
        {
            lastError = error;
            return -1;
        }

        public static int NET_DVR_Login_V30(string sDVRIP, int wDVRPort, string sUserName, string sPassword, ref NET_DVR_DEVICEINFO_V30 lpDeviceInfo)
        {
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassword))
                return Refuse(NET_DVR_PASSWORD_ERROR);
            lpDeviceInfo = new NET_DVR_DEVICEINFO_V30 { byChanNum = AnalogChannels, byStartChan = 1, byIPChanNum = IPChannels };
            lock (sync)
            {
                users.Add(nextHandle);
                return nextHandle++;
            }
        }

        private static bool LoggedIn(int lUserID)
        {
            lock (sync) return users.Contains(lUserID) || Fail(NET_DVR_NOTLOGIN);
        }

        public static bool NET_DVR_GetDVRConfig(int lUserID, uint dwCommand, int lChannel, IntPtr lpOutBuffer, uint dwOutBufferSize, ref uint lpBytesReturned)
        {
            if (!LoggedIn(lUserID)) return false;
            // Only the IP channel configuration command is answered here; the real SDK serves many
            // other configuration commands through this call.
            if (dwCommand != NET_DVR_GET_IPPARACFG_V40 || dwOutBufferSize < Marshal.SizeOf(typeof(NET_DVR_IPPARACFG_V40)))
                return Fail(NET_DVR_PARAMETER_ERROR);
            var config = new NET_DVR_IPPARACFG_V40
            {
                dwSize = dwOutBufferSize,
                dwAChanNum = AnalogChannels,
                dwDChanNum = IPChannels,
                dwStartDChan = StartDChan,
                byAnalogChanEnable = new byte[32],
                struStreamMode = new NET_DVR_STREAM_MODE[64]
            };
            for (var i = 0; i < AnalogChannels; i++) config.byAnalogChanEnable[i] = 1;
            for (var i = 0; i < 64; i++)
            {
                config.struStreamMode[i].byRes = new byte[3];
                config.struStreamMode[i].uGetStream.byUnion = new byte[492];
            }
            for (var i = 0; i < IPChannels; i++)
            {
                config.struStreamMode[i].uGetStream.byUnion[0] = 1; // byEnable: online
                config.struStreamMode[i].uGetStream.byUnion[1] = (byte)(i + 1); // byIPID
            }
            Marshal.StructureToPtr(config, lpOutBuffer, false);
            lpBytesReturned = dwOutBufferSize;
            return true;
        }

        private static bool HasChannel(uint channel) =>
            (channel >= 1 && channel <= AnalogChannels) || (channel >= StartDChan && channel < StartDChan + IPChannels);

        public static int NET_DVR_GetFileByTime_V40(int lUserID, string sSavedFileName, ref NET_DVR_PLAYCOND pDownloadCond)
        {
            if (!LoggedIn(lUserID)) return -1;
            if (!HasChannel(pDownloadCond.dwChannel)) return Refuse(NET_DVR_CHANNEL_ERROR);
            lock (sync)
            {
                downloads.Add(nextHandle, new Download { File = sSavedFileName, Condition = pDownloadCond });
                return nextHandle++;
            }
        }

        private static string Text(NET_DVR_TIME t) =>
            $"{t.dwYear:0000}-{t.dwMonth:00}-{t.dwDay:00} {t.dwHour:00}:{t.dwMinute:00}:{t.dwSecond:00}";

        public static bool NET_DVR_PlayBackControl_V40(int lPlayHandle, uint dwControlCode, IntPtr lpInBuffer, uint dwInValueLen, IntPtr lpOutBuffer, ref uint lpOutValueLen)
        {
            Download download;
            lock (sync)
                if (!downloads.TryGetValue(lPlayHandle, out download) || dwControlCode != NET_DVR_PLAYSTART)
                    return Fail(NET_DVR_PARAMETER_ERROR);
            var c = download.Condition;
            // Writes the whole file at once when playback starts; the real SDK fetches the
            // recording from the device while progress is polled.
            File.WriteAllText(download.File, $"Placeholder clip of channel {c.dwChannel} from {Text(c.struStartTime)} to {Text(c.struStopTime)}\n");
            return true;
        }

        /// <summary>The progress in percent: each call moves it on by half, up to 100.</summary>
        public static int NET_DVR_GetDownloadPos(int lFileHandle)
        {
            lock (sync)
            {
                Download download;
                if (!downloads.TryGetValue(lFileHandle, out download)) return Refuse(NET_DVR_PARAMETER_ERROR);
                return download.Position = Math.Min(100, download.Position + 50);
            }
        }

        public static bool NET_DVR_StopGetFile(int lFileHandle)
        {
            lock (sync) return downloads.Remove(lFileHandle) || Fail(NET_DVR_PARAMETER_ERROR);
        }
    }
}
