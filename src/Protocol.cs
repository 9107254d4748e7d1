/*
 * Defines the byte vocabulary of the link to the host: one-byte command codes, short display names
 * for them, and structs for the packet frame and its payloads. The constants are compile-time
 * values, so enumSystemPacketType takes them straight from Protocol, and a received command byte
 * can be cast to that enum. Nothing here reads or writes data; the structs only name fields and
 * fix their widths.
 */
using System;
using System.Windows.Forms;

namespace RalvoNex
{
    /// <summary>
    /// The argument is untyped, so each handler must cast it to whatever type the raiser passes.
    /// </summary>
    public delegate void PacketEventHandler(Object o);

    public static class Protocol
    {
        public const byte Header = 0xAA;
        public const byte Address = 0x10;
        public const byte Address_Clear = 0x11;
        public const byte Address_Copy = 0x12;
        public const byte Idle = 0x20;
        public const byte Poll = 0x30;
        public const byte ALPS_ON = 0x31;
        public const byte ALPS_OFF = 0x32;
        public const byte Data = 0x40;
        public const byte Host_Show = 0x41;
        public const byte Enable_Debug = 0x50;
        public const byte Host_Config = 0x51;
        public const byte Host_Address = 0x52;
        public const byte Host_Data = 0x53;
        public const byte Host_Signature = 0x54;
        public const byte Host_Poll = 0x55;
        public const byte Host_Idle = 0x56;
        public const byte Data_Finished = 0x60;
        public const byte RespondPolling = 0x66;
        public const byte RespondJoinChannel = 0x67;

        /// <summary>
        /// Settings commands come in pairs: each Write code is even and its Read code is the next
        /// odd value, for example Write_Channel 0x74 and Read_Channel 0x75.
        /// </summary>
        public const byte Write_NetworkID = 0x70;
        public const byte Read_NetworkID = 0x71;
        public const byte Write_SlaveID = 0x72;
        public const byte Read_SlaveID = 0x73;
        public const byte Write_Channel = 0x74;
        public const byte Read_Channel = 0x75;
        public const byte Write_TX_Power = 0x76;
        public const byte Read_TX_Power = 0x77;
        public const byte Write_EncryptKey = 0x78;
        public const byte Read_EncryptKey = 0x79;
        public const byte Write_SlotTime = 0x7A;
        public const byte Read_SlotTime = 0x7B;

        /// <summary>
        /// Read_Version follows the last pair at 0x7C and has no write partner.
        /// </summary>
        public const byte Read_Version = 0x7C;
    }

    /// <summary>
    /// Display names for command codes; they match Protocol constants except PC, which has no code,
    /// and the settings commands have no alias.
    /// </summary>
    public static class ProtocolAlias
    {
        public const string Address = "Address";
        public const string Address_Clear = "Clear_Addr";
        public const string Address_Copy = "Copy_Addr";
        public const string Idle = "Idle";
        public const string Poll = "Poll";
        public const string ALPS_ON = "ALPS_ON";
        public const string ALPS_OFF = "ALPS_OFF";
        public const string Data = "Data";
        public const string Enable_Debug = "Enable_Debug";
        public const string PC = "PC";
        public const string Host_Show = "Host:Show";
        public const string Host_Config = "Host:Config";
        public const string Host_Address = "Host:Address";
        public const string Host_Data = "Host:Data";
        public const string Host_Signature = "Host:Signature";
        public const string Host_Poll = "Host:Poll";
        public const string Host_Idle = "Host:Idle";
        public const string Data_Finished = "Re:Data";
        public const string RespondPolling = "Re:Poll";
        public const string RespondJoinChannel = "Re:Join";
    }

    /// <summary>
    /// Field widths total six bytes: a two-byte slave ID, a state byte, a panel type byte, then a
    /// two-byte copy ID.
    /// </summary>
    public struct structCopyAddressPacket
    {
        public UInt16 SlaveID;
        public byte State;
        public byte PanelType;
        public UInt16 CopyID;
    }

    /// <summary>
    /// Payload of the address packet: the same order as structCopyAddressPacket, then the image
    /// size in pixels.
    /// </summary>
    public struct structImageInfo
    {
        public UInt16 SlaveID;
        public byte State;
        public byte PanelType;
        public UInt16 HORIZONTAL;
        public UInt16 VERTICAL;
    }

    /// <summary>
    /// One USB serial device: VID and PID as 4 hex digits, its description and its port name.
    /// </summary>
    public struct structCOM_Info
    {
        public string VID;
        public string PID;
        public string Description;
        public string Name;
        /// <summary>
        /// Takes pid before vid, the reverse of the field order, so callers must pass the PID
        /// first.
        /// </summary>
        public structCOM_Info(string pid, string vid, string description, string name)
        {
            PID = pid;
            VID = vid;
            Description = description;
            Name = name;
        }
    }

    /// <summary>
    /// Command bytes of the packets the host sends to the PC.
    /// </summary>
    public enum enumSystemPacketType
    {
        /// <summary>
        /// Members reuse Protocol codes; the three H_RW members carry only the Read codes 0x73,
        /// 0x7B and 0x7C, not the Write codes.
        /// </summary>
        T_Start_ALPS = Protocol.Address,
        T_Clear_ADDR = Protocol.Address_Clear,
        T_Stop_ALPS = Protocol.ALPS_OFF,
        H_Data = Protocol.Data,
        T_Host_Show = Protocol.Host_Show,
        T_Re_Data = Protocol.Data_Finished,
        T_Respond_Poll = Protocol.RespondPolling,
        T_Respond_Join = Protocol.RespondJoinChannel,
        H_RW_DEVICE_ID = Protocol.Read_SlaveID,
        H_RW_Slot_time = Protocol.Read_SlotTime,
        H_RW_VERSION = Protocol.Read_Version,
    }

    /// <summary>
    /// PacketLength is a single byte, so a stated length cannot exceed 255; Data is an array whose
    /// length the struct does not fix.
    /// </summary>
    public struct structSystemPacket
    {
        public byte Header;
        public byte PacketLength;
        public UInt16 Address;
        public byte CommandType;
        public byte[] Data;
        public byte CRC;
    }

    /// <summary>
    /// Each member names a link by sender then receiver, for example Host_PC for data going from
    /// host to PC.
    /// </summary>
    internal enum enumDirection
    { 
        PC_Host,
        Host_PC,
        Host_Slave,
        Slave_Host
    }

    public enum enumPanelSize
    {
        EPD144,
        EPD20,
        EPD27
    };
}
