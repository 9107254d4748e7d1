/*
 * Connects to a serial radio adapter through RalvoNex_API, logs its traffic and drives polls and
 * image sends to the slaves listed in a grid. Events from the API are queued onto the UI thread
 * with BeginInvoke and written into three coloured log panes. Connecting runs a handshake in
 * order: device ID, then firmware version, then slot time, with tmrBoard re-asking while no answer
 * comes. Every action sends a clear-address packet first, and its reply leads to the polls or the
 * image send. The ALPS or host-show stage follows, and tmrWatchDog ends any stage whose reply
 * never arrives. The slave list lives in DataTable dt, bound to the grid and rewritten to
 * Slaves.xml after every change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Data;
using System.Runtime.InteropServices;
using System.Xml;

namespace RalvoNex
{
    public partial class form_main : Form
    {
        /// <summary>
        /// Signature used to queue a handler and its one argument onto the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void PacketEventHandler(Object o);
		/// <summary>
		/// Carries the WParam of a WM_DEVICECHANGE message to OnDeviceChangeSub.
		/// </summary>
		private delegate void USB_EventHandler(int o);

        /// <summary>
        /// Pause in milliseconds after each packet sent in a loop, and before each RF packet log is
        /// handled.
        /// </summary>
        private const int DELAYSEC          = 200;
        /// <summary>
        /// Largest number of slaves in one image send. CalcSelectedItemsCount unchecks any rows
        /// beyond it, and OnAddressCopyPacket stops at this index.
        /// </summary>
        private const int COPYTAGMAX        = 4;
        /// <summary>
        /// Number of tmrBoard retries before the board is given up. At 1000 ms a tick, the warning
        /// comes about six seconds after connecting.
        /// </summary>
        private const int RETRYBOARD        = 5;
        /// <summary>
        /// Number of times OnALPS_OFF restarts ALPS when no poll or data reply came back.
        /// </summary>
        private const int RETRYALPS         = 3;
        /// <summary>
        /// Numerator that OnReadSlotTime divides by the slot time in seconds to get delaySlot.
        /// </summary>
        private const int DELAYTIMESLOT     = 4;

        /// <summary>
        /// Number of idle packets SendDummyPacket sends before StartALPS. OnReadSlotTime replaces
        /// it; the default of 8 matches a 0.5 s slot.
        /// </summary>
        private int     delaySlot       = 8; 
        /// <summary>
        /// Bare file name; the constructor turns it into a full path under Documents\RalvoNex.
        /// </summary>
        private string  slavesXML       = "Slaves.xml";
        private string  configXML       = "Config.xml";
        /// <summary>
        /// Folder name only; it becomes a full path and is the start folder of the image open
        /// dialog.
        /// </summary>
        private string  imgFolder       = "Image";
        /// <summary>
        /// Path of the image chosen for a send. It is empty for polls and is reused by each repeat
        /// round and by the report.
        /// </summary>
        private string  sendFile        = ""; 
        /// <summary>
        /// Set when ALPS starts outside repeat mode, and cleared by a poll or data-finished reply.
        /// If it is still set when ALPS stops, OnALPS_OFF retries.
        /// </summary>
        private bool    isRetry         = false;
        /// <summary>
        /// Repeat-run counters: suc counts replies, total counts slaves addressed, and fail is
        /// worked out as total minus suc.
        /// </summary>
        private int     suc             = 0;
        private int     fail            = 0;
        private int     total           = 0;
        /// <summary>
        /// Number of slaves addressed in the current round; each repeat tick adds it to total.
        /// </summary>
        private int     repeatCount     = 0;
        /// <summary>
        /// ALPS restarts made so far for the current action; tsmiAction_Click resets it outside
        /// repeat mode.
        /// </summary>
        private int     retryAction     = 0;
        /// <summary>
        /// tmrBoard ticks used so far in the connect handshake; OnConnectedSub resets it.
        /// </summary>
        private int     retryBoard      = 0;
        /// <summary>
        /// Board ID from the handshake. It stays 0xFFFF until read; 0 means the board is the host,
        /// and any other value means a slave.
        /// </summary>
        private ushort  hostID          = 0XFFFF;
        private const string CAPTION    = "RalvoNex Manager  ";

        /// <summary>
        /// Result of the last SendAddressPacket. Its SlaveID and PanelType are reused by the
        /// copy-address packets.
        /// </summary>
        private structImageInfo curImageInfo = new structImageInfo();
        /// <summary>
        /// Null until Connect; all device traffic goes through it.
        /// </summary>
        private RalvoNex_API     adapAPI     = null;
        /// <summary>
        /// Action picked from a menu. OnAddressClear, SendSlaveSub and OnALPS_ON branch on it, and
        /// tmrRepeat_Tick does nothing while it is Initial.
        /// </summary>
        private enumClearState  curState    = enumClearState.Initial;
        /// <summary>
        /// Stage that tmrWatchDog is timing, so that its tick knows which stage to end.
        /// </summary>
        private enumWatchDog    curWatchDog = enumWatchDog.Initial;
        
        /// <summary>
        /// Slave list bound to dgvSlaveTable, with ID as its primary key; FrmMain_Load builds it.
        /// </summary>
        private System.Data.DataTable dt    = null;
        private Font fontLog                = null;     // bold font of every log line, made once
        
        /// <summary>
        /// Start time of the repeat run, printed in the report.
        /// </summary>
        private DateTime repeatStart;
        /// <summary>
        /// IDs of the checked slaves in grid order for the current RF image send. The first gets
        /// the address packet and the rest get copy packets.
        /// </summary>
        private List<ushort> lstRepeat = new List<ushort>();
        /// <summary>
        /// Action modes stored in curState.
        /// </summary>
        private enum enumClearState
        {
            Initial = 0,
            Poll    = 1,
            PollAll = 2,
            Send144 = 3,
            Send20  = 4,
            Send27  = 5,
        }
        /// <summary>
        /// Stages stored in curWatchDog.
        /// </summary>
        private enum enumWatchDog
        {
            Initial     = 0,
            StartALPS   = 1,
            HostShow    = 2,
        }

        #region Color Setting
        /// <summary>
        /// ShowMsg picks one of these by the tag in brackets at the start of a message.
        /// </summary>
        Color colStartStopALPS   = Color.DarkBlue;
        Color colPoll            = Color.DarkCyan; 
        Color colIdle            = Color.DarkSlateGray;
        Color colData            = Color.DarkGreen;
        Color colAddress         = Color.Purple;
        Color colJoin            = Color.SteelBlue;
        Color colHost            = Color.Red;
        Color colClear           = Color.Brown;
        Color colHostShow        = Color.SeaGreen;
        Color colDebug           = Color.DarkGoldenrod;
        #endregion

        /// <summary>
        /// this.Handle, read inside RegisterHidNotification, creates the window handle, so device
        /// notifications can be registered before the form is shown.
        /// </summary>
        public form_main()
        {
            InitializeComponent();
            RegisterHidNotification();
            // Slaves.xml and the Image folder live under the user's Documents\RalvoNex folder.
            // Config.xml sits beside the executable.
            string basePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "RalvoNex");
            if (!Directory.Exists(basePath)) Directory.CreateDirectory(basePath);
            slavesXML = Path.Combine(basePath, slavesXML);
            imgFolder = Path.Combine(basePath, imgFolder);
            if (!Directory.Exists(imgFolder)) Directory.CreateDirectory(imgFolder);
            // The default config is created here later by FindDongles if the file is missing.
            configXML = Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), configXML);
        }

        #region Event Handler

        /// <summary>
        /// Queues the host log line for the UI thread; if BeginInvoke throws, for example because
        /// the window handle is gone, the line is dropped.
        /// </summary>
        private void OnPC_Host(Object Message)
        {
            try
            {
                PacketEventHandler ph = new PacketEventHandler(OnPC_HostSub);
                this.BeginInvoke(ph, new object[] { Message});
            }
            catch { }
        }
        /// <summary>
        /// Runs on the UI thread and writes to the PC-to-host pane.
        /// </summary>
        private void OnPC_HostSub(Object msg)
        {
            try
            {
                ShowMsg(msg.ToString(), rtbSystem);
            }
            catch { }

        }

        /// <summary>
        /// Same queueing as OnPC_Host, for host-to-slave protocol lines.
        /// </summary>
        private void OnHost_Slave(string Message)
        {
            try
            {
                PacketEventHandler ph = new PacketEventHandler(OnHost_SlaveSub);
                this.BeginInvoke(ph, new object[] { Message });
            }
            catch { }
        }
        /// <summary>
        /// Writes to the protocol pane on the UI thread.
        /// </summary>
        private void OnHost_SlaveSub(Object msg)
        {
            try
            {
                ShowMsg(msg.ToString(), rtbProtocol);
            }
            catch { }

        }

        /// <summary>
        /// Only subscribed while Debug is checked; lines go to the state pane with a "Debug: "
        /// prefix.
        /// </summary>
        private void OnErrorHandler(string Message)
        {
            try
            {
                PacketEventHandler ph = new PacketEventHandler(OnErrorHandlerSub);
                this.BeginInvoke(ph, new object[] { Message });
            }
            catch { }
        }
        private void OnErrorHandlerSub(Object msg)
        {
            try
            {
                ShowMsg("Debug: " + msg.ToString(), rtbState);
            }
            catch { }
        }
        /// <summary>
        /// Appends one timestamped bold line to the given pane. The colour comes from the tag in
        /// brackets, and lines with no brackets are written in black.
        /// </summary>
        private void ShowMsg(string msg, RichTextBox txtMsg)
        {
            Color color = Color.Black;
            try
            {
                // Mono still runs the invokes queued for a window that has closed, and the
                // DoEvents below would then swallow the quit message, so the program would not
                // end. A closed window shows nothing more.
                if (txtMsg.IsDisposed) return;
                // The tag is the text between the first '[' and the first ']'. For "[PC]: RalvoNex
                // Host..." start is 1 and end is 2, giving "PC". If ']' comes before '[',
                // Substring throws, the catch below takes it, and the line is not logged.
                if ((msg.IndexOf("[") != -1) && (msg.IndexOf("]") != -1))
                {
                    int start = msg.IndexOf('[') + 1;
                    int end = msg.IndexOf(']') - 1;
                    string ID = msg.Substring(start, end - start + 1);

                    switch (ID)
                    {
                        //start & stop ALPS_Receive
                        case ProtocolAlias.ALPS_ON:
                        case ProtocolAlias.ALPS_OFF: color = colStartStopALPS; break;
                        //Poll
                        case ProtocolAlias.Poll:
                        case ProtocolAlias.RespondPolling:
                        case ProtocolAlias.Host_Poll: color = colPoll; break;
                        //Idle
                        case ProtocolAlias.Idle:
                        case ProtocolAlias.Host_Idle: color = colIdle; break;
                        //Data
                        case ProtocolAlias.Data:
                        case ProtocolAlias.Host_Data:
                        case ProtocolAlias.Data_Finished: color = colData; break;
                        //Address
                        case ProtocolAlias.Address:
                        case ProtocolAlias.Address_Copy:
                        case ProtocolAlias.Host_Address: color = colAddress; break;
                        //Debug
                        case ProtocolAlias.Enable_Debug:
                        case ProtocolAlias.Host_Config:
                        case ProtocolAlias.Host_Signature: color = colDebug; break;
                        //Re:Join
                        case ProtocolAlias.RespondJoinChannel: color = colJoin; break;
                        case ProtocolAlias.Address_Clear: color = colClear; break;
                        case ProtocolAlias.PC: color = colHost; break;
                        //EPD
                        case ProtocolAlias.Host_Show: color = colHostShow; break;
                        // A bracketed tag that is not in the list is not logged at all.
                        default: return;
                    }
                }
                // Moving the caret to the end first makes the colour and font apply only to the
                // new text.
                txtMsg.SelectionStart = txtMsg.Text.Length;
                txtMsg.SelectionLength = 0;
                txtMsg.SelectionColor = color;
                // The bold font is made from the first pane's font and then shared by all three
                // panes.
                if (fontLog == null) fontLog = new Font(txtMsg.Font, FontStyle.Bold);
                txtMsg.SelectionFont = fontLog;
                txtMsg.AppendText(DateTime.Now.ToString("MM/dd HH:mm:ss") + " " + msg);
                txtMsg.AppendText("\r\n");

                // The pane only scrolls to the end when the user is not in it, so their reading
                // place is kept.
                if (!txtMsg.Focused)
                {
                    txtMsg.SelectionStart = txtMsg.TextLength;
                    txtMsg.ScrollToCaret();
                }
                // Pumps pending messages so the new line paints even when the caller goes on to
                // block with Thread.Sleep.
                Application.DoEvents();
            }
            catch
            {
            }
        }
		#endregion
		#region USB Connection Handler

		/// <summary>
		/// base.WndProc still runs for every message, including device changes.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// DBT_DEVICEARRIVAL rescans ports. DBT_DEVICEREMOVECOMPLETE disconnects only if the
			// current port no longer appears.
			if (m.Msg == Win32.WM_DEVICECHANGE)
			{
				OnDeviceChange(ref m);
			}
			base.WndProc(ref m);

		}
		/// <summary>
		/// The WParam is copied out because the message is handled later through BeginInvoke, after
		/// WndProc has returned.
		/// </summary>
		private void OnDeviceChange(ref Message msg)
		{
			Int32 wParam = msg.WParam.ToInt32();
			try
			{
				USB_EventHandler ph = new USB_EventHandler(OnDeviceChangeSub);
				this.BeginInvoke(ph, new object[] { wParam });
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		/// <summary>
		/// Arrival rescans the port list; removal leads to a disconnect only when the connected
		/// port is no longer found.
		/// </summary>
		private void OnDeviceChangeSub(Int32 wParam)
		{
			try
			{
				if (wParam == Win32.DBT_DEVICEARRIVAL)
				{
					btnScan_Click(this, null);
				}
				else if (wParam == Win32.DBT_DEVICEREMOVECOMPLETE)
				{
					// No API object or no port means nothing is connected, so there is nothing to
					// drop.
					if (adapAPI == null)
						return;

					if (adapAPI.COMport == "")
						return;


					//修正Device Change時多載問題
					List<string> dongles = FindDongles();
					// Ports are compared trimmed and upper-cased, so "com3" matches "COM3 ".
					foreach (string foundPort in dongles)
					{
						if (foundPort.ToUpper().Trim() == adapAPI.COMport.ToUpper().Trim())
							return;
					}

					Disconnect();

				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Asks Windows to post WM_DEVICECHANGE to this window for HID-class interface arrivals and
		/// removals.
		/// </summary>
		private void RegisterHidNotification()
		{
			Win32.DEV_BROADCAST_DEVICEINTERFACE DevBroadcastDeviceInterface = new Win32.DEV_BROADCAST_DEVICEINTERFACE();
			// dbcc_size must hold the marshalled size of the structure, not its managed size.
			Int32 size = Marshal.SizeOf(DevBroadcastDeviceInterface);
			DevBroadcastDeviceInterface.dbcc_size = size;
			DevBroadcastDeviceInterface.dbcc_devicetype = Win32.DBT_DEVTYP_DEVICEINTERFACE;
			DevBroadcastDeviceInterface.dbcc_reserved = 0;
			DevBroadcastDeviceInterface.dbcc_classguid = Win32.GUID_DEVINTERFACE_HID;
			DevBroadcastDeviceInterface.dbcc_name = 0;
			IntPtr devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(size);
			// The native copy in the buffer is what RegisterDeviceNotification reads.
			Marshal.StructureToPtr(DevBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);
			IntPtr DeviceNotificationHandle = Win32.RegisterDeviceNotification(this.Handle, devBroadcastDeviceInterfaceBuffer, Win32.DEVICE_NOTIFY_WINDOW_HANDLE);
			// If registration fails, the Win32 error code is shown in label1 in place of its
			// caption.
			if (DeviceNotificationHandle == IntPtr.Zero)
			{
				label1.Text = Win32.GetLastError().ToString();
			}

		}

		#endregion
        #region USB io

        /// <summary>
        /// Returns the port names that RalvoNex_API.DetectUSB_COMport finds for each COM entry in
        /// Config.xml, in config order. A missing config is written with defaults first. Any error
        /// returns the ports found so far, which may be none.
        /// </summary>
        private List<string> FindDongles()
        {
			List<string> retPort = new List<string>();

			try
			{
				if (!File.Exists(configXML)) { CreateConfigXML(configXML); }
				List<structCOM_Info> lstCOM = ReadConfigXML(this.configXML, "COM");
                foreach (structCOM_Info oCOM in lstCOM)
				{
					List<structCOM_Info> o = RalvoNex_API.DetectUSB_COMport(oCOM);
					for (Int32 i = 0; i < o.Count; i++)
					{
						// Each found device is logged only while Debug is checked.
						if (cbDebug.Checked)
						{
							this.ShowMsg("Found Device:\"" + o[i].Description + "(" + o[i].Name + ")\"", rtbState);
						}
						retPort.Add(o[i].Name);
					}
				}
			}
			catch
			{
			}

			return retPort;
        }
        /// <summary>
        /// Creates the API on the chosen port and subscribes its events. The error handler is added
        /// only when Debug is checked; cbDebug_CheckedChanged adds or removes it later.
        /// </summary>
        private void Connect(string com)
        {
            try
            {
                adapAPI = new RalvoNex_API(com);
                adapAPI.OnRFPacketLog += new RalvoNex_API.eventHandler(OnRFPacketLog);
                adapAPI.OnConnected += new RalvoNex_API.eventHandler(OnConnected);
                adapAPI.OnDisconnected += new RalvoNex_API.eventHandler(OnDisconnected);
                adapAPI.OnPC_Host += new RalvoNex_API.msgHandler(OnPC_Host);
                adapAPI.OnHost_Slave += new RalvoNex_API.msgHandler(OnHost_Slave);
                if (cbDebug.Checked)
                {
                    adapAPI.OnErrorHandler += new RalvoNex_API.msgHandler(OnErrorHandler);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ConnectDevice error: " + ex.Message);
            }
        }
        /// <summary>
        /// Like Connect(string), but it takes the first port FindDongles returns and leaves only
        /// that port in cbPort; nothing happens when none are found.
        /// </summary>
        private void Connect()
        {
            try
            {
                List<string> foundPort = FindDongles();

                if (foundPort.Count <= 0) { return; }

                adapAPI = new RalvoNex_API(foundPort[0]);
                cbPort.Items.Clear();
                cbPort.Items.Add(foundPort[0]);
                cbPort.SelectedIndex = 0;

                adapAPI.OnRFPacketLog += new RalvoNex_API.eventHandler(OnRFPacketLog);
                adapAPI.OnConnected += new RalvoNex_API.eventHandler(OnConnected);
                adapAPI.OnDisconnected += new RalvoNex_API.eventHandler(OnDisconnected);
                adapAPI.OnPC_Host += new RalvoNex_API.msgHandler(OnPC_Host);
                adapAPI.OnHost_Slave += new RalvoNex_API.msgHandler(OnHost_Slave);
                if (cbDebug.Checked)
                {
                    adapAPI.OnErrorHandler += new RalvoNex_API.msgHandler(OnErrorHandler);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ConnectDevice error: " + ex.Message);
            }

        }
        /// <summary>
        /// Drops the connection: it marks the API as not connected, stops the three action timers,
        /// closes any open update dialog, ends a repeat run, disables the action controls and
        /// disposes the API.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                adapAPI.IsConnected = false;
                tmrRepeat.Stop();
                tmrWatchDog.Stop();
                tmrBoard.Stop();

                // form_update is shown as an owned dialog by btnInitial_Click, so it is found here
                // by name and closed.
                foreach (Form o in this.OwnedForms)
				{
					if (o.Name == "form_update")
						o.Dispose();
				}

				// Clearing the check raises cbRepeat_CheckedChanged, which stops tmrRepeat and
				// shows the report when the run counted anything.
				if (cbRepeat.Checked) cbRepeat.Checked = false;
				    
                btnInitial.Enabled = false;
                panTransmission.Enabled = false;
                dgvSlaveTable.Enabled = false;

                // adapAPI keeps pointing at the disposed object; the next Connect replaces it.
                if (adapAPI != null) { adapAPI.Dispose(); }

            }
            catch { }
        }

        /// <summary>
        /// Queued onto the UI thread, like the other API events.
        /// </summary>
        private void OnDisconnected(object sender)
        {
            PacketEventHandler ph = new PacketEventHandler(OnDisconnectedSub);
            this.BeginInvoke(ph, new object[] { sender });
        }
        /// <summary>
        /// Unlocks port choice and tells host from slave by hostID, where 0 means host.
        /// </summary>
        private void OnDisconnectedSub(object sender)
        {
            try
            {
                btnConnect.Text = "Connect";
                cbPort.Enabled = true;
                btnScan.Enabled = true;
                if (hostID == 0)
                {
                    ShowMsg("[PC]: RalvoNex Host is disconnected.", rtbState);
                }
                else
                {
                    ShowMsg("[PC]: RalvoNex Slave is disconnected.", rtbState);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("OnDisconnected Error:" + ex.Message);
            }
        }
        private void OnConnected(object sender)
        {
            PacketEventHandler ph = new PacketEventHandler(OnConnectedSub);
            this.BeginInvoke(ph, new object[] { sender });
        }
        /// <summary>
        /// Starts the handshake: ReadSlaveID is sent and tmrBoard times the reply. The chain then
        /// runs OnReadDeviceID, OnReadVersion and OnReadSlotTime.
        /// </summary>
        private void OnConnectedSub(object sender)
        {
            try
            {
                btnConnect.Text = "Disconnect";
                cbPort.Enabled = false;
                btnScan.Enabled = false;
                retryBoard = 0;
                adapAPI.ReadSlaveID();
                tmrBoard.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("OnConnected Error:" + ex.Message);
            }
        }
        /// <summary>
        /// One-shot tick, fired when a handshake reply is late. Up to five ticks reset the USB link
        /// and re-ask the ID; the sixth tick warns and disconnects. Stopping first keeps a slow
        /// MessageBox from letting ticks stack up.
        /// </summary>
        private void tmrBoard_Tick(object sender, EventArgs e)
        {
            tmrBoard.Stop();
            try
            {
                if (retryBoard >= RETRYBOARD)
                {
                    retryBoard = 0;
                    MessageBox.Show("No RalvoNex is connected.\n Please reconnect the USB device.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Disconnect();
                }
                else
                {
                    retryBoard++;
                    if (cbDebug.Checked)
                    {
                        OnErrorHandlerSub("Detect board " + retryBoard);
                    }
                    // The ID request is only sent again if the USB reset reports success, but the
                    // timer restarts either way.
                    if (adapAPI.ResetUSB())
                    {
                        adapAPI.ReadSlaveID();
                    }
                    tmrBoard.Start();
                }
            }
            catch { }
        }

		/// <summary>
		/// BeginInvoke failures are shown to the user here, unlike the log handlers, which drop
		/// them.
		/// </summary>
		private void OnRFPacketLog(object sender)
		{
			try
			{
				PacketEventHandler ph = new PacketEventHandler(OnRFPacketLogSub);
				this.BeginInvoke(ph, new object[] { sender });
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Dispatches a received system packet by command type on the UI thread. Each packet first
		/// waits DELAYSEC, which blocks the UI for that time.
		/// </summary>
		private void OnRFPacketLogSub(object sender)
		{
			System.Threading.Thread.Sleep(DELAYSEC);
			try
			{
				structSystemPacket packInfo = (structSystemPacket)sender;
				switch (packInfo.CommandType)
				{
					//Change to another Slave
					case (byte)enumSystemPacketType.T_Start_ALPS:
						// The start-ALPS reply is followed, after 500 ms, by a data packet to the
						// address the reply carried.
						System.Threading.Thread.Sleep(500);
						adapAPI.SendDataPacket(packInfo.Address);
						break;
					case (byte)enumSystemPacketType.T_Stop_ALPS:
						OnALPS_OFF();
						break;
					case (byte)enumSystemPacketType.H_RW_DEVICE_ID:
						OnReadDeviceID(packInfo);
						break;
					case (byte)enumSystemPacketType.T_Clear_ADDR:
						OnAddressClear();
						break;
					case (byte)enumSystemPacketType.H_Data:
						OnData();
						break;
					//(Re) Wake up.
					case (byte)enumSystemPacketType.T_Respond_Join:
						OnRespondJoinPacket(packInfo);
						break;
					case (byte)enumSystemPacketType.T_Respond_Poll:
						OnRespondPoll(packInfo);
						break;
					case (byte)enumSystemPacketType.T_Re_Data:
						OnDataFinished(packInfo);
						break;
					case (byte)enumSystemPacketType.H_RW_VERSION:
						OnReadVersion(packInfo);
						break;
					case (byte)enumSystemPacketType.H_RW_Slot_time:
						OnReadSlotTime(packInfo);
						break;
					case (byte)enumSystemPacketType.T_Host_Show:
						OnHostShowOFF();
						break;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("OnRFPacketLog error:" + ex.Message);
			}

		}

		/// <summary>
		/// Handles the host's data reply. It deletes the temp file named after sendFile with its
		/// last four characters replaced, so "img\a.bmp" gives "img\a.tmp". RF mode then starts
		/// ALPS; USB mode asks the host to show the image.
		/// </summary>
		private void OnData()
		{
			string tmpFile = this.sendFile.Substring(0,sendFile.Length-4)+".tmp" ;
			if (File.Exists(tmpFile)) { File.Delete(tmpFile); }

			if (rbRF.Checked)
			{
				OnALPS_ON();
			}
			else
			{
				OnHostShowON();
			}
		}

		/// <summary>
		/// Stores the board ID built from the first two data bytes and enables Configure Devices.
		/// It then asks for the firmware version, and restarting tmrBoard times that reply too.
		/// </summary>
		private void OnReadDeviceID(structSystemPacket packet)
		{
			try
			{
                tmrBoard.Stop();
				hostID = RalvoNex_API.ConvertUshort(packet.Data[1], packet.Data[0]);
				btnInitial.Enabled = true;
				adapAPI.ReadFW_Version();
                tmrBoard.Start();
            }
            catch { }
        }
        /// <summary>
        /// The version reply ends the tmrBoard timing. A host unlocks transmission mode and the
        /// slave grid. An ID still at 0xFFFF stops the handshake here, and no slot time is read.
        /// </summary>
        private void OnReadVersion(structSystemPacket packet)
        {
            tmrBoard.Stop();
			try
			{
				string VER = RalvoNex_API.ConvertPacketToString(packet);

				if (hostID == 0)
				{
					panTransmission.Enabled = true;
					dgvSlaveTable.Enabled = true;
					ShowMsg("[PC]: RalvoNex Host is connected successfully. Firmware version " + VER + ".", rtbState);
				}
				else
				{
					if (hostID == 0xFFFF)
					{
						ShowMsg("[PC]: Please reconnect the USB device." , rtbState);
						return;
					}
					else
					{
						ShowMsg("[PC]: RalvoNex Slave is connected successfully. Firmware version " + VER + ".", rtbState);
					}
				}
                // tmrBoard is not restarted, so a missing slot-time reply leaves delaySlot at its
                // last value.
                adapAPI.ReadSlotTime();
			}
			catch { }
		}

        /// <summary>
        /// Turns the slot-time code into seconds and sets delaySlot to DELAYTIMESLOT divided by it.
        /// Codes 0, 1, 2 and 4 give 8, 4, 2 and 1; any other code counts as 1 s and gives 4.
        /// </summary>
        private void OnReadSlotTime(structSystemPacket packet)
        {
            tmrBoard.Stop();
            double SlotTime = 0;
            try
            {
                switch (packet.Data[0])
                {
                    case 0: SlotTime = 0.5; break;
                    case 1: SlotTime = 1; break;
                    case 2: SlotTime = 2; break;
                    case 4: SlotTime = 4; break;
                    default: SlotTime = 1; break;
                }
				delaySlot = Convert.ToInt16  (DELAYTIMESLOT /SlotTime);
            }
            catch { }
        }
        /// <summary>
        /// Ends the USB host-show stage, whether the host replied or the watchdog ran out. In
        /// repeat mode it counts a success and schedules the next round; otherwise it unlocks the
        /// grid.
        /// </summary>
        private void OnHostShowOFF()
        {
            curWatchDog = enumWatchDog.Initial;
            tmrWatchDog.Stop();

            adapAPI.ResetUSB();
            try
            {
                if (cbRepeat.Checked)
                {
                    this.suc++;
                    tsslRepeat.Text = "Result:  Success=" + suc + "     Failure=" + fail + "    Total=" + total;
                    // The interval is set in seconds, so 10 gives 10000 ms before tmrRepeat_Tick.
                    tmrRepeat.Interval = Convert.ToInt32(nudRepeatInterval.Value) * 1000;
                    tmrRepeat.Start();
                }
                else
                {
                    dgvSlaveTable.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("OnHostShow error: " + ex.Message);
            }
        }
		/// <summary>
		/// Asks the host to show the image, then gives it 30 s. If no T_Host_Show reply comes, the
		/// watchdog calls OnHostShowOFF anyway.
		/// </summary>
		private void OnHostShowON()
		{
			tmrWatchDog.Stop();
			try
			{
				adapAPI.HostShow();
				GC.Collect(0);
				curWatchDog = enumWatchDog.HostShow;
				tmrWatchDog.Interval = 30 * 1000;
				tmrWatchDog.Start();
			}
			catch (Exception ex)
			{
				MessageBox.Show("OnHostShow error: " + ex.Message);
			}
		}

		/// <summary>
		/// Starts the ALPS stage. Image sends first get copy packets for the extra slaves. Then
		/// come delaySlot idle packets DELAYSEC apart, for example 8 × 200 ms = 1.6 s, and a
		/// one-second wait before StartALPS. The watchdog then allows 30 s.
		/// </summary>
		private void OnALPS_ON()
        {
            tmrWatchDog.Stop();
            try
            {
                if ((curState == enumClearState.Send144) || (curState == enumClearState.Send20) || (curState == enumClearState.Send27))
                { OnAddressCopyPacket(); }

                SendDummyPacket(delaySlot);
                System.Threading.Thread.Sleep(1000);
                adapAPI.StartALPS();
                GC.Collect(0);
                // Outside repeat mode a retry is armed; a poll or data-finished reply disarms it
                // before ALPS stops.
                if (!cbRepeat.Checked) { isRetry = true; }

                curWatchDog = enumWatchDog.StartALPS;
                tmrWatchDog.Interval = 30 * 1000;
                tmrWatchDog.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("OnStartALPS error: " + ex.Message);
            }
        }
        /// <summary>
        /// Ends the ALPS stage, on a stop reply or a watchdog timeout. Outside repeat mode, if no
        /// slave replied, it restarts ALPS while retryAction is 0, 1 or 2. At 3 it logs that
        /// retries ended, and beyond that it stays silent. In repeat mode it schedules the next
        /// round.
        /// </summary>
        private void OnALPS_OFF()
        {
            curWatchDog = enumWatchDog.Initial;
            tmrWatchDog.Stop();

            if (!cbRepeat.Checked)
            {
                dgvSlaveTable.Enabled = true;
                if (isRetry)
                {
                    if (this.retryAction < RETRYALPS)
                    {
                        System.Threading.Thread.Sleep(1000);
                        if (adapAPI != null)
                        {
                            adapAPI.StartALPS();
                        }
                        retryAction++;
                        rtbState.AppendText("Retry " + retryAction + "..." + "\n");
                    }
                    else if (retryAction == RETRYALPS)
                    {
                        rtbState.AppendText("Retry is terminated." + "\n");
                        GC.Collect();
                    }
                }
                else
                {
                    GC.Collect();
                }
            }
            else
            {
                GC.Collect();
                tmrRepeat.Interval = Convert.ToInt32(nudRepeatInterval.Value) * 1000;
                tmrRepeat.Start();
            }
        }
        /// <summary>
        /// Runs when the clear-address reply arrives, and stops the short watchdog armed by
        /// tsmiAction_Click or tmrRepeat_Tick. Poll modes send one poll packet per chosen row and
        /// then start ALPS; send modes hand off to SendSlaveSub.
        /// </summary>
        private void OnAddressClear()
        {
            tmrWatchDog.Stop();
            UInt16 address = 0;
            try
            {
                // repeatCount restarts each round, so each tick adds only this round's slaves to
                // total.
                this.repeatCount = 0;
                if ((curState == enumClearState.Poll) || (curState == enumClearState.PollAll))
                {
                    for (int i = 0; i < this.dgvSlaveTable.Rows.Count; i++)
                    {
                        // In single-poll mode, unchecked rows are skipped, and so are rows whose
                        // check box holds no value. PollAll polls every row, and
                        // tsmiAction_Click has already checked all of them.
                        if ( (curState == enumClearState.Poll) &&
                            ((Convert.ToString(this.dgvSlaveTable.Rows[i].Cells["colSelect"].Value) == "") ||
                             (Convert.ToString(this.dgvSlaveTable.Rows[i].Cells["colSelect"].Value).ToLower() == "false"))) 
                            continue;

                        // The ID comes from the bound DataRow and is parsed by
                        // ConvertStringToUshort, for example "1234".
                        DataRow dtRow = (this.dgvSlaveTable.Rows[i].DataBoundItem as DataRowView).Row;
                        address = RalvoNex_API.ConvertStringToUshort(dtRow["ID"].ToString().Trim());
                        ShowMsg("[Poll] Slave ID=0x" + dtRow["ID"].ToString(), rtbState);
                        adapAPI.SendPollPacket(address);
                        System.Threading.Thread.Sleep(DELAYSEC);
                        this.repeatCount++;
                    }
                    // ALPS only starts after every poll packet has gone out, DELAYSEC apart.
                    OnALPS_ON();
                }
                else if (!SendSlaveSub(this.sendFile))
                {
                    // A send that fails is ended by the watchdog, as a send with no answer is.
                    tmrWatchDog.Start();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("OnAddressClear error: "+ex.Message);
            }
         
        }
		/// <summary>
		/// A poll reply means a slave answered, so OnALPS_OFF will not retry.
		/// </summary>
		private void OnRespondPoll(structSystemPacket packet)
        {
            if (!cbRepeat.Checked) { isRetry = false; }
            OnSlaveHealth(packet);
        }
        /// <summary>
        /// Same as a poll reply, for the data-finished packet of an image send.
        /// </summary>
        private void OnDataFinished(structSystemPacket packet)
        {
            if (!cbRepeat.Checked) { isRetry = false; }
            OnSlaveHealth(packet);
        }
        /// <summary>
        /// Updates the slave's row and logs a wake-up from an address that no row holds. Rows are
        /// matched by numeric value here, while OnSlaveHealth matches by upper-cased text.
        /// </summary>
        private void OnRespondJoinPacket(structSystemPacket packet)
        {
            bool foundID = false;
            OnSlaveHealth(packet);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                UInt16 itemID = RalvoNex_API.ConvertStringToUshort(dt.Rows[i]["ID"].ToString());
                if (itemID == packet.Address)
                {
                    foundID = true;
                    break;
                }
            }
            if (!foundID)
            {
                ShowMsg(" An unknown slave ID " + RalvoNex_API.ConvertUshortToString(packet.Address) + " wakes up.", rtbState);
            }
        }
        /// <summary>
        /// Writes one slave's signal, battery, temperature and time into its row and saves the
        /// list. In repeat mode each non-join reply also counts as a success.
        /// </summary>
        private void OnSlaveHealth(structSystemPacket packet)
        {
            try
            {
                if (this.cbRepeat.Checked && packet.CommandType != (byte)enumSystemPacketType.T_Respond_Join)
                {
                    this.suc++;
                    tsslRepeat.Text = "Result:  Success=" + suc + "     Failure=" + fail + "    Total=" + total;
                }

                string id = RalvoNex_API.ConvertUshortToString(packet.Address).ToUpper();
                foreach (DataRow dtRow in dt.Rows)
                {
                    if (dtRow["ID"].ToString().ToUpper() == id)
                    {
                        // Bytes are read as signed, so 0xB8 becomes -72 and is stored as "-72db",
                        // the form CellPainting parses.
                        dtRow["RSSI_RX"] = System.Convert.ToString((sbyte)packet.Data[0]) + "db";
                        dtRow["RSSI_TX"] = System.Convert.ToString((sbyte)packet.Data[2]) + "db";
                        // The battery byte is in tenths of a volt: 33 becomes 3.3 and is stored as
                        // "3.3v". Temperature is stored as the raw byte.
                        double batteryVol = System.Convert.ToDouble(packet.Data[4]) / 10;
                        dtRow["Battery"] = batteryVol.ToString("0.0") + "v";
                        dtRow["Temperature"] = packet.Data[5].ToString();
                        // The column is named "Status", and DataTable finds it by this name
                        // regardless of case.
                        dtRow["status"] = DateTime.Now.ToString("MM/dd HH:mm:ss");
                        // The XML is only written when a row matched; replies from unknown
                        // addresses change nothing.
                        DataTableToXML(dt);
                        break;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Entry 0 of lstRepeat already had the full address packet. Entries 1 to COPYTAGMAX-1 get
        /// copy packets pointing at curImageInfo's slave and panel type, so with five entries only
        /// 1, 2 and 3 are sent. One entry or none sends nothing.
        /// </summary>
        private void OnAddressCopyPacket()
        {
            try
            {
                if (lstRepeat.Count <= 1)
                { return; }
                for (int i = 1; i < lstRepeat.Count; i++)
                {
                    if (i >= COPYTAGMAX)
                    { break; }
                    adapAPI.SendCopyAddressPacket(lstRepeat[i], curImageInfo.SlaveID, (enumPanelSize)curImageInfo.PanelType);
                    System.Threading.Thread.Sleep(DELAYSEC);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Sends count idle packets to consecutive IDs above 65280, one per DELAYSEC; a count of 8
        /// uses 65281 to 65288.
        /// </summary>
        private void SendDummyPacket(int count)
        {
            for (int i = 1; i <= count; i++)
            {
                adapAPI.SendIdlePacket(Convert.ToUInt16(65280 + i));
                System.Threading.Thread.Sleep(DELAYSEC); 
            }
        }

        /// <summary>
        /// Sends the chosen image for the current panel size. It returns false for non-send states
        /// or on any exception. In RF mode unchecked rows get an idle packet and checked rows join
        /// lstRepeat; in USB mode the image goes to ID 65280.
        /// </summary>
        private bool SendSlaveSub(string imageFile)
        {
            string str_curState = "";
            enumPanelSize panelSize = enumPanelSize.EPD144;
            UInt16 onlineID = 0;
            try
            {
                #region Action by Slave Size
                switch (curState)
                {
                    //Change Panel Size
                    case enumClearState.Send144: str_curState = "1.44"; panelSize = enumPanelSize.EPD144; break;
                    case enumClearState.Send20: str_curState = "2"; panelSize = enumPanelSize.EPD20; break;
                    case enumClearState.Send27: str_curState = "2.7"; panelSize = enumPanelSize.EPD27; break;
                    default: return false;
                }
                #endregion
                #region Action by USB or RF
                if (rbRF.Checked)
                {
                    this.lstRepeat.Clear();

                    for (int i = 0; i < this.dgvSlaveTable.Rows.Count; i++)
                    {
                        DataGridViewRow dgvRow = this.dgvSlaveTable.Rows[i];
                        // A null ID cell throws here, and the method then returns false.
                        onlineID = RalvoNex_API.ConvertStringToUshort(dgvRow.Cells["colSlaveID"].Value.ToString());
                        // An empty check cell, read from DBNull as "", counts as unchecked.
                        if ((Convert.ToString(dgvSlaveTable.Rows[i].Cells["colSelect"].Value).ToLower() == "false") ||
                             (Convert.ToString(dgvSlaveTable.Rows[i].Cells["colSelect"].Value) == ""))
                        {
                            adapAPI.SendIdlePacket(onlineID);
                        }
                        else
                        {
                            lstRepeat.Add(onlineID);
                            if (lstRepeat.Count == 1)
                            {
                                // Only the first checked slave gets the image; its address packet
                                // arms a 60 s watchdog.
                                curImageInfo = adapAPI.SendAddressPacket(onlineID, imageFile, panelSize);
                                tmrWatchDog.Interval = 60 * 1000;
                                tmrWatchDog.Start();
                            }
                            repeatCount++;
                        }
                        System.Threading.Thread.Sleep(DELAYSEC);
                    }
                    // Logged once after all rows have been handled.
                    ShowMsg("[Data] " + str_curState + "\" image to Slave", rtbState);
                }
                else
                {
                    curImageInfo = adapAPI.SendAddressPacket(65280, imageFile, panelSize);
                    tmrWatchDog.Interval = 60 * 1000;
                    tmrWatchDog.Start();
                    // A USB send always counts as one target in the repeat totals.
                    repeatCount = 1;
                    ShowMsg("[Data] " + str_curState + "\" image to Host", rtbState);
                }
                return true;
                #endregion
            }
            catch
            {
                return false;
            }
                       
        }

        #endregion

        #region Watch Dog

        /// <summary>
        /// 控制顯示停留時間
        /// </summary>
        private void tmrWatchDog_Tick(object sender, EventArgs e)
        {
            // One-shot: it stops first, then ends whichever stage curWatchDog names. Initial means
            // the clear-address or send step got no answer. A repeat run then goes straight to the
            // next round, and otherwise the grid is unlocked.
            tmrWatchDog.Stop();
            if (curWatchDog == enumWatchDog.Initial)
            {
                if (cbRepeat.Checked)
                {
                    tmrRepeat_Tick(sender, e); return;
                }
                this.dgvSlaveTable.Enabled = true;
            }
            else if (curWatchDog == enumWatchDog.StartALPS)
            {
                //Retry send
                this.OnALPS_OFF();
            }
            else if (curWatchDog == enumWatchDog.HostShow)
            {
                this.OnHostShowOFF();
            }
        }
        #endregion

        #region Main Form
        /// <summary>
        /// Sets the caption and restores the repeat count. It then builds the slave table schema,
        /// loads Slaves.xml into it and binds it to the grid.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = CAPTION + "v" + Application.ProductVersion;
                // Assigning Value raises nudRepeatTimes_ValueChanged, which saves the same value
                // back.
                nudRepeatTimes.Value = RalvoNex.Properties.Settings.Default.RepeatTimes;
                //Initial dataTable
                dt = new DataTable("Slave", "SlaveList");
                DataColumn dc_ID = new DataColumn("ID", Type.GetType("System.String"));
                DataColumn dc_RSSI_RX = new DataColumn("RSSI_RX", Type.GetType("System.String"));
                DataColumn dc_RSSI_TX = new DataColumn("RSSI_TX", Type.GetType("System.String"));
                DataColumn dc_Battery = new DataColumn("Battery", Type.GetType("System.String"));
                DataColumn dc_Temperature = new DataColumn("Temperature", Type.GetType("System.String"));
                DataColumn dc_Status = new DataColumn("Status", Type.GetType("System.String"));
                DataColumn dc_Checked = new DataColumn("Checked", Type.GetType("System.Boolean"));
       
                dt.Columns.Add(dc_ID);
                dt.Columns.Add(dc_RSSI_RX);
                dt.Columns.Add(dc_RSSI_TX);
                dt.Columns.Add(dc_Battery);
                dt.Columns.Add(dc_Temperature);
                dt.Columns.Add(dc_Status);
                dt.Columns.Add(dc_Checked);
                // The ID key makes btnAddSlave_Click's Contains check work and makes Rows.Add
                // refuse a duplicate ID.
                dt.PrimaryKey = new DataColumn[1] { dc_ID };
                // IDs sort as text in the grid, not as numbers.
                dt.DefaultView.Sort = "ID";
                XML_ToDataTable(slavesXML);

                // Binding after the load makes the grid open with the saved rows.
                this.dgvSlaveTable.DataSource = dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Load error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the port list once the window is visible.
        /// </summary>
        private void form_main_Shown(object sender, EventArgs e)
        {
            try
            {
                btnScan_Click(sender, e);
            }
            catch
            {
            }
          
        }
        /// <summary>
        /// KeyPreview is set on the form, so Alt+D toggles the repeat/debug panel whichever control
        /// has focus.
        /// </summary>
        private void form_main_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.D: //(+Alt +D)
					if (e.Alt)
					{
						panDebug.Visible = !panDebug.Visible;
					}
				
                    break;
            }
        }
		/// <summary>
		/// Disconnect stops timers and disposes the API when the window closes.
		/// </summary>
		private void form_main_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				Disconnect();
			}
			catch { }
		}

		/// <summary>
		/// Asks only when some pane holds text; answering No keeps the window open.
		/// </summary>
		private void form_main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (rtbProtocol.Text.Trim() == "" && rtbSystem.Text.Trim() == "" && rtbState.Text.Trim() == "")
                return;
            if (MessageBox.Show("Do you want to exit without saving logs?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                e.Cancel = true;            
            }
        }

        /// <summary>
        /// Adds the typed ID (MaxLength 4) with placeholder values and saves the list. An ID
        /// already in the table is ignored without a message.
        /// </summary>
        private void btnAddSlave_Click(object sender, EventArgs e)
        {
            if (dt == null || txtSlaveID.Text.Trim() == "") return;
            try
            {
                if (dt.Rows.Contains(txtSlaveID.Text.Trim()) == false)
                {
                    DataRow dtRow = dt.NewRow();
                    dtRow["ID"] = txtSlaveID.Text.Trim();
                    dtRow["RSSI_RX"] = "0";
                    dtRow["RSSI_TX"] = "0";
                    dtRow["Battery"] = "0.0v";
					dtRow["Temperature"] = "0";
                    dtRow["status"] = "00/00 00:00:00";
					dtRow["checked"] = false;
                    dt.Rows.Add(dtRow);
                    DataTableToXML(dt);
                    txtSlaveID.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the modal update dialog on the same API. Packet logging and cell painting here are
        /// detached while it runs and re-attached afterwards. The dialog runs in host mode when
        /// hostID is 0 and in debug mode when the debug panel is showing.
        /// </summary>
        private void btnInitial_Click(object sender, EventArgs e)
        {
            if (adapAPI == null) { return; }
            adapAPI.clear_ReceiveDatas();
            // -= with a new delegate removes the handler subscribed earlier, because delegates for
            // the same target and method compare equal.
            adapAPI.OnRFPacketLog -= new RalvoNex_API.eventHandler(OnRFPacketLog);
            dgvSlaveTable.CellPainting -= new DataGridViewCellPaintingEventHandler(dgvSlaveTable_CellPainting);
            try
            {
				form_update formUpdate = new form_update();
				formUpdate.Owner = this;//指定自己的Form為其他的Parent
				formUpdate.API = adapAPI;
				if (hostID == 0) formUpdate.IsHost = true;
				if (this.panDebug.Visible)
					formUpdate.IsDebug = true;
                formUpdate.ShowDialog();
                formUpdate.Dispose();
			}catch { }


			adapAPI.OnRFPacketLog += new RalvoNex_API.eventHandler(OnRFPacketLog);
            dgvSlaveTable.CellPainting += new DataGridViewCellPaintingEventHandler(dgvSlaveTable_CellPainting);
        }

        #endregion
        #region MenuStrip Event
        private void tsmiClear_Click(object sender, EventArgs e)
        {
            // Mono does not give the focus back to the log pane when the dialog closes, so the
            // pane is taken before the dialog and focused again after it.
            RichTextBox focusedLog = rtbProtocol.Focused ? rtbProtocol : rtbState.Focused ? rtbState : rtbSystem.Focused ? rtbSystem : null;
            if (MessageBox.Show("Are you sure to clear all messages?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                return;
            if (focusedLog != null) focusedLog.Focus();

            // Only the focused pane is cleared. contextMenuStrip_Opening focused the pane the menu
            // was opened on, so with none focused nothing happens.
            if (rtbProtocol.Focused) { rtbProtocol.Clear(); return; }
            else if (rtbState.Focused) { rtbState.Clear(); return; }
            else if (rtbSystem.Focused) { rtbSystem.Clear(); return; }

        }
        /// <summary>
        /// Removes every selected row from dt and saves the list after each removal.
        /// </summary>
        private void tsmiDeleteSlave_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow dgvRow in dgvSlaveTable.SelectedRows)
                {
                    DataRow dtRow = (dgvRow.DataBoundItem as DataRowView).Row;
                    dt.Rows.Remove(dtRow);
                    DataTableToXML(dt);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region Set Menustrip for filling each action
        /// <summary>
        /// Poll, SendImage
        /// </summary>
        private void tsmiAction_Click(object sender, EventArgs e)
        {
            // Entry point for the poll and send menu items. It sets curState, prepares the
            // targets, sends a clear-address packet and arms a 3 s watchdog; the reply leads on to
            // OnAddressClear.
            if (adapAPI == null) { return; }
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            adapAPI.clear_ReceiveDatas();
            // Counted before the state is set; for sends this also unchecks every checked row
            // after the fourth.
            total = CalcSelectedItemsCount(sender);
            try
            {
                switch (tsmi.Name)
                {
                    //Poll One
                    case "tsmiPollOne": curState = enumClearState.Poll; break;
                    //Poll All
                    case "tsmiPollAll": curState = enumClearState.PollAll; break;
                    //Host
                    case "tsmiSend144Host":
                    //Slave
                    case "tsmiSend144Slave":
                        curState = enumClearState.Send144;
                        break;
                    //Host
                    case "tsmiSend20Host":
                    //Slave
                    case "tsmiSend20Slave":
                        curState = enumClearState.Send20;
                        break;
                    //Host
                    case "tsmiSend27Host":
                    //Slave
                    case "tsmiSend27Slave":
                        curState = enumClearState.Send27;
                        break;
                    default: return;
                }
                sendFile = "";
                if (curState == enumClearState.Poll)
                {
                    // A single poll with nothing checked is cancelled.
                    if (total <= 0) { curState = enumClearState.Initial; return; }
                }
                else if (curState == enumClearState.PollAll)
                {
                    total = this.dgvSlaveTable.Rows.Count;
                    for (int i = 0; i < this.dgvSlaveTable.Rows.Count; i++)
                    {
                        this.dgvSlaveTable.Rows[i].Cells["colSelect"].Value = true;
                    }
                }
                else
                {
                    // A USB send has exactly one target, the host, whatever the grid shows.
                    if (rbUSB.Checked) { total = 1; }
                    if (total <= 0) { return; }
                    OpenFileDialog openFile = new OpenFileDialog();
                    openFile.Filter = "Bitmap file(*.bmp)|*.bmp|All file(*.*)|*.*";
                    openFile.InitialDirectory = imgFolder;
                    if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        sendFile = openFile.FileName;
                        pbPreview.Image = RalvoNex_API.ReadImage(sendFile);
                    }
                    else
                    { curState = enumClearState.Initial; return; }
                }

                if (!cbRepeat.Checked)
                { retryAction = 0; }

                // The grid stays locked until a stage ends and unlocks it.
                dgvSlaveTable.Enabled = false;
                adapAPI.SendClearAddressPacket();

                tmrWatchDog.Interval = 3000;
                tmrWatchDog.Start();
            }
            catch
            {
                curState = enumClearState.Initial;
            }
        }
        #endregion
        /// <summary>
        /// Writes the lines of the focused pane to the chosen text file, replacing its contents.
        /// Cancelling, or having no pane focused, writes nothing.
        /// </summary>
        private void tsmiSaveAs_Click(object sender, EventArgs e)
        {
            string file = "";
            // Mono does not give the focus back to the log pane when the dialog closes, so the
            // pane is taken before the dialog and focused again after it.
            RichTextBox focusedLog = rtbProtocol.Focused ? rtbProtocol : rtbState.Focused ? rtbState : rtbSystem.Focused ? rtbSystem : null;
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "Text file (*.txt)|*.txt";
                dialog.DefaultExt = ".txt";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    file = dialog.FileName;
                }
                else
                {
                    return;
                }
                // The pane is re-focused before the checks below so that the right one is saved.
                if (focusedLog != null) focusedLog.Focus();
                if (rtbProtocol.Focused)
                {
                    using (var stream = new StreamWriter(file, false))
                    {
                        foreach (string o in rtbProtocol.Lines)
                        {
                            stream.WriteLine(o);
                        }
                    }
                }
                else if (rtbState.Focused)
                {
                    using (var stream = new StreamWriter(file, false))
                    {
                        foreach (string o in rtbState.Lines)
                        {
                            stream.WriteLine(o);
                        }
                    }
                }
                else if (rtbSystem.Focused)
                {
                    using (var stream = new StreamWriter(file, false))
                    {
                        foreach (string o in rtbSystem.Lines)
                        {
                            stream.WriteLine(o);
                        }
                    }
                }  
            }
            catch { }
        }
        /// <summary>
        /// Toggles detailed protocol logging on the device. It can only be turned on while
        /// connected, but turning it off always clears the check.
        /// </summary>
        private void tsmiEnableDebug_Click(object sender, EventArgs e)
        {
            if (tsmiEnableDebug.Checked == false)
            {
                if (adapAPI != null)
                    adapAPI.EnableDebug(true);
                else
                    return;
                tsmiEnableDebug.Checked = true;
            }
            else
            {
                if (adapAPI != null)
                    adapAPI.EnableDebug(false);
                tsmiEnableDebug.Checked = false;
            }
        }
        #endregion
        #region Repeat

        /// <summary>
        /// Checking starts a repeat run: it stops any ALPS or host-show watchdog, resets counters
        /// and locks the transmission mode. The run begins when an action is picked. Unchecking
        /// stops it, works out failures and shows a report when anything was counted.
        /// </summary>
        private void cbRepeat_CheckedChanged(object sender, EventArgs e)
        {
            if (cbRepeat.Checked)
            {
                try
                {
                    if ((curWatchDog == enumWatchDog.StartALPS) || (curWatchDog == enumWatchDog.HostShow))
                    {
                        GC.Collect();
                        tmrWatchDog.Stop();
                        this.dgvSlaveTable.Enabled = true;
                    }

                    nudRepeatTimes.Enabled = true;
                    nudRepeatInterval.Enabled = true;
                    tsslRepeat.Visible = true;
                    rbRF.Enabled = false;
                    rbUSB.Enabled = false;
                    suc = 0;
                    fail = 0;
                    total = 0;
                    // With the state at Initial, tmrRepeat_Tick does nothing until an action sets
                    // a new state.
                    curState = enumClearState.Initial;
                    tsslRepeat.Text = "Result:  Success=" + suc + "     Failure=" + fail + "    Total=" + total;
                    repeatStart = DateTime.Now;
                }
                catch { }
            }
            else
            {
                try
                {
                    tmrRepeat.Stop();
                    dgvSlaveTable.Enabled = true;
                    nudRepeatTimes.Enabled = false;
                    nudRepeatInterval.Enabled = false;
                    rbRF.Enabled = true;
                    rbUSB.Enabled = true;
                    curState = enumClearState.Initial;
                    // fail is derived, not counted: total 10 with suc 8 gives 2.
                    fail = total - suc;
                    tsslRepeat.Text = "Result:  Success=" + suc + "     Failure=" + fail + "    Total=" + total;
                    if (total <= 0) { return; }

                    //Show Report
                    string selectedIDs = "", msg = "";
                    float successfulRate = 0;
                    
                    msg = msg + "From: " + repeatStart.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
                    msg = msg + "End:    " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
                    msg = msg + "Image file name: " + sendFile + "\n";
                    if (!rbUSB.Checked)
                    {
                        for (int i = 0; i < this.dgvSlaveTable.Rows.Count; i++)
                        {
                            if (Convert.ToString(dgvSlaveTable.Rows[i].Cells["colSelect"].Value).ToLower() == "true")
                            {
                                selectedIDs = selectedIDs + dgvSlaveTable.Rows[i].Cells["colSlaveID"].Value.ToString().Trim() + ",";
                            }
                        }
                        // The trailing comma is cut, so "1234,5678," becomes "1234,5678".
                        msg = msg + "Slaves: " + selectedIDs.Substring(0, selectedIDs.Length - 1) + "\n";
                    }
                    else
                    {
                        msg += "Slaves: " + "\n";

                    }
                    msg = msg + "Success:" + suc + "\n";
                    msg = msg + "Fail:" + fail + "\n";
                    msg = msg + "Total:" + total + "\n";
                    try
                    { successfulRate = (float)suc / total * 100; }
                    catch {}
                    msg = msg + "Successful Rate: " + successfulRate.ToString("0.0") + "%\n";

                    form_report formReport = new form_report();
                    formReport.LogText = msg;
                    formReport.srcImage = sendFile;
                    formReport.ShowDialog();
                }
                catch { }
                finally { tsslRepeat.Visible = false; }
            }
        }
        /// <summary>
        /// Runs one repeat round. It updates fail, ends the run once total reaches the repeat
        /// count, adds this round's slaves to total and sends a new clear-address packet with a 5 s
        /// watchdog. The same curState and sendFile carry through the whole run.
        /// </summary>
        private void tmrRepeat_Tick(object sender, EventArgs e)
        {
            tmrRepeat.Stop();
            try
            {
                if (curState == enumClearState.Initial) { return; }
                if (total > 0)
                { fail = total - suc; }
                // Visible reads false while panDebug is hidden, so the limit only applies while
                // that panel is shown. With 2 slaves and a limit of 500, the run ends at the first
                // tick where total is 500 or more.
                if ((nudRepeatTimes.Visible) && (total >= nudRepeatTimes.Value))
                {
                    cbRepeat.Checked = false; return;
                }
                total = total + repeatCount;
                tsslRepeat.Text = "Result:  Success=" + suc + "     Failure=" + fail + "    Total=" + total;
                if (adapAPI != null)
                {
                    adapAPI.SendClearAddressPacket();
                    tmrWatchDog.Interval = 5 * 1000;
                    tmrWatchDog.Start();
                }
            }
            catch { }
        }
        /// <summary>
        /// Counts checked rows. Polls count them all. Sends keep only the first COPYTAGMAX: with
        /// six checked the count is 4, and rows five and six are unchecked.
        /// </summary>
        private int CalcSelectedItemsCount(object sender)
        {
            int count = 0;
            int slaveSelectedCount = 0;

            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            try
            {
                for (int i = 0; i < this.dgvSlaveTable.Rows.Count; i++)
                {
                    if (Convert.ToString(dgvSlaveTable.Rows[i].Cells["colSelect"].Value).ToLower() == "true")
                    {
                        if ((tsmi.Name == "tsmiPollOne") || (tsmi.Name == "tsmiPollAll"))
                        {
                            count = count + 1;
                        }
                        else
                        {
                            if (slaveSelectedCount < COPYTAGMAX)
                            { 
                                slaveSelectedCount = slaveSelectedCount + 1;
                                count = count + 1;
                            }
                            else { dgvSlaveTable.Rows[i].Cells["colSelect"].Value = false; }

                        }
                    }
                }
            }
            catch { }
            return count;    
        }
        #endregion
        /// <summary>
        /// Updates the status-bar clock every second.
        /// </summary>
        private void tmrClock_Tick(object sender, EventArgs e)
        {
            tsslClock.Text = DateTime.Now.ToString("MM/dd HH:mm:ss"); 
        }
        /// <summary>
        /// Ends the ALPS stage the same way a stop reply does.
        /// </summary>
        private void tmrALPS_Tick(object sender, EventArgs e)
        {
            OnALPS_OFF();
        }

        #region DataGridView
        /// <summary>
        /// Colours the two RSSI cells by signal strength. Empty and "0" placeholders are left
        /// unpainted, and values that do not parse are skipped by the catch.
        /// </summary>
        private void dgvSlaveTable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
                DataGridViewRow dgvRow = this.dgvSlaveTable.Rows[e.RowIndex];
                DataGridViewCell cell = dgvRow.Cells[e.ColumnIndex];

                if ((e.ColumnIndex == this.dgvSlaveTable.Columns["ColRSSI_RX"].Index) ||
                    (e.ColumnIndex == this.dgvSlaveTable.Columns["ColRSSI_TX"].Index))
                {
                    string signalDbm = cell.Value.ToString();
                    if ((signalDbm.Trim() == "") || (signalDbm.Trim() == "0"))
                    { }
                    else
                    {
                        // This takes the digits between the sign and "db" as the magnitude.
                        // "-72db" becomes 72 and "-100db" 100, which is then compared against
                        // the colour thresholds.
                        int signalMagnitude = Convert.ToInt32(signalDbm.Substring(1, signalDbm.Length - 3));
                        FillColumnColor(cell, signalMagnitude, e);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fill column color depending on the signal magnitude
        /// </summary>
        private void FillColumnColor(DataGridViewCell oCell, int magnitude, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                e.AdvancedBorderStyle.All = DataGridViewAdvancedCellBorderStyle.Single;
                oCell.Style.SelectionForeColor = System.Drawing.Color.Black;

                if (magnitude <= 50)
                {
                    oCell.Style.SelectionBackColor = System.Drawing.Color.MediumSeaGreen;
                    oCell.Style.BackColor = System.Drawing.Color.MediumSeaGreen;
                }
                if ((magnitude > 50) && (magnitude <= 70))
                {
                    oCell.Style.SelectionBackColor = System.Drawing.Color.Yellow;
                    oCell.Style.BackColor = System.Drawing.Color.Yellow;
                }
                if ((magnitude > 70) && (magnitude <= 85))
                {
                    oCell.Style.SelectionBackColor = System.Drawing.Color.Orange;
                    oCell.Style.BackColor = System.Drawing.Color.Orange;
                }
                if (magnitude > 85)
                {
                    oCell.Style.SelectionBackColor = System.Drawing.Color.Red;
                    oCell.Style.BackColor = System.Drawing.Color.Red;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// The grid is read-only, so check boxes are toggled here by hand and the list is saved.
        /// Null or DBNull counts as false, so the first click checks.
        /// </summary>
        private void dgvSlaveTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex >= 0 && e.RowIndex >= 0 && dgvSlaveTable.Columns[e.ColumnIndex].GetType().Name == "DataGridViewCheckBoxColumn")
                {
                    object o = dgvSlaveTable[e.ColumnIndex, e.RowIndex].Value;
                    Boolean b = (o != null) && (o.ToString().ToLower() == "true");
                    dgvSlaveTable[e.ColumnIndex, e.RowIndex].Value = !b;
                    DataTableToXML(dt);
                }
            }
            catch { }
        }
        #endregion
        #region SlaveList

        /// <summary>
        /// Rewrites the whole file on each call, with the schema the table carries; errors are
        /// shown in a message box.
        /// </summary>
        private void DataTableToXML(DataTable dt)
        {
            try
            {
                dt.WriteXml(this.slavesXML);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Loads rows into the existing dt schema. DTDs are refused and no resolver is used, so the
        /// file cannot pull in outside content. A missing or unreadable file leaves the table
        /// empty.
        /// </summary>
        private void XML_ToDataTable(string xmlFile)
        {
            try
            {
                using (Stream stream = new FileStream(xmlFile, FileMode.Open, FileAccess.Read))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(stream, settings))
                    {
                        dt.ReadXml(reader);
                    }
                }
            }
            catch { }
        }

        #endregion
        #region Config_XML

        /// <summary>
        /// Writes a default config with three COM entries under RalvoNex_Manager, each holding
        /// EPD_VID, EPD_PID and Device attributes. ReadConfigXML reads these, and a write failure
        /// is silent.
        /// </summary>
        private void CreateConfigXML(string saveFile)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", ""));
                XmlNode nd = xmlDoc.CreateNode(XmlNodeType.Element, "RalvoNex_Manager", "");
                
                XmlNode com1 = xmlDoc.CreateNode(XmlNodeType.Element, "COM", "");
                XmlAttribute t1_VID = xmlDoc.CreateAttribute("EPD_VID");
                XmlAttribute t1_PID = xmlDoc.CreateAttribute("EPD_PID");
                XmlAttribute t1_Device = xmlDoc.CreateAttribute("Device");
                t1_VID.Value = "0451"; t1_PID.Value = "F430"; t1_Device.Value = "MSP430 Application UART";
                com1.Attributes.Append(t1_VID); com1.Attributes.Append(t1_PID); com1.Attributes.Append(t1_Device);
                nd.AppendChild(com1);
                
                XmlNode com2 = xmlDoc.CreateNode(XmlNodeType.Element, "COM", "");
                XmlAttribute t2_VID = xmlDoc.CreateAttribute("EPD_VID");
                XmlAttribute t2_PID = xmlDoc.CreateAttribute("EPD_PID");
                XmlAttribute t2_Device = xmlDoc.CreateAttribute("Device");
                t2_VID.Value = "0451"; t2_PID.Value = "F432"; t2_Device.Value = "MSP430 Application UART";
                com2.Attributes.Append(t2_VID); com2.Attributes.Append(t2_PID); com2.Attributes.Append(t2_Device);
                nd.AppendChild(com2);

                XmlNode com3 = xmlDoc.CreateNode(XmlNodeType.Element, "COM", "");
                XmlAttribute t3_VID = xmlDoc.CreateAttribute("EPD_VID");
                XmlAttribute t3_PID = xmlDoc.CreateAttribute("EPD_PID");
                XmlAttribute t3_Device = xmlDoc.CreateAttribute("Device");
                t3_VID.Value = "067B"; t3_PID.Value = "2303"; t3_Device.Value = "Prolific USB-to-Serial Comm Port(PL2303)";
                com3.Attributes.Append(t3_VID); com3.Attributes.Append(t3_PID); com3.Attributes.Append(t3_Device);
                nd.AppendChild(com3);

				xmlDoc.AppendChild(nd);
                xmlDoc.Save(saveFile);
                xmlDoc = null;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads every /RalvoNex_Manager/&lt;node&gt; element into a structCOM_Info. Elements
        /// missing an attribute are skipped; a load failure shows a message and returns an empty
        /// list.
        /// </summary>
        private List<structCOM_Info> ReadConfigXML(string configFile, string node)
        {
            List<structCOM_Info> lst = new List<structCOM_Info>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(configFile);
                XmlNodeList xnl = xmlDoc.SelectNodes("/RalvoNex_Manager/" + node);
                foreach (XmlNode xn in xnl)
                {
                    try
                    {
                        structCOM_Info oCOM = new structCOM_Info();
                        oCOM.VID = xn.Attributes["EPD_VID"].Value;
                        oCOM.PID = xn.Attributes["EPD_PID"].Value;
                        oCOM.Description = xn.Attributes["Device"].Value;
                        lst.Add(oCOM);
                    }
                    catch { }
                }
                xmlDoc = null;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Read config XML error: " + ex.Message);
            }
            return lst;
        }

        #endregion
        #region ToolStrip
        /// <summary>
        /// Saves the repeat count to user settings on every change, so it is restored at the next
        /// start.
        /// </summary>
        private void nudRepeatTimes_ValueChanged(object sender, EventArgs e)
        {
            RalvoNex.Properties.Settings.Default.RepeatTimes = this.nudRepeatTimes.Value;
            RalvoNex.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Focusing the control the menu opened on lets Clear and Save as tell which pane to act
        /// on.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                //Get the contextmenustrip
                ContextMenuStrip cms = sender as ContextMenuStrip;
                Control c = cms.SourceControl;
                if (c != null) { c.Focus(); }
            }
            catch { } 
        }
        #endregion

        /// <summary>
        /// RF mode uses the slave menu with poll and per-slave send items.
        /// </summary>
        private void rbRF_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRF.Checked)
			{
				dgvSlaveTable.ContextMenuStrip = conMenuRF;
			}
				
        }

        /// <summary>
        /// USB mode swaps in the menu that only sends images to the host.
        /// </summary>
        private void rbUSB_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUSB.Checked) {
				dgvSlaveTable.ContextMenuStrip = conMenuUSB;
			}

		}

        /// <summary>
        /// Keeps the error subscription in step with the Debug box while connected; Connect reads
        /// the box for new connections.
        /// </summary>
        private void cbDebug_CheckedChanged(object sender, EventArgs e)
        {
            if (adapAPI != null)
            {
                if (cbDebug.Checked) { adapAPI.OnErrorHandler += new RalvoNex_API.msgHandler(OnErrorHandler); }
                else { adapAPI.OnErrorHandler -= new RalvoNex_API.msgHandler(OnErrorHandler); }
            }
        }

		/// <summary>
		/// Refills the port list from FindDongles and selects the first port, if any.
		/// </summary>
		private void btnScan_Click(object sender, EventArgs e)
		{
			try
			{
				cbPort.Items.Clear();
				List<string> foundPort = FindDongles();
				foreach (string o in foundPort)
				{
					cbPort.Items.Add(o);
				}
				if (cbPort.Items.Count > 0) { cbPort.SelectedIndex = 0; }
			}
			catch
			{ }
		}

		/// <summary>
		/// The button text holds the connection state. It only changes to "Disconnect" in
		/// OnConnectedSub, after the API reports the link is up.
		/// </summary>
		private void btnConnect_Click(object sender, EventArgs e)
		{
			if (btnConnect.Text == "Connect")
			{
				if (cbPort.Text.Trim() != "")
					Connect(cbPort.Text.Trim());
			}
			else
			{
				if (adapAPI != null)
					adapAPI.IsConnected = false;
				cbPort.Enabled = true;
				btnScan.Enabled = true;
				panTransmission.Enabled = false;
				btnInitial.Enabled = false;
				dgvSlaveTable.Enabled = false; 
				btnConnect.Text = "Connect";
				// Disconnect also stops the timers and ends a repeat run before the board goes.
				Disconnect();

			}
			
		}

    }
}
