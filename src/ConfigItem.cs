/*
 * Numbers the steps of reading and writing device settings: read steps run 1 to 7, and each write
 * step is its read step plus seven.
 */
using System.Windows.Forms;

namespace RalvoNex
{
    enum ConfigItem
    {
        initial = 0,
        read_FW = 1,
        read_NetworkID = 2,
        read_SlaveID = 3,
        read_Channel = 4,
        read_TxPower = 5,
        read_TimeSlot = 6,
        read_Encryption = 7,
        write_FW = 8,
        write_NetworkID = 9,
        write_SlaveID = 10,
        write_Channel = 11,
        write_TxPower = 12,
        write_TimeSlot = 13,
        write_Encryption = 14,
    }
}
