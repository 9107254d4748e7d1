/*
 * Declares the Win32 pieces used to learn when USB or HID devices arrive or leave: message and
 * event codes, the RegisterDeviceNotification import and the device-interface filter. A window
 * registers with a filled filter, then receives WM_DEVICECHANGE with the event code in wParam.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Management;

namespace RalvoNex
{
    public static class Win32
    {
        public const int WM_DEVICECHANGE = 0x0219;

        // (wParam)
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        // RegisterDeviceNotification
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
        public const int DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001;

        // DEV_BROADCAST
        public const int DBT_DEVTYP_DEVICEINTERFACE = 0x0005;
        public const int DBT_DEVNODES_CHANGED = 0x0007;

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a null handle came back.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, Int32 Flags);

        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        /// <summary>
        /// dbcc_size must hold the struct size before the call; dbcc_name stands for the first
        /// character of a variable-length name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public short dbcc_name;
        }

        public static Guid GUID_DEVINTERFACE_HID = new Guid("{4D1E55B2-F16F-11CF-88CB-001111000030}");
        public static Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("{A5DCBF10-6530-11D2-901F-00C04FB951ED}");
    }
}
