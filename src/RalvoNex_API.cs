using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Timers;
using System.Threading;
using System.Globalization;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace RalvoNex
{
    /// <summary>
    /// RalvoNex API to communicate with Host device.
    /// </summary>
    public class RalvoNex_API
    {
        /// <summary>
        /// Indicate current connected status.
        /// </summary>
        public bool IsConnected
        {
            get { return _IsConnected; }
            set { _IsConnected = value; }
        }

        private System.Timers.Timer tmrConnect = null;
        private bool _IsConnected = false;

        /// <summary>
        /// triggered when connection successed.
        /// </summary>
        public event eventHandler OnConnected;

        /// <summary>
        /// triggered when serial port disconnected.
        /// </summary>
        public event eventHandler OnDisconnected;

        /// <summary>
        /// triggered when RF Packet received.
        /// </summary>
        public event eventHandler OnRFPacketLog;

        private Thread ThreadReceive = null;
        private Thread ThreadSend = null;
        // Set when bytes are queued for the receive thread or frames for the send thread. An
        // event stays set until its thread waits, so a wake that comes first is not lost.
        private AutoResetEvent wakeReceive = new AutoResetEvent(false);
        private AutoResetEvent wakeSend = new AutoResetEvent(false);
        private const int FRAME_HEADER = 0;
        private const int FRAME_LEN = 1;
        private const int FRAME_ID_LO = 2;
        private const int FRAME_ID_HI = 3;
        private const int FRAME_CMD = 4;
        private const int FRAME_PAYLOAD_INDEX = 5;
        /// <summary>
        /// this value is configurable..
        /// </summary>
        private const int MAX_PAYLOAD_LENGTH = 58;
        private List<byte[]> SendMatrix = new List<byte[]>();
        private bool IsRunThreadProcess = false;
        // Both queues are filled and emptied on different threads, so every call locks.
        private Queue queReceived = Queue.Synchronized(new Queue());
        private Queue queSend = Queue.Synchronized(new Queue());
        public delegate void msgHandler(String Message);
        public event msgHandler OnPC_Host;
        public event msgHandler OnHost_Slave;
        public event msgHandler OnErrorHandler;
        private String _COMport = "COM1";
        /// <summary>
        /// Going to connect COM port name.
        /// </summary>
        public String COMport { get { return _COMport; } }
        private SerialPort_Kernel serialPort = null;
        /// <summary>
        /// Constructor, automatically attempt to connect specified COM port.
        /// </summary>
        /// <param name="COMport">COM Port Name 'COM#' format</param>
        public RalvoNex_API(String COMport)
        {
            try
            {
                ConnectCOMport(COMport);
            }
            catch (Exception ex)
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("RalvoNex_API: " + ex.Message);
            }
        }
        public delegate void eventHandler(object sender);
        /// <summary>
        /// Connect specified COM port.
        /// </summary>
        /// <param name="COMname">COM Port Name 'COM#' format.</param>
        /// <returns></returns>
        public bool ConnectCOMport(String COMname)
        {
            _COMport = COMname;
            try
            {
                //發送接收緒推出
                if (ThreadSend != null) DisposeThread();
                if (tmrConnect != null) tmrConnect.Dispose();
                ThreadProcessInit();

                if (serialPort != null) serialPort.Dispose();
                serialPort = new SerialPort_Kernel();
                serialPort.PortName = COMname;
                serialPort.BaudRate = 9600;
                serialPort.DataBits = 8;
                serialPort.Parity = 0;      //None
                serialPort.StopBits = 0;    //One
                serialPort.DtrEnable = true;
                serialPort.RtsEnable = true;
                serialPort.DiscardNull = false;
                serialPort.DataReceived += new SerialPort_Kernel.SerialDataReceivedEventHandler(serialPort_DataReceived2);
                serialPort.ErrorReceived += new SerialPort_Kernel.SerialPortErrorEventHandler(serialPort_ErrorReceived);
                if (serialPort.IsOpen == false)
                {
                    serialPort.Open();
                    serialPort.WriteTimeout = 5000;
                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();
                }

                //啟動一個Timer，開始檢查連線狀態
                tmrConnect = new System.Timers.Timer(1000);
                tmrConnect.Elapsed += new ElapsedEventHandler(tmrConnect_Elapsed);
                tmrConnect.Start();

                return true;
            }
            catch (Exception ex)
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("Connect Error: " + ex.Message);
                return false;
            }
        }
        public void Dispose()
        {
            DisconnectCOMport();
        }
        /// <summary>
        /// Disconnect serial port.
        /// </summary>
        public void DisconnectCOMport()
        {
            _IsConnected = false;
            if (tmrConnect != null)
            {
                tmrConnect.Stop();
                tmrConnect.Dispose();
            }

            DisposeThread();

            queSend.Clear();
            queReceived.Clear();
            if (serialPort != null)
            {
                try
                {
                    if (serialPort.IsOpen == true)
                    {
                        serialPort.DiscardInBuffer();
                        serialPort.DiscardOutBuffer();
                    }
                    serialPort.Dispose();
                }
                catch (Exception ex)
                {
                    if (OnErrorHandler != null)
                        OnErrorHandler("Disconnect Error: " + ex.Message);
                }
                finally
                {
                    serialPort = null;
                    _COMport = "";
                }
            }
            if (OnDisconnected != null)
            {
                OnDisconnected(this);
            }
        }
        /// <summary>
        /// stop working thread.
        /// </summary>
        private void DisposeThread()
        {
            try
            {
                IsRunThreadProcess = false;

                // The worker threads are stopped by Abort, because both may be waiting for a
                // wake. The 100 ms pause gives the aborts time to take effect before Join.
                try { ThreadSend.Abort(); }
                catch { }
                try { ThreadReceive.Abort(); }
                catch { }
                Thread.Sleep(100);
                // Before the first connect both threads are null. Join then throws, and the catch
                // below reports it.
                ThreadSend.Join();
                ThreadReceive.Join();
            }
            catch (Exception ex)
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("DisposeThread : " + ex.Message);
            }
        }

        /// <summary>
        /// initialize working thread.
        /// </summary>
        private void ThreadProcessInit()
        {
            IsRunThreadProcess = true;
            //接收緒
            ThreadReceive = new Thread(ThreadReceiveSub);
            ThreadReceive.IsBackground = true;
            ThreadReceive.Priority = ThreadPriority.Normal;
            ThreadReceive.Start();
            //發送緒
            ThreadSend = new Thread(ThreadSendSub);
            ThreadSend.IsBackground = true;
            ThreadSend.Priority = ThreadPriority.AboveNormal;
            ThreadSend.Start();
        }
        /// <summary>
        /// Serial port connected successed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrConnect_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmrConnect.Stop();
            try
            {
                _IsConnected = true;
                if (OnConnected != null)
                    OnConnected(this);

                tmrConnect.Dispose();
            }
            catch { }
        }
        /// <summary>
        /// Function to detect USB COM port, WITHOUT open the COM port.
        /// </summary>
        /// <param name="comInfo">VID & PID to search.</param>
        /// <returns>returns list of structCOM_Info format.</returns>
        public static List<structCOM_Info> DetectUSB_COMport(structCOM_Info comInfo)
        {
            List<structCOM_Info> listResult = new List<structCOM_Info>();
            List<SerialPort_Kernel.SerialPortInfo> portInfos = SerialPort_Kernel.GetPortNames(comInfo.VID, comInfo.PID);
            foreach (SerialPort_Kernel.SerialPortInfo portInfo in portInfos)
            {
                listResult.Add(new structCOM_Info(comInfo.PID, comInfo.VID, portInfo.deviceCaption, portInfo.deviceCOM));
            }
            return listResult;
        }
        /// <summary>
        /// Used to identify whether this node already initialized or not.
        /// </summary>
        public void SendIdlePacket(UInt16 SlaveID)
        {
            SendSystemPacket(SlaveID, (byte)SerialFrame.SendIdlePacket,null,true);
        }
        /// <summary>
        /// Used to query whether client raw has data or not. eg. for check had key down.
        /// </summary>
        public void SendPollPacket(UInt16 SlaveID)
        {            
            SendSystemPacket(SlaveID, (byte)SerialFrame.SendPollPacket, null, true);
        }
        /// <summary>
        /// Enable receiving slave debug message.
        /// </summary>
        /// <param name="enable">Ture-> Enable debug; False -> Disable debug.</param>
        public void EnableDebug(bool enable)
        {
            if (enable == true)
            {
                SendSystemPacket(0, (byte)SerialFrame.SendEnableDebug, new byte[] { 1 }, true);
            }
            else
            {
                SendSystemPacket(0, (byte)SerialFrame.SendEnableDebug, new byte[] { 0 }, true);
            }
        }
        /// <summary>
        /// Send packet clear old address table. eg. for sure no unwait display correctly. For AP.
        /// </summary>
        public void SendClearAddressPacket()
        {            
            SendSystemPacket(0, (byte)SerialFrame.SendClearAddressPacket, null, true);
        }
        /// <summary>
        /// Send Client address packet for set specified display address for Client usage.
        /// </summary>
        /// <param name="ImageFile">Address for linked the file.</param>
        /// <param name="size">Target EPD panel size.</param>
        /// <param name="SlaveID">Slave ID.</param>
        public structImageInfo SendAddressPacket(UInt16 SlaveID, string ImageFile, enumPanelSize size)
        {
            structImageInfo imageInfo = new structImageInfo();
            try 
            {
                //轉成統一格式的BMP檔
                string sFilePath = ImageFile.Substring(0, ImageFile.Length - 4) + ".tmp";
                Bitmap bitmap = ConvertImageTo1bit(ImageFile, sFilePath, size);

                // SendMatrix is shared state. It holds the chunks of the most recent image only
                // until the next SendAddressPacket replaces them.
                SendMatrix.Clear();
                int Index = 0;

                //讀入BMP檔的Bytes寫入列表中
                byte[] tmpbuffer = GenSendBytes(sFilePath);

                // The frame is split into payloads of at most MAX_PAYLOAD_LENGTH (58) bytes. For
                // example, the 200x96 panel has 25*96 = 2400 bytes, which gives 41 full chunks
                // plus a last chunk of 22, so 42 packets.
                int LastLength = tmpbuffer.Length % MAX_PAYLOAD_LENGTH;
                int Count = tmpbuffer.Length / MAX_PAYLOAD_LENGTH;
                if (LastLength > 0) Count++;
                for (int i = 0; i < Count; i++)
                {
                    // The last chunk is sized LastLength. This holds only when the length is not
                    // an exact multiple of 58. If it is, LastLength is 0 and the final 58 bytes
                    // become an empty chunk. The 128x96 and 264x176 frames (1536 and 5808 bytes)
                    // do not divide evenly.
                    if (i < (Count - 1))
                    {
                        byte[] buffer = new byte[MAX_PAYLOAD_LENGTH];
                        Array.Copy(tmpbuffer, Index, buffer, 0, MAX_PAYLOAD_LENGTH);
                        SendMatrix.Add(buffer);
                        Index += MAX_PAYLOAD_LENGTH;
                    }
                    else
                    {
                        byte[] buffer = new byte[LastLength];
                        Array.Copy(tmpbuffer, Index, buffer, 0, LastLength);                        
                        SendMatrix.Add(buffer);
                    }
                }

                //建立Payload Data
                imageInfo.State = 0xFF;        //Auto Config
                imageInfo.SlaveID = SlaveID;
                imageInfo.PanelType = (byte)size;
                imageInfo.HORIZONTAL = (UInt16)bitmap.Width;
                imageInfo.VERTICAL = (UInt16)bitmap.Height;
                byte[] Payload = StructSerialize(imageInfo);

                //先發一個設定的SystemPacket, 通知Slave準備接收, reset address first address packet
                SendSystemPacket((UInt16)SendMatrix.Count, (byte)SerialFrame.SendAddressPacket, Payload, true);                
            }
            catch (Exception ex)
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("SendAddressPacket Error: " + ex.Message);
            }

            return imageInfo;
        }
        /// <summary>
        /// Converts the Image into 1Bit Image and save into Tag-specified BMP file you specified.
        /// </summary>
        /// <param name="ImageFilePath">Original PNG/BMP file</param>
        /// <param name="saveFilePath">Tag-specified BMP file you want to save.</param>
        /// <param name="Size">the target image size related to type of Tag.</param>
        /// <returns></returns>
        public static Bitmap ConvertImageTo1bit(String ImageFilePath, string saveFilePath, enumPanelSize Size)
        {
            Bitmap sourceImage = null;
            Bitmap ScaleMapTemp = null;
            Bitmap newImage = null;
            int SizeToX = 0;
            int SizeToY = 0;
            try
            {
                sourceImage = (Bitmap)RalvoNex_API.ReadImage(ImageFilePath);
                if (Size == enumPanelSize.EPD144)
                {
                    SizeToX = 128;
                    SizeToY = 96;
                }
                else if (Size == enumPanelSize.EPD20)
                {
                    SizeToX = 200;
                    SizeToY = 96;
                }
                else if (Size == enumPanelSize.EPD27)
                {
                    SizeToX = 264;
                    SizeToY = 176;
                }
                // Portrait images are turned to landscape before scaling, because every panel size
                // here is wider than it is tall.
                if (sourceImage.Height > sourceImage.Width) sourceImage.RotateFlip(RotateFlipType.Rotate270FlipNone);

                // An enumPanelSize not listed above leaves SizeToX and SizeToY at 0. The Bitmap
                // constructor then throws, the catch swallows it, and null is returned.
                ScaleMapTemp = new Bitmap(sourceImage, SizeToX, SizeToY);
                // The image is turned 180 degrees before packing. Together with the bottom-up row
                // order that GenSendBytes reads, this decides how the picture lands on the panel.
                ScaleMapTemp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                int xLength = ScaleMapTemp.Width;
                int yLength = ScaleMapTemp.Height;

                newImage = new Bitmap(xLength, yLength, PixelFormat.Format1bppIndexed);
                BitmapData newData = newImage.LockBits(
                    new Rectangle(0, 0, xLength, yLength),
                    ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);

                for (int y = 0; y < yLength; ++y)
                {
                    byte[] scanline = new byte[(xLength + 7) / 8];
                    for (int x = 0; x < xLength; ++x)
                    {
                        //判斷單色或灰階
                        if (ScaleMapTemp.GetPixel(x, y).GetBrightness() >= 0.5) scanline[x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                    // Each row is written at Scan0 + Stride*y, because the locked bitmap rows are
                    // padded to Stride. Only the (width+7)/8 meaningful bytes are copied.
                    Marshal.Copy(scanline, 0, (IntPtr)((Int64)newData.Scan0 + newData.Stride * y), scanline.Length);
                }
                newImage.UnlockBits(newData);

                newImage.Save(saveFilePath, ImageFormat.Bmp);
            }
            // Without the saved file the caller must not go on to read an older one.
            catch { newImage = null; }
            finally
            {
                if (sourceImage != null) sourceImage.Dispose();
                if (ScaleMapTemp != null) ScaleMapTemp.Dispose();
            }

            return newImage;
        }
        /// <summary>
        /// Read the 1Bit BMP file and copy its pixel rows to a byte array, without the row padding.
        /// </summary>
        public static byte[] GenSendBytes(string BMPfile)
        {
            int Width = 0;
            int Height = 0;
            byte[] tmpBytes;
            byte[] FrameBytes = null;
            int RowBytes = 0;  //bytes of one frame line, one bit a pixel
            List<byte> BitmapFramebytes = new List<byte>();            
            try
            {   //read bmp from the File system
                Bitmap bmp = (Bitmap)RalvoNex_API.ReadImage(BMPfile);
                Width = bmp.Width;
                Height = bmp.Height;
                bmp.Dispose();

                FileStream fs = new FileStream(BMPfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 8046);
                fs.Seek(0x3E, SeekOrigin.Begin);
                // The 1bpp BMP written by ConvertImageTo1bit is read raw from offset 0x3E (62): a
                // 14-byte file header, a 40-byte info header and a two-entry palette of 4 bytes
                // each. Everything after that is pixel rows.
                tmpBytes = new byte[fs.Length - 62];
                fs.Read(tmpBytes, 0, tmpBytes.Length);
                fs.Close();

                // Bytes kept per row are Width / 8 with no rounding up. Widths that are not a
                // multiple of 8 lose their last pixels. The panel widths 128, 200 and 264 all
                // divide by 8.
                RowBytes = Width / 8;  //how many array element a line
                // BMP rows are padded to a 4-byte boundary, and those pad bytes are skipped. For
                // example, width 200 gives 25 bytes per row and 3 pad bytes, so 28 per stored row.
                // Width 128 gives 16 bytes and no padding.
                int Padding = (4 - (RowBytes % 4)) % 4; //how many padding a line (it always four byte alignment)
                int tmpCnt = 0;
                // Rows are copied in file order. A BMP stores its rows bottom-up, so the first row
                // sent is the bottom row of the bitmap. This pairs with the 180 degree rotation
                // done before saving.
                for (int i = 0; i < Height; i++)
                {
                    for (int j = 0; j < RowBytes; j++)
                    {
                        BitmapFramebytes.Add(tmpBytes[tmpCnt]);
                        tmpCnt++;
                    }
                    tmpCnt += Padding;
                }
                FrameBytes = new byte[Height * RowBytes];
                for (int i = 0; i < BitmapFramebytes.Count; i++)
                {
                    FrameBytes[i] = BitmapFramebytes[i];                    
                }                                
            }
            catch (Exception)
            {
            }
            return FrameBytes;
        }       
        /// <summary>
        /// Declare dual panel coping action. Slave will copy the data from CopyID node.
        /// </summary>
        /// <param name="SlaveID">Target panel.</param>
        /// <param name="CopyID">Source ID for copy.</param>
        /// <param name="size">Display size.</param>
        public void SendCopyAddressPacket(UInt16 SlaveID, UInt16 CopyID, enumPanelSize size)
        {
            try
            {
                structCopyAddressPacket copyAddress = new structCopyAddressPacket();
                copyAddress.State = 0xFF;             //Auto Config
                copyAddress.SlaveID = SlaveID;
                copyAddress.PanelType = (byte)size;
                copyAddress.CopyID = CopyID;

                byte[] Payload = StructSerialize(copyAddress);
                SendSystemPacket(SlaveID, (byte)SerialFrame.SendCopyAddressPacket, Payload, true);
            }
            catch (Exception ex) 
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("SendCopyAddressPacket Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Convert the structure bytes. By passing the structure reference
        /// </summary>
        /// <param name="structObj">Any object should be pass in </param>
        /// <returns>return the btye format of input object</returns>
        private byte[] StructSerialize(object structObj)
        {
            // This relies on the struct's marshalled layout, which fixes the byte order and
            // packing of the payload sent.
            int rawsize = Marshal.SizeOf(structObj);
            byte[] rawdatas = new byte[rawsize];
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.StructureToPtr(structObj, buffer, false);
            Marshal.Copy(buffer, rawdatas, 0, rawsize);
            Marshal.FreeHGlobal(buffer);
            return rawdatas;
        }
        /// <summary>
        /// Send Client display data packet for set specified display content for Client usage.
        /// </summary>
        public void SendDataPacket(UInt16 SlaveID)
        {
            try
            {
                int cnt = 0;
                for (int i = 0; i < SendMatrix.Count; i++)
                {
                    // Only the last chunk wakes the sender. The byte count reported below counts
                    // every chunk.
                    if (i >= SendMatrix.Count - 1)
                    {//Last Packet had to send!
                        SendSystemPacket(SlaveID, (byte)SerialFrame.SendDataPacket, SendMatrix[i], true);
                    }
                    else
                    {
                        SendSystemPacket(SlaveID, (byte)SerialFrame.SendDataPacket, SendMatrix[i], false);
                    }
                    cnt += SendMatrix[i].Length;
                }
                if (OnPC_Host != null)
                    OnPC_Host("[Data] Total: " + SendMatrix.Count + " packets, " + cnt + " bytes.");
            }
            catch (Exception ex)
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("SendDataPacket Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Start to transform data to AP Program Label Slave.
        /// </summary>
        public void StartALPS()
        {            
            SendSystemPacket(0, (byte)SerialFrame.SendALPSPacket, null, true);
        }

        /// <summary>
        /// Host device show syn pulse.
        /// </summary>
        public void HostShow()
        {
            SendSystemPacket(0, (byte)SerialFrame.SendHostShowCmd, null, true);
        }

        /// <summary>
        /// Reset USB connection.
        /// </summary>
        /// <returns></returns>
        public bool ResetUSB()
        {
            //如果之前不存在通訊下，就忽略這個動作
            if (serialPort == null || _IsConnected == false) return false;

            try
            {
                if (serialPort != null)
                {
                    serialPort.DiscardInBuffer();
                    serialPort.DiscardOutBuffer();
                    serialPort.Close();
                    Thread.Sleep(500);
                    serialPort.Open();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        #region [Common Functions]
        /// <summary>
        /// 清除接收與發送緩衝區
        /// </summary>
        public void clear_ReceiveDatas()
        {
            lock (serialPort)
            {
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
            }

            lock (queReceived.SyncRoot)
            {
                queReceived.Clear();
            }
        }

        #endregion

        #region [RalvoNex API]
        /// <summary>
        /// Send command to read network id
        /// </summary>
        public void ReadNetworkID()
        {
            SendSystemPacket(0, Protocol.Read_NetworkID, null ,true);
        }
        /// <summary>
        /// Send command to write network id
        /// </summary>
        /// <param name="networkID">network id</param>
        public void WriteNetworkID(UInt16 networkID)
        {
            // Two-byte values go low byte first, the same order used for the frame address.
            SendSystemPacket(0, Protocol.Write_NetworkID, new byte[] { Low_UInt16(networkID), High_UInt16(networkID) }, true);
        }
        /// <summary>
        /// Send command to read AP slave id
        /// </summary>
        public void ReadSlaveID()
        {
            SendSystemPacket(0, Protocol.Read_SlaveID, null, true);
        }
        /// <summary>
        /// Send command to write Ap slave id
        /// </summary>
        /// <param name="slaveID">ap slave id</param>
        public void WriteSlaveID(UInt16 slaveID)
        {
            SendSystemPacket(0, Protocol.Write_SlaveID, new byte[] { Low_UInt16(slaveID), High_UInt16(slaveID) }, true);
        }
        /// <summary>
        /// Send command to read wireless channel
        /// </summary>
        public void ReadChannel()
        {
            SendSystemPacket(0, Protocol.Read_Channel, null, true);
        }
        /// <summary>
        /// Send command to write wireless channel
        /// </summary>
        /// <param name="channel">channel number</param>
        public void WriteChannel(byte channel)
        {
            SendSystemPacket(0, Protocol.Write_Channel, new byte[] { channel }, true);
        }
        /// <summary>
        /// Send command to read tx power
        /// </summary>
        public void ReadTX_Power()
        {
            SendSystemPacket(0, Protocol.Read_TX_Power, null, true);
        }
        /// <summary>
        /// Send command to write tx power
        /// </summary>
        /// <param name="power">tx power</param>
        public void WriteTX_Power(byte power)
        {
            SendSystemPacket(0, Protocol.Write_TX_Power, new byte[] { power }, true);
        }
        /// <summary>
        /// Send command to read encryption key
        /// </summary>
        public void ReadEncryptKey()
        {
            SendSystemPacket(0, Protocol.Read_EncryptKey, null, true);
        }
        /// <summary>
        /// Send command to write encryption key
        /// </summary>
        /// <param name="key">encryption key</param>
        public void WriteEncryptKey(string key)
        {
            // The key is padded with spaces to at least 16 characters. Longer keys are not cut, so
            // the payload can exceed 16 bytes. Encoding.Default is the system ANSI code page.
            if (key.Length < 16) key = key.PadRight(16);
            char[] sChar = key.ToCharArray();
            byte[] arrByte = System.Text.Encoding.Default.GetBytes(sChar);
            SendSystemPacket(0, Protocol.Write_EncryptKey, arrByte, true);
        }
        /// <summary>
        /// Send command to read slot time
        /// </summary>
        public void ReadSlotTime()
        {
            SendSystemPacket(0, Protocol.Read_SlotTime, null, true);
        }
        /// <summary>
        /// Send command to write slot time
        /// </summary>
        /// <param name="time">slot time</param>
        public void WriteSlotTime(byte time)
        {
            SendSystemPacket(0, Protocol.Write_SlotTime, new byte[] { time }, true);
        }
        /// <summary>
        /// Send command to read version info
        /// </summary>
        public void ReadFW_Version()
        {
            SendSystemPacket(0, Protocol.Read_Version, null, true);
        }
        #endregion

        #region [Functions]
        /// <summary>
        /// 轉換兩個Byte為UInt16
        /// </summary>
        /// <param name="Hbyte">High Byte</param>
        /// <param name="Lbyte">Low Byte</param>
        /// <returns></returns>
        public static UInt16 ConvertUshort(byte Hbyte, byte Lbyte)
        {
            UInt16 buffer = 0;
            try 
            {
                // Hbyte is shifted to the top 8 bits, so for example ConvertUshort(0x12, 0x34)
                // gives 0x1234.
                buffer = Hbyte;
                buffer <<= 8;
                buffer += Lbyte;                
            }
            catch { }

            return buffer;
        }
        /// <summary>
        /// Convert packet data bytes to String
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        public static String ConvertPacketToString(structSystemPacket packet)
        {
            String sResult = "";
            try
            {
                for (int i = 0; i < packet.Data.Length; i++)
                {
                    sResult += Convert.ToChar(packet.Data[i]);
                }
            }
            catch { }
            return sResult;
        }

        /// <summary>
        /// Convert string to ushort format
        /// </summary>
        /// <param name="sourceString">input string</param>
        /// <returns>output ushort</returns>
        public static ushort ConvertStringToUshort(string sourceString)
        {
            try
            {
                // The string is parsed as hex without a prefix, so "1A" gives 26. Empty, invalid
                // or too-large input gives 0.
                return ushort.Parse(sourceString, System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Convert ushort to string format
        /// </summary>
        /// <param name="sourceUshort">input ushort</param>
        /// <returns>output string</returns>
        public static string ConvertUshortToString(ushort sourceUshort)
        {
            try
            {
                return string.Format("{0:X}", sourceUshort);
            }
            catch
            {
                return string.Empty;
            }
        }
              
       /// <summary>
       /// 強制鎖住檔案讀取圖檔
       /// </summary>
       /// <param name="imageFile">檔名</param>
       /// <returns>Image格式圖檔</returns>
        public static Image ReadImage(String imageFile)
       {
           Image img = null ;
           try 
           {
               // The stream is opened with FileShare.ReadWrite so a file still open elsewhere can
               // be read, and only for reading, so a read-only file can be too. The image keeps a
               // copy of the file in memory, as an image needs its stream for as long as it lives.
               // On any failure the result is null.
               using (FileStream fs = new FileStream(imageFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 8192))
               {
                   MemoryStream ms = new MemoryStream();
                   fs.CopyTo(ms);
                   ms.Position = 0;
                   img = Image.FromStream(ms); 
               }
           }
           catch 
           {
           }
           return img;
       }
        #endregion

        #region [Local Functions]
        /// <summary>
        /// 轉換UInt16後取得HighByte
        /// </summary>
        /// <param name="Dt">資料</param>
        /// <returns></returns>
        private static byte High_UInt16(UInt16 Dt)
        {
            try
            {
                return (byte)((Dt >> 8) & 0xFF);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 轉換UInt16後取得LowByte
        /// </summary>
        /// <param name="Dt">資料</param>
        /// <returns></returns>
        private static byte Low_UInt16(UInt16 Dt)
        {
            try
            {
                return (byte)(Dt & 0xFF);
            }
            catch
            {
                return 0;
            }
        }

        void serialPort_ErrorReceived(object errorMessage)
        {
            if (OnErrorHandler != null)
                OnErrorHandler("serialPort_ErrorReceived: " + errorMessage);
        }
#if SYSTEM_IO_PORTS
        // The handler for System.IO.Ports.SerialPort, whose DataReceived never fires under Mono;
        // SerialPort_Kernel feeds serialPort_DataReceived2 instead.
        /// <summary>
        /// 接收資料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                //取得目前接收到的資料都搬出來
                byte[] datas = new byte[serialPort.BytesToRead];

                for (int i = 0; i < datas.Length; i++)
                {
                    datas[i] = (byte)serialPort.ReadByte();
                }

                //資料長度大於0開始將資料新增至封包
                if (datas.Length > 0)
                {
                    try
                    {
                        lock (queReceived.SyncRoot)
                        {
                            for (int i = 0; i < datas.Length; i++)
                            {
                                queReceived.Enqueue(datas[i]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (OnErrorHandler != null)
                            OnErrorHandler("serialPort_DataReceived: " + ex.Message);
                    }
                }

                // Wakes ThreadReceive; while it is still busy, the wake is kept for its next wait.
                wakeReceive.Set();
            }
            catch
            {
            }
        }
#endif

        private void serialPort_DataReceived2(object receiveData)
        {
            //取得目前接收到的資料都搬出來
            byte[] datas = (byte[])receiveData;

            try
            {
                //資料長度大於0開始將資料新增至封包
                if (datas.Length > 0)
                {
                    try
                    {
                        lock (queReceived.SyncRoot)
                        {
                            for (int i = 0; i < datas.Length; i++)
                            {
                                queReceived.Enqueue(datas[i]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (OnErrorHandler != null)
                            OnErrorHandler("serialPort_DataReceived: " + ex.Message);
                    }
                }

                // Wakes ThreadReceive; while it is still busy, the wake is kept for its next wait.
                wakeReceive.Set();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 接收封包處理序
        /// </summary>
        private void ThreadReceiveSub()
        {

            while (IsRunThreadProcess == true)
            {
                while (queReceived.Count > 0)
                {
                    try
                    {
                        if (IsRunThreadProcess == false) return;
                        //找具有特徵的位置0XAA
                        if (queReceived.Peek() == null) queReceived.Dequeue();
                        // The receive loop hunts for the header byte 0xAA and throws away any byte
                        // in front of it, one byte per pass.
                        if ((byte)queReceived.Peek() == Protocol.Header)
                        {
                            int i = 0;
                            //5 == 最短Frame Size
                            while (queReceived.Count < 5)
                            {
                                if (i++ > 100)
                                {
                                    queReceived.Dequeue();
                                    break;
                                }
                                Thread.Sleep(50);
                            }

                            // After a timeout i ends at 102, so this test and the one below skip
                            // parsing. With no timeout i stays at 100 or less.
                            if (i < 100)
                            {
                                byte len = 0;
                                object[] ReceiveArray = queReceived.ToArray();
                                // The length byte counts the whole frame, header and checksum
                                // included. Bytes are only peeked at through ToArray until the
                                // checksum passes.
                                len = (byte)ReceiveArray[FRAME_LEN];
                                i = 0;
                                while (queReceived.Count < len)
                                {
                                    if (i++ > 100)
                                    {
                                        queReceived.Dequeue();
                                        break;
                                    }
                                    Thread.Sleep(50);
                                }
                                ReceiveArray = queReceived.ToArray();
                                if (i < 100)
                                {
                                    byte[] datas = new byte[len];
                                    for (int k = 0; k < datas.Length; k++)
                                    {
                                        datas[k] = (byte)ReceiveArray[k];
                                    }
                                    //檢查checksum是否正確
                                    if (CheckFrameDataChecksum(datas) == true)
                                    {
                                        string msg = "";
                                        for (int k = 0; k < datas.Length; k++)
                                        {
                                            datas[k] = (byte)queReceived.Dequeue();
                                            msg += datas[k].ToString("x2").ToUpper() + " ";
                                        }
                                        PrintReceivePackets(datas, msg);

                                        lock (queReceived.SyncRoot)
                                        {
                                            queReceived.TrimToSize();
                                        }

                                        #region 建立封包&處理委派
                                        structSystemPacket packet = new structSystemPacket();
                                        packet.Header = datas[FRAME_HEADER];
                                        packet.PacketLength = datas[FRAME_LEN];
                                        // The address is little-endian on the wire: low byte at
                                        // index 2, high byte at index 3. This matches what
                                        // SendSystemPacket writes.
                                        packet.Address = ConvertUshort(datas[FRAME_ID_HI], datas[FRAME_ID_LO]);
                                        packet.CommandType = datas[FRAME_CMD];
                                        packet.CRC = datas[datas.Length - 1];
                                        // Data is everything between the 5-byte head and the
                                        // checksum byte, so its length is PacketLength - 6. A
                                        // length byte below 6 makes this throw, and the outer
                                        // catch swallows it.
                                        packet.Data = new byte[packet.PacketLength - 6];
                                        System.Array.Copy(datas, FRAME_PAYLOAD_INDEX, packet.Data, 0, packet.Data.Length);
                                        if (OnRFPacketLog != null)
                                            System.Threading.ThreadPool.UnsafeQueueUserWorkItem(new WaitCallback(ThreadReceiveProcess), packet);
                                        #endregion
                                    }
                                    else
                                    {
                                        queReceived.Dequeue();
                                    }
                                }
                            }
                        }
                        else
                        {

                            queReceived.Dequeue();
                        }
                        Thread.Sleep(10);
                    }
                    catch (ThreadInterruptedException)
                    {
                        Thread.Sleep(10);
                    }
                    catch (Exception)
                    {

                    }
                }

                try
                {
                    // The thread waits until DataReceived wakes it, or Abort on dispose ends it.
                    wakeReceive.WaitOne(); // 等待被喚醒
                }
                catch { }
            }
        }
        /// <summary>
        /// 接收封包收到後的委派
        /// </summary>
        /// <param name="o">async參數丟進來為RF封包結構</param>
        private void ThreadReceiveProcess(object o)
        {
            try
            {
                if (OnRFPacketLog != null)
                    OnRFPacketLog(o);
            }
            catch
            { }
        }
        /// <summary>
        /// 檢查碼確認(收到的最後一個byte) ＝ 之前的XOR總和結果
        /// </summary>
        /// <param name="AllDatas">一個封包(含最後一個byte的檢查碼)</param>
        /// <returns></returns>
        private bool CheckFrameDataChecksum(byte[] AllDatas)
        {
            byte checkdata = 0;
            if (AllDatas == null) return false;
            try
            {
                byte Crcdata = AllDatas[AllDatas.Length - 1];
                for (int i = 0; i < AllDatas.Length - 1; i++)
                {
                    checkdata = (byte)(checkdata ^ AllDatas[i]);
                }
                if (checkdata != Crcdata)
                {
                    return false;
                }
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// 將接收封包印出
        /// </summary>
        private void PrintReceivePackets(byte[] packet, string msg)
        {
            enumDirection DirectionMode = enumDirection.Host_PC;
            string sMessage = "";
            try
            {
                switch (packet[FRAME_CMD])
                {
                    case (byte)SerialFrame.SendAddressPacket: sMessage = ProtocolAlias.Address; break;
                    case (byte)SerialFrame.SendClearAddressPacket: sMessage = ProtocolAlias.Address_Clear; break;
                    case (byte)SerialFrame.SendCopyAddressPacket: sMessage = ProtocolAlias.Address_Copy; break;
                    case (byte)SerialFrame.SendIdlePacket: sMessage = ProtocolAlias.Idle; break;
                    case (byte)SerialFrame.SendPollPacket: sMessage = ProtocolAlias.Poll; break;
                    case (byte)SerialFrame.SendALPSClosePacket: sMessage = ProtocolAlias.ALPS_OFF; break;
                    case (byte)SerialFrame.SendDataPacket: sMessage = ProtocolAlias.Data; break;
                    case (byte)SerialFrame.SendHostShowCmd: sMessage = ProtocolAlias.Host_Show; break;
                    case (byte)SerialFrame.SendEnableDebug: sMessage = ProtocolAlias.Enable_Debug; break;
                    //*** From Controller
                    case (byte)SerialFrame.Host_WriteConfigCmd: sMessage = ProtocolAlias.Host_Config; DirectionMode = enumDirection.Host_Slave; break;
                    case (byte)SerialFrame.Host_AddressPacket: sMessage = ProtocolAlias.Host_Address; DirectionMode = enumDirection.Host_Slave; break;
                    case (byte)SerialFrame.Host_DataPacket: sMessage = ProtocolAlias.Host_Data; DirectionMode = enumDirection.Host_Slave; break;
                    case (byte)SerialFrame.Host_SignaturePacket: sMessage = ProtocolAlias.Host_Signature; DirectionMode = enumDirection.Host_Slave; break;
                    case (byte)SerialFrame.Host_PollPacket: sMessage = ProtocolAlias.Host_Poll; DirectionMode = enumDirection.Host_Slave; break;
                    case (byte)SerialFrame.Host_IdlePacket: sMessage = ProtocolAlias.Host_Idle; DirectionMode = enumDirection.Host_Slave; break;
                    //*** To controller
                    case (byte)SerialFrame.Re_AckSignaturePacket: sMessage = ProtocolAlias.Data_Finished; DirectionMode = enumDirection.Slave_Host; break;
                    case (byte)SerialFrame.Re_PollPacket: sMessage = ProtocolAlias.RespondPolling; DirectionMode = enumDirection.Slave_Host; break;
                    case (byte)SerialFrame.Host_JoinCmd: sMessage = ProtocolAlias.RespondJoinChannel; DirectionMode = enumDirection.Slave_Host; break;
                }
                
                if (DirectionMode == enumDirection.Host_PC)
                {
                    if (OnPC_Host != null)
                        OnPC_Host("[" + sMessage + "] <-- " + msg);
                }
                else if (DirectionMode == enumDirection.Host_Slave)
                {
                    if (OnHost_Slave != null)
                        OnHost_Slave("[" + sMessage + "] --> " + msg);
                }
                else if (DirectionMode == enumDirection.Slave_Host)
                {
                    if (OnHost_Slave != null)
                        OnHost_Slave("[" + sMessage + "] <-- " + msg);
                }
            }
            catch (Exception ex) 
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("PrintReceivePackets :" + ex.Message);
            }

        }
        /// <summary>
        /// 指定寫入
        /// </summary>
        private void SendSystemPacket(UInt16 Address, byte cmd, byte[] payload, bool Start)
        {
            byte cs = 0;
            int CmdLen = 0;
            try
            {
                if (payload != null)
                {
                    // The frame length is a single byte, so the payload must not exceed 249 bytes.
                    // Data chunks are capped at 58, which keeps a data frame at most 64 bytes.
                    CmdLen = payload.Length + 6;
                }
                else
                {
                    CmdLen = 6;
                }


                byte[] buf = new byte[CmdLen];
                /*
                 * [Header + Length + Address + Command + Payload + CheckSum] = 1 + 1 + 2 + 1 + N + 1
                 * Header : AA
                 * Length : Total frame length.
                 * Address: Low byte, then high byte.
                 * Command: Function command number, 1 byte.
                 * Payload: Real content, N bytes.
                 * CheckSum: The checksum for frame.
                 */

                buf[FRAME_HEADER] = Protocol.Header;

                buf[FRAME_LEN] = (byte)CmdLen;

                buf[FRAME_ID_LO] = Low_UInt16(Address);
                buf[FRAME_ID_HI] = High_UInt16(Address);

                buf[FRAME_CMD] = cmd;
                if (payload != null)
                {
                    for (int i = 0; i < payload.Length; i++)
                    {
                        buf[FRAME_PAYLOAD_INDEX + i] = payload[i];
                    }
                }
                // The checksum is the XOR of every byte before it. For example, with no payload it
                // is AA ^ 06 ^ addrLo ^ addrHi ^ cmd.
                for (int i = 0; i < buf.Length - 1; i++)
                {
                    cs = (byte)(cs ^ buf[i]);
                }
                buf[CmdLen - 1] = cs;

                lock (queSend.SyncRoot)
                {
                    queSend.Enqueue(buf);
                }
                
                // The send thread is woken only when Start is true. SendDataPacket passes false
                // for all but the last chunk, so the chunks pile up and are flushed together.
                if (Start == true)
                {
                    wakeSend.Set();//喚醒執行緒
                }
            }
            catch (Exception ex)
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("SendData: " + ex.Message);
            }
        }

        /// <summary>
        /// 發送封包處理序 (執行緒)
        /// </summary>
        private void ThreadSendSub()
        {
            while (IsRunThreadProcess == true)
            {
                while (queSend.Count > 0)
                {
                    try
                    {
                        // Nothing is sent until the connect timer has set _IsConnected, about 1 s
                        // after the port opens. Frames queued before that wait in queSend.
                        if (_IsConnected == true && IsRunThreadProcess == true)
                        {
                            byte[] datas = (byte[])queSend.Dequeue();

                            try
                            {
                                if (serialPort.IsOpen == true)
                                    serialPort.Write(datas, 0, datas.Length);
                            }
                            catch
                            {
                                // A failed write leaves the inner loop. The frame was already
                                // dequeued, so it is lost, and the thread then waits for the
                                // next wake.
                                break;  //當資料丟失時 (使用USB偵測不穩定)
                            }
                            string msg = "";
                            for (int i = 0; i < datas.Length; i++)
                            {
                                msg += datas[i].ToString("x2").ToUpper() + " ";
                            }
                            PrintSentPackets(datas, msg);

                            lock (queSend.SyncRoot)
                            {
                                queSend.TrimToSize();
                            }

                            // There is a 10 ms gap between frames sent to the base station.
                            Thread.Sleep(10);
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        Thread.Sleep(10);
                    }
                    catch (Exception ex)
                    {
                        if (OnErrorHandler != null)
                            OnErrorHandler("ThreadSendSub: " + ex.Message);
                    }
                }

                try
                {
                    wakeSend.WaitOne();
                }
                catch
                { }
            }
        }
        //將發送封包印出
        private void PrintSentPackets(byte[] packet, string msg)
        {
            String retMsg = "";
            try
            {
                switch (packet[FRAME_CMD])
                {
                    case (byte)SerialFrame.SendAddressPacket: retMsg = ProtocolAlias.Address; break;
                    case (byte)SerialFrame.SendClearAddressPacket: retMsg = ProtocolAlias.Address_Clear; break;
                    case (byte)SerialFrame.SendCopyAddressPacket: retMsg = ProtocolAlias.Address_Copy; break;
                    case (byte)SerialFrame.SendIdlePacket: retMsg = ProtocolAlias.Idle; break;
                    case (byte)SerialFrame.SendPollPacket: retMsg = ProtocolAlias.Poll; break;
                    case (byte)SerialFrame.SendALPSPacket: retMsg = ProtocolAlias.ALPS_ON; break;
                    case (byte)SerialFrame.SendDataPacket: retMsg = ProtocolAlias.Data; break;
                    case (byte)SerialFrame.SendHostShowCmd: retMsg = ProtocolAlias.Host_Show; break;
                    case (byte)SerialFrame.SendEnableDebug: retMsg = ProtocolAlias.Enable_Debug; break;
                }

                if (OnPC_Host != null)
                    OnPC_Host("[" + retMsg + "] --> " + msg);
            }
            catch (Exception ex) 
            {
                if (OnErrorHandler != null)
                    OnErrorHandler("PrintSendPackets :" + ex.Message);
            }
        }
        #endregion

        #region [Enum]
        /// <summary>
        /// AP to AS - Host相關Command
        /// </summary>
        enum SerialFrame
        {
            //To Master (ER_USB)            
            SendIdlePacket = Protocol.Idle,
            SendPollPacket = Protocol.Poll,
            SendALPSPacket = Protocol.ALPS_ON, //控制Label是否調整(00:不調整模式;01:調整Lable模式)
            SendHostShowCmd = Protocol.Host_Show,
            SendALPSClosePacket = Protocol.ALPS_OFF,
            //From Master (Host)
            SendAddressPacket = Protocol.Address,    //address package is a sync packet to client
            SendClearAddressPacket = Protocol.Address_Clear,
            SendCopyAddressPacket = Protocol.Address_Copy,    //copy slave's image data.
            SendDataPacket = Protocol.Data,
            SendEnableDebug = Protocol.Enable_Debug,
            //** From Host
            Host_WriteConfigCmd = Protocol.Host_Config,
            Host_AddressPacket = Protocol.Host_Address,
            Host_DataPacket = Protocol.Host_Data,
            Host_SignaturePacket = Protocol.Host_Signature,
            Host_PollPacket = Protocol.Host_Poll,
            Host_IdlePacket = Protocol.Host_Idle,
            //** From Rasp
            Re_AckSignaturePacket = Protocol.Data_Finished,
            Re_PollPacket = Protocol.RespondPolling,
            Host_JoinCmd = Protocol.RespondJoinChannel
        }
        #endregion
    }
}
