using System;
using System.Windows.Forms;

namespace RalvoNex
{
    public partial class form_update : Form
    {
        /// <summary>
        /// Connected board; form_main hands it in and unhooks its own packet handler meanwhile.
        /// </summary>
        public RalvoNex_API API { get; set; }
        public bool IsHost { get; set; }
        /// <summary>
        /// Shows each reply frame in the log below the buttons.
        /// </summary>
        public bool IsDebug { get; set; }

        private const int DELAYSEC = 200;
        private ConfigItem curItem = ConfigItem.initial;

        /// <summary>
        /// Command byte of the reply each step waits for, indexed by ConfigItem. A reply to a read
        /// carries the value; a reply to a write echoes it. write_FW has no command.
        /// </summary>
        private readonly byte[] replyCmd = new byte[] { 0,
            Protocol.Read_Version, Protocol.Read_NetworkID, Protocol.Read_SlaveID, Protocol.Read_Channel,
            Protocol.Read_TX_Power, Protocol.Read_SlotTime, Protocol.Read_EncryptKey, 0,
            Protocol.Write_NetworkID, Protocol.Write_SlaveID, Protocol.Write_Channel,
            Protocol.Write_TX_Power, Protocol.Write_SlotTime, Protocol.Write_EncryptKey };

        public form_update()
        {
            InitializeComponent();
        }

        private void form_update_Load(object sender, EventArgs e)
        {
            this.Text = IsHost ? "RalvoNex Host Configuration" : "RalvoNex Slave Configuration";
            rtbLog.Visible = IsDebug;
            API.OnRFPacketLog += new RalvoNex_API.eventHandler(OnRFPacketLog);
            SendItem(ConfigItem.read_FW);
        }

        private void form_update_FormClosed(object sender, FormClosedEventArgs e)
        {
            API.OnRFPacketLog -= new RalvoNex_API.eventHandler(OnRFPacketLog);
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            SendItem(ConfigItem.read_FW);
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            SendItem(ConfigItem.write_NetworkID);
        }

        /// <summary>
        /// Sends the read or write of one setting; its reply sends the next.
        /// </summary>
        private void SendItem(ConfigItem item)
        {
            curItem = item;
            switch (item)
            {
                case ConfigItem.read_FW: API.ReadFW_Version(); break;
                case ConfigItem.read_NetworkID: API.ReadNetworkID(); break;
                case ConfigItem.read_SlaveID: API.ReadSlaveID(); break;
                case ConfigItem.read_Channel: API.ReadChannel(); break;
                case ConfigItem.read_TxPower: API.ReadTX_Power(); break;
                case ConfigItem.read_TimeSlot: API.ReadSlotTime(); break;
                case ConfigItem.read_Encryption: API.ReadEncryptKey(); break;
                case ConfigItem.write_NetworkID: API.WriteNetworkID(RalvoNex_API.ConvertStringToUshort(txtNetworkID.Text.Trim())); break;
                case ConfigItem.write_SlaveID: API.WriteSlaveID(RalvoNex_API.ConvertStringToUshort(txtSlaveID.Text.Trim())); break;
                case ConfigItem.write_Channel: API.WriteChannel((byte)nudChannel.Value); break;
                case ConfigItem.write_TxPower: API.WriteTX_Power((byte)nudTxPower.Value); break;
                case ConfigItem.write_TimeSlot: API.WriteSlotTime(Convert.ToByte(cbTimeSlot.Text)); break;
                case ConfigItem.write_Encryption: API.WriteEncryptKey(txtEncryption.Text); break;
            }
        }

        private void OnRFPacketLog(object sender)
        {
            try
            {
                PacketEventHandler ph = new PacketEventHandler(OnRFPacketLogSub);
                this.BeginInvoke(ph, new object[] { sender });
            }
            catch { }
        }

        private void OnRFPacketLogSub(object sender)
        {
            // As in form_main, each packet is handled after a DELAYSEC pause.
            System.Threading.Thread.Sleep(DELAYSEC);
            try
            {
                structSystemPacket packet = (structSystemPacket)sender;
                if (IsDebug)
                {
                    rtbLog.AppendText("<-- 0x" + packet.CommandType.ToString("X2") + " " + BitConverter.ToString(packet.Data).Replace("-", " ") + "\n");
                }
                // Replies that are not the one the current step waits for are left alone.
                if (curItem == ConfigItem.initial || packet.CommandType != replyCmd[(int)curItem])
                    return;

                switch (packet.CommandType)
                {
                    case Protocol.Read_Version: txtFW.Text = RalvoNex_API.ConvertPacketToString(packet); break;
                    case Protocol.Read_NetworkID: txtNetworkID.Text = RalvoNex_API.ConvertUshortToString(RalvoNex_API.ConvertUshort(packet.Data[1], packet.Data[0])); break;
                    case Protocol.Read_SlaveID: txtSlaveID.Text = RalvoNex_API.ConvertUshortToString(RalvoNex_API.ConvertUshort(packet.Data[1], packet.Data[0])); break;
                    case Protocol.Read_Channel: nudChannel.Value = packet.Data[0]; break;
                    case Protocol.Read_TX_Power: nudTxPower.Value = packet.Data[0]; break;
                    case Protocol.Read_SlotTime: cbTimeSlot.SelectedItem = packet.Data[0].ToString(); break;
                    case Protocol.Read_EncryptKey: txtEncryption.Text = RalvoNex_API.ConvertPacketToString(packet); break;
                }
                // The last read ends the chain, and the last write reads every value back.
                if (curItem == ConfigItem.read_Encryption) { curItem = ConfigItem.initial; }
                else if (curItem == ConfigItem.write_Encryption) { SendItem(ConfigItem.read_FW); }
                else { SendItem(curItem + 1); }
            }
            catch (Exception ex)
            {
                MessageBox.Show("form_update error: " + ex.Message);
            }
        }
    }
}
