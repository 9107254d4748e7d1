using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Management;

namespace RalvoNex
{
    public class SerialPort_Kernel
    {
        #region Variables
        [StructLayout(LayoutKind.Sequential)]
        private struct COMMTIMEOUTS
        {
            public int ReadIntervalTimeout;             // in milliseconds
            public int ReadTotalTimeoutMultiplier;      // in milliseconds
            public int ReadTotalTimeoutConstant;        // in milliseconds
            public int WriteTotalTimeoutMultiplier;     // in milliseconds
            public int WriteTotalTimeoutConstant;       // in milliseconds
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct DCB
        {					//Device Control Block
            public int DCBlength;				//Size, in bytes, of the Device Control Block
            public int BaudRate;          //current Baudrate
            // The flags share one 32-bit field, as the Win32 DCB packs them, from bit 0 up:
            // fBinary, fParity, fOutxCtsFlow, fOutxDsrFlow, fDtrControl (2 bits),
            // fDsrSensitivity, fTXContinueOnXoff, fOutX, fInX, fErrorChar, fNull,
            // fRtsControl (2 bits), fAbortOnError, then 17 reserved bits.
            public uint Flags;

            public UInt16 wReserved;            //not currently used
            public UInt16 XonLim;               //transmit XON threshold
            public UInt16 XoffLim;              //transmit XOFF threshold

            public byte ByteSize;               //number of bits/byte, 4-8
            public byte Parity;                 //0-4=None,Odd,Even,Mark,Space
            public byte StopBits;               //0,1,2 = 1, 1.5, 2

            public char XonChar;                //Tx and Rx XON character
            public char XoffChar;               //Tx and Rx XOFF character
            public char ErrorChar;              //error replacement character
            public char EofChar;                //end of input character
            public char EvtChar;                //received event character
            public UInt16 wReserved1;           //reserved; do not use 

        }
        #region OVERLAPPED
        private struct OVERLAPPED
        {
            public Int32 Internal;
            public Int32 InternalHigh;
            public Int32 Offset;
            public Int32 OffsetHigh;
            public Int32 hEvent;
        }
        #endregion

        #region Kernel Functions
        private const int OPEN_EXISTING = 3;
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint PURGE_TXABORT = 0x0001;  // Kill the pending/current writes to the comm port.
        private const uint PURGE_RXABORT = 0x0002;  // Kill the pending/current reads to the comm port.
        private const uint PURGE_TXCLEAR = 0x0004;  // Kill the transmit queue if there.
        private const uint PURGE_RXCLEAR = 0x0008;  // Kill the typeahead buffer if there.
        private const int MAXDWORD = 0x0fffffff;
        private const int INVALID_HANDLE_VALUE = -1;

        //API Functions
        [DllImport("kernel32.dll")]
        static extern int CreateFile(
            string lpFileName,			//FileName
            uint dwDesiredAccess,		//Access mode
            int dwShareMode,			//Share mode
            int lpSecurityAttributes,	//SecurityAttributes
            int dwCreationDisposition,	//How to create
            int dwFlagsAndAttributes,	//File attributes
            int hTemplateFile			//Handle to template file
            );
        [DllImport("kernel32.dll")]
        private static extern bool GetCommTimeouts(
                 int hFile,					// Handle to the communication device
                 ref COMMTIMEOUTS lpCommTimeouts   	// Pointer to the time-out values 
                 );
        [DllImport("kernel32.dll")]
        static extern bool GetCommState(
            int hFile,					//handle to communications device
            ref DCB lpDCB				//device-control block
            );
        [DllImport("kernel32.dll")]
        static extern bool SetCommState(
            int hFile,					//handle to communications device
            ref DCB lpDCB				//device-control block
            );
        [DllImport("kernel32.dll")]
        static extern bool SetCommTimeouts(
                 int hFile,					// Handle to the communication device
                 ref COMMTIMEOUTS lpCommTimeouts	// Pointer to the time-out values 
                 );
        [DllImport("kernel32.dll")]
        static extern bool PurgeComm(
                 int hFile,					// Handle to the communication device
                 uint dwFlags      		// Flags return immediately 
                 );
        [DllImport("kernel32.dll")]
        private static extern bool ReadFile(
            int hFile,					//handle to file
            Byte[] lpBuffer,				//data buffer
            int nNumberOfBytesToRead,	//number of bytes to read
            ref int lpNumberOfBytesRead,//number of bytes read
            ref OVERLAPPED lpOverlapped			//overlapped buffer
            );
        [DllImport("kernel32.dll")]
        static extern bool WriteFile(
            int hFile,					//handle to file
            Byte[] lpBuffer,				//data buffer
            int nNumberOfBytesToWrite,	//number of bytes to write
            ref int lpNumberOfBytesWritten,//number of bytes written
            ref OVERLAPPED lpOverlapped			//overlapped buffer
            );
        [DllImport("kernel32.dll")]
        static extern int GetFileSize(
            int hFile,					//handle to file
            int lpFileSizeHigh			//file size high bits
            );
        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(
            int hObject					//handle to object
            );
        #endregion

        #region Public Parameters
        public string PortName = "COM1";
        public int BaudRate = 9600;
        public byte DataBits = 8;
        public bool IsOpen = false;
        public int ReadBufferSize = 4096;
        public int ReadTimeout = 10;
        public int WriteBufferSize = 2048;
        public int WriteTimeout = 2000;
        public bool RtsEnable = false;
        public bool DtrEnable = false;
        public bool DiscardNull = false;
        public byte Parity = 0;
        public byte StopBits = 0;
        #endregion

        private int hComm = INVALID_HANDLE_VALUE;	//error handle
        private bool isRead;
        #endregion
        #region PublicFunctions
        /// <summary>
        /// Opens the port, applies timeouts and line settings, clears both queues, then starts the
        /// background reader. Failures are reported through ErrorReceived, not thrown, so callers
        /// check IsOpen afterwards.
        /// </summary>
        public void Open()
        {
            //DCB structure
            DCB dcbCommPort = new DCB();
            //COMMTIMEOUTS structure
            COMMTIMEOUTS ctoCommPort = new COMMTIMEOUTS();
            try
            {
                //OPEN THE COMM PORT.
                hComm = CreateFile("\\\\.\\" + PortName,
                    GENERIC_READ | GENERIC_WRITE,
                    0,
                    0,
                    OPEN_EXISTING,
                    0,
                    0);
                //IF THE PORT CANNOT BE OPENED, BAIL OUT.
                if (hComm == INVALID_HANDLE_VALUE)
                {
                    if (ErrorReceived != null)
                        ErrorReceived("Comm Port Can Not Be Opened");
                    return;
                }
                //the CommTimeOuts structure VALUES ARE POPULATED.
                GetCommTimeouts(hComm, ref ctoCommPort);
                // With a zero multiplier, each ReadFile returns at most ReadTimeout ms after the
                // call with whatever has arrived. For example, ReadTimeout 10 bounds one reader
                // loop pass at about 10 ms, even when nothing arrives.
                ctoCommPort.ReadTotalTimeoutConstant = ReadTimeout;
                ctoCommPort.ReadTotalTimeoutMultiplier = 0;
                ctoCommPort.WriteTotalTimeoutMultiplier = 0;
                ctoCommPort.WriteTotalTimeoutConstant = WriteTimeout;
                //THE CommTimeOuts STRUCTURE IS PASSED TO Win32 SO THE COMM TIMEOUTS ARE SET.
                SetCommTimeouts(hComm, ref ctoCommPort);
                //SET BaudRate, stop bits, etc...  
                dcbCommPort.DCBlength = Marshal.SizeOf(dcbCommPort);
                GetCommState(hComm, ref dcbCommPort);
                dcbCommPort.BaudRate = BaudRate;
                dcbCommPort.Parity = Parity;
                dcbCommPort.ByteSize = DataBits;
                dcbCommPort.StopBits = StopBits;
                dcbCommPort.Flags = (dcbCommPort.Flags & ~0x30u) | ((uint)Convert.ToInt16(DtrEnable) << 4);     //fDtrControl
                dcbCommPort.Flags = (dcbCommPort.Flags & ~0x3000u) | ((uint)Convert.ToInt16(RtsEnable) << 12);  //fRtsControl
                //The fNull member specifies whether null bytes are discarded. If this member is TRUE, null bytes are discarded when received.
                dcbCommPort.Flags = (dcbCommPort.Flags & ~0x800u) | ((uint)Convert.ToInt16(DiscardNull) << 11);
                SetCommState(hComm, ref dcbCommPort);
                // The queues are purged before the reader starts, so no stale bytes from before
                // the open reach DataReceived.
                DiscardBuffer();
                IsOpen = true;
                threadInit();
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return;
        }
        /// <summary>
        /// To Close The Serial Port.
        /// </summary>
        public void Close()
        {
            try
            {
                // Clearing isRead lets the reader loop end after its current Read, which the short
                // read timeout bounds. The 200 ms wait gives it time to end; Abort is only the
                // fallback.
                if (threadRead != null)
                {
                    isRead = false;
                    System.Threading.Thread.Sleep(200);
                    if (threadRead.IsAlive)
                        threadRead.Abort();
                }
                if (hComm != INVALID_HANDLE_VALUE)
                {
                    CloseHandle(hComm);
                    // The handle is let go, so later calls report the port not open instead of
                    // using a handle that may by then belong to another file. IsOpen only drops
                    // to false when a handle was held.
                    hComm = INVALID_HANDLE_VALUE;
                    IsOpen = false;
                }
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return;
        }

        public void Dispose()
        {
            Close();
        }
        /// <summary>
        /// Returns null when the port is not open or the read throws. It returns an empty array
        /// when the timeout passes with no data. The reader loop treats both as nothing received.
        /// </summary>
        public byte[] Read()
        {

            byte[] readBytes = null;
            byte[] readBuffer = null;
            readBytes = new byte[ReadBufferSize];
            try
            {

                if (hComm != INVALID_HANDLE_VALUE)
                {
                    //Create Overlapped Structure.
                    OVERLAPPED ovlCommPort = new OVERLAPPED();
                    int bytesRead = 0;
                    ReadFile(hComm, readBytes, ReadBufferSize, ref bytesRead, ref ovlCommPort);
                    // The result is trimmed to the bytes actually read. For example, 3 bytes
                    // arriving in a 4096-byte buffer give a 3-byte array.
                    readBuffer = new byte[bytesRead];
                    Array.Copy(readBytes, readBuffer, bytesRead);
                }
                else
                    if (ErrorReceived != null)
                        ErrorReceived("Comm Port Not Open");


            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return readBuffer;
        }
        /// <summary>
        /// Always sends exactly count bytes. Bytes past the end of the source stay zero. For
        /// example, a source of length 5 with offset 3 and count 4 copies 2 bytes and sends 4, the
        /// last two being 0.
        /// </summary>
        public int Write(byte[] buffer, int offset, int count)
        {
            Byte[] WriteBytes = new Byte[count];
            try
            {
                int index = 0;
                for (int i = offset; i < buffer.Length; i++)
                {
                    if (index >= count)
                    {
                        break;
                    }
                    else
                    {
                        WriteBytes[index] = buffer[i];
                        index++;
                    }
                }
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return Write(WriteBytes);
        }
        /// <summary>
        /// Returns the number of bytes the driver reports written, which is 0 when the port is not
        /// open or the call throws.
        /// </summary>
        public int Write(byte[] WriteBytes)
        {
            int bytesWritten = 0;
            try
            {
                if (hComm != INVALID_HANDLE_VALUE)
                {
                    OVERLAPPED ovlCommPort = new OVERLAPPED();
                    WriteFile(hComm, WriteBytes, WriteBytes.Length, ref bytesWritten, ref ovlCommPort);
                }
                else
                    if (ErrorReceived != null)
                        ErrorReceived("Comm Port Not Open");
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return bytesWritten;
        }
        public void DiscardInBuffer()
        {
            try
            {
                if (hComm != INVALID_HANDLE_VALUE)
                    PurgeComm(hComm, PURGE_RXCLEAR);
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return;
        }
        public void DiscardOutBuffer()
        {
            try
            {
                // TXABORT also cancels a write already in progress, not just queued data.
                if (hComm != INVALID_HANDLE_VALUE)
                    PurgeComm(hComm, PURGE_TXCLEAR | PURGE_TXABORT);
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return;
        }
        /// <summary>
        /// The trailing Read drains bytes that arrived between the purge and now, waiting up to
        /// ReadTimeout. When the port is not open, it raises "Comm Port Not Open".
        /// </summary>
        public void DiscardBuffer()
        {
            DiscardInBuffer();
            DiscardOutBuffer();
            Read();
        }

        /// <summary>
        /// Only acts when a handle is held. It waits 20 x 100 ms = 2 s between Close and Open so
        /// the driver can release the port. The return value reflects whether the reopen succeeded.
        /// </summary>
        public bool Reset()
        {
            try
            {
                if (hComm != INVALID_HANDLE_VALUE)
                {
                    Close();
                    for (int i = 0; i < 20; i++)
                        System.Threading.Thread.Sleep(100);
                    Open();
                }
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
            return IsOpen;
        }

        public static string[] GetPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        /// <summary>
        /// Lists COM ports whose PnP device ID carries the given vendor and product IDs. The
        /// comparison is exact and case-sensitive, so pass the 4 hex digits as they appear in the
        /// device ID.
        /// </summary>
        public static List<SerialPortInfo> GetPortNames(string VID, string PID)
        {
            string caption;
            string comName;
            string deviceID;
            string vid;
            string pid;
            var portinfos = new List<SerialPortInfo>();

            try
            {
                // ConfigManagerErrorCode = 0 limits the search to devices Windows reports as
                // working.
                var searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode = 0");
                var queryResults = searcher.Get();
                foreach (var queryObj in queryResults)
                {
                    try
                    {
                        caption = queryObj["Caption"].ToString();
                        // Serial devices show their port as "(COMn)" in the caption, for example
                        // "USB Serial Device (COM7)".
                        if (caption.Contains("(COM"))
                        {
                            deviceID = queryObj["PNPDeviceID"].ToString();
                            // The fixed offsets assume an ID shaped like
                            // "USB\VID_xxxx&PID_yyyy\...": the VID digits start at 8 and the PID
                            // digits at 17. Shorter IDs are skipped before Substring can throw.
                            if (deviceID.Length < 24)
                                continue;

                            vid = deviceID.Substring(8, 4);
                            pid = deviceID.Substring(17, 4);

                            if (vid == VID && pid == PID)
                            {
                                // Extracts the text between "(" and the last ")", for example
                                // "COM7". The description keeps everything before "(COM",
                                // including its trailing space.
                                comName = caption.Substring(caption.IndexOf("(COM") + 1, caption.LastIndexOf(')') - caption.IndexOf("(COM") - 1);
                                var deviceDescription = caption.Substring(0, caption.IndexOf("(COM"));
                                portinfos.Add(new SerialPortInfo(deviceDescription, comName));
                            }
                        }

                    }
                    catch
                    {

                    }
                }
                // The WMI objects are released now, not whenever the collector finds them.
                queryResults.Dispose();
                searcher.Dispose();
            }
            catch (Exception e)
            {
                // A query failure reaches the caller as ApplicationException carrying only the
                // original message.
                throw new ApplicationException(e.Message);
            }
            return portinfos;
        }

        #endregion
        #region Events
        public delegate void SerialDataReceivedEventHandler(object receiveData);
        public event SerialDataReceivedEventHandler DataReceived;

        public delegate void SerialPortErrorEventHandler(object errorMessage);
        public event SerialPortErrorEventHandler ErrorReceived;
        #endregion

        public struct SerialPortInfo
        {
            public string deviceCaption;
            public string deviceCOM;
            public SerialPortInfo(string cap, string comName)
            {
                deviceCaption = cap;
                deviceCOM = comName;
            }
        }


        #region Thread Methods
        private System.Threading.Thread threadRead;
        private void threadInit()
        {
            try
            {
                isRead = true;
                threadRead = new System.Threading.Thread(threadReadSub);
                // A background thread does not keep the process alive after the main window
                // closes.
                threadRead.IsBackground = true;
                threadRead.Priority = System.Threading.ThreadPriority.Lowest;
                threadRead.Start();
            }
            catch (Exception e)
            {
                if (ErrorReceived != null)
                    ErrorReceived(e.Message);
            }
        }
        private void threadReadSub()
        {
            byte[] Buffer = null;
            // Runs on the reader thread, so DataReceived and ErrorReceived handlers are invoked
            // off the UI thread and must marshal to touch controls.
            while (isRead)
            {
                try
                {
                    Buffer = Read();
                    if (Buffer != null && Buffer.Length > 0 && DataReceived != null)
                    {
                        DataReceived(Buffer);
                    }
                }
                catch (Exception e)
                {
                    if (ErrorReceived != null)
                        ErrorReceived(e.Message);
                }
            }
        } 
        #endregion

    }
}
