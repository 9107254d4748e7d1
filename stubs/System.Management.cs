// Stand-in for System.Management (WMI), which Mono does not implement. A Win32_PnPEntity query is
// answered from the device list that the host dongle stand-in keeps in the working directory,
// Win32_PnPEntity.txt: one device a line, its PNPDeviceID, a tab, its Caption. Only what
// SerialPort_Kernel.GetPortNames calls is here. It carries the framework assembly's name,
// version and public key, so that Mono loads it in place of its own copy.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private const string DeviceList = "Win32_PnPEntity.txt";

        public ManagementObjectSearcher(string scope, string queryString)
        {
        }

        public ManagementObjectCollection Get()
        {
            var devices = new List<ManagementBaseObject>();
            if (File.Exists(DeviceList))
            {
                foreach (string line in File.ReadAllLines(DeviceList))
                {
                    string[] fields = line.Split('\t');
                    if (fields.Length != 2)
                        continue;
                    var properties = new Dictionary<string, object>();
                    properties["PNPDeviceID"] = fields[0];
                    properties["Caption"] = fields[1];
                    devices.Add(new ManagementBaseObject(properties));
                }
            }
            return new ManagementObjectCollection(devices);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IDisposable
    {
        private readonly List<ManagementBaseObject> objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            this.objects = objects;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(objects);
        }

        public void Dispose()
        {
        }

        public sealed class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementBaseObject> objects;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementBaseObject> objects)
            {
                this.objects = objects;
            }

            public ManagementBaseObject Current
            {
                get { return objects[index]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return ++index < objects.Count;
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }
    }
}
