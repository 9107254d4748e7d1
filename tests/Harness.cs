using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalvoNex.Tests
{
    /// <summary>
    /// form_main shown on a UI thread as Program.Main shows it, with the host dongle stand-in
    /// (stubs/dongle.py) plugged in beside it. The test run's working directory holds the port
    /// links and the device list; HOME is the run's own (tests/run.sh), so Slaves.xml is too.
    /// </summary>
    public sealed class App : IDisposable
    {
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
        public static readonly string SlavesXml = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RalvoNex", "Slaves.xml");
        private static readonly Control ui;
        public form_main Form;
        private Process dongle;

        static App()
        {
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ralvonex-" + Process.GetCurrentProcess().Id)).FullName);
            var ready = new ManualResetEvent(false);
            Control host = null;
            var thread = new Thread(() => { host = new Control(); host.CreateControl(); ready.Set(); Application.Run(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            ui = host;
        }

        /// <summary>Plugs in a dongle with the given stand-in options, then shows the window.</summary>
        public App(string dongleArgs = "", string slaves = null)
        {
            if (File.Exists(SlavesXml)) File.Delete(SlavesXml);
            if (slaves != null) File.WriteAllText(SlavesXml, slaves);
            if (dongleArgs != null) dongle = Plug(dongleArgs);
            Form = Get(() => { var f = new form_main(); f.Show(); return f; });
        }

        public static Process Plug(string args, string port = "COM7")
        {
            var p = Process.Start(new ProcessStartInfo("python3", Stubs + "/dongle.py --port " + port + " " + args) { UseShellExecute = false });
            WaitUntil(() => File.Exists(port) && File.ReadAllText("Win32_PnPEntity.txt").Contains("(" + port + ")"), 10, "the stand-in to plug in");
            return p;
        }

        /// <summary>Pulls a dongle stand-in out: SIGTERM lets it remove its link and its line.</summary>
        public static void Unplug(Process p)
        {
            if (p == null || p.HasExited) return;
            Process.Start("kill", "-TERM " + p.Id).WaitForExit();
            p.WaitForExit(5000);
        }

        public static T Get<T>(Func<T> f)
        {
            return (T)ui.Invoke(f);
        }

        /// <summary>Runs on the UI thread without waiting, as a click does; a dialog may then stay open.</summary>
        public static void Do(Action a)
        {
            ui.BeginInvoke(a);
        }

        public static void WaitUntil(Func<bool> condition, int seconds, string what)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("Waited " + seconds + " s for " + what);
                Thread.Sleep(100);
            }
        }

        public T Field<T>(string name)
        {
            var f = typeof(form_main).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            return Get(() => (T)f.GetValue(Form));
        }

        /// <summary>The text of a control or a status strip label.</summary>
        public string Text(string control)
        {
            var c = Field<object>(control);
            return Get(() => (string)c.GetType().GetProperty("Text").GetValue(c));
        }

        /// <summary>A key pressed on the window, handed to its KeyDown as Windows Forms does.</summary>
        public void Key(Keys keys)
        {
            var down = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            Get(() => down.Invoke(Form, new object[] { new KeyEventArgs(keys) }));
        }

        public void Click(string control)
        {
            var c = Field<object>(control);
            Do(() => { if (c is Button) ((Button)c).PerformClick(); else ((ToolStripItem)c).PerformClick(); });
        }

        public void WaitForLog(string control, string text, int seconds = 15)
        {
            WaitUntil(() => Text(control).Contains(text), seconds, "\"" + text + "\" in " + control + ":\n" + Text(control));
        }

        /// <summary>Scans (as the window does when shown) and connects to the first port found.</summary>
        public void Connect(string expect = "is connected successfully")
        {
            WaitUntil(() => Text("cbPort") != "", 10, "a port in the COM Port box");
            Click("btnConnect");
            WaitForLog("rtbState", expect);
        }

        public DataGridViewRow Row(string id)
        {
            var grid = Field<DataGridView>("dgvSlaveTable");
            return Get(() => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells["colSlaveID"].Value.ToString() == id));
        }

        public string Cell(string id, string column)
        {
            var row = Row(id);
            return Get(() => row.Cells[column].Value.ToString());
        }

        /// <summary>Ticks or unticks a slave's check box with a click on it.</summary>
        public void Check(string id, bool value)
        {
            var row = Row(id);
            var grid = Field<DataGridView>("dgvSlaveTable");
            if (Get(() => row.Cells["colSelect"].Value.ToString().ToLower() == "true") == value) return;
            var click = typeof(form_main).GetMethod("dgvSlaveTable_CellContentClick", BindingFlags.Instance | BindingFlags.NonPublic);
            Get(() => click.Invoke(Form, new object[] { grid, new DataGridViewCellEventArgs(0, row.Index) }));
        }

        public void AddSlaves(params string[] ids)
        {
            var box = Field<TextBox>("txtSlaveID");
            foreach (string id in ids)
            {
                Get(() => box.Text = id);
                Click("btnAddSlave");
                WaitUntil(() => Row(id) != null, 5, "row " + id);
            }
        }

        /// <summary>The open dialog of the given type, such as MessageBoxForm, DialogForm or form_report.</summary>
        public static Form Dialog(string type, int seconds = 15)
        {
            Form found = null;
            WaitUntil(() => (found = Get(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == type && f.Visible))) != null, seconds, "a " + type);
            return found;
        }

        public static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        public static void Answer(Form dialog, DialogResult result)
        {
            Get(() => dialog.DialogResult = result);
        }

        /// <summary>
        /// Types a file name into the open file dialog and presses its Open or Save button. Mono's
        /// file dialog deadlocks when it closes while it still makes thumbnails of the images it
        /// lists, so the button is pressed a second after the dialog shows, as a user would.
        /// </summary>
        public static void ChooseFile(string path)
        {
            var form = Dialog("DialogForm");
            Thread.Sleep(1000);
            var fileDialog = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            Func<string, object> field = n => typeof(FileDialog).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fileDialog);
            Get(() => ((ComboBox)field("fileNameComboBox")).Text = path);
            Do(() => ((Button)field("openSaveButton")).PerformClick());
        }

        /// <summary>The frame in an image file of the stand-in, back in the panel's bits.</summary>
        public static byte[] PbmFrame(string file, int width, int height)
        {
            byte[] pbm = File.ReadAllBytes(file);
            int header = ("P4\n" + width + " " + height + "\n").Length;
            return pbm.Skip(header).Select(b => (byte)~b).ToArray();
        }

        /// <summary>Disconnects and closes the window; dialogs that this opens, such as a report, are closed too.</summary>
        public void Dispose()
        {
            var disconnect = typeof(form_main).GetMethod("Disconnect", BindingFlags.Instance | BindingFlags.NonPublic);
            var done = new ManualResetEvent(false);
            Do(() => { try { disconnect.Invoke(Form, null); Form.Dispose(); } finally { done.Set(); } });
            while (!done.WaitOne(200))
                Get(() => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Modal).ToList()) f.DialogResult = DialogResult.Cancel; return 0; });
            Unplug(dongle);
        }
    }
}
