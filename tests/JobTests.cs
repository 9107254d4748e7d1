/*
 * Drives the real main window end to end, one test per job, through an App helper that starts the
 * form and reads its controls, grid cells and log panes on the UI thread with App.Get and
 * App.WaitUntil. Most tests begin from Ready, which connects and fills the slave list. They then
 * click menu items or buttons and wait, with a timeout, for a log line, a cell value, a dialog or
 * a file to appear. Picture writes the bitmaps the image jobs send. Tests that plug extra dongles
 * unplug them in finally blocks, and files a test waits for are deleted before it starts.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace RalvoNex.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md, driving the window as a user does, over the pty to the host
    /// dongle stand-in (slaves 1234 and 5678 answer, 9999 does not exist).
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Writes a white BMP of the given size into the working directory and returns its full
        /// path. The BMP has a black rectangle a third of each side, set 10 pixels in from the top
        /// left, so a 300 by 150 picture gets a 100 by 50 rectangle. The full path matters where a
        /// test compares it with the file name a report shows.
        /// </summary>
        private static string Picture(string name, int width, int height)
        {
            string file = Path.GetFullPath(name);
            using (var b = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(b))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(Brushes.Black, 10, 10, width / 3, height / 3);
                }
                b.Save(file, ImageFormat.Bmp);
            }
            return file;
        }

        /// <summary>
        /// Starts the window, connects to the host dongle and adds the given IDs to the slave list,
        /// in that order, so a test begins from a connected window.
        /// </summary>
        private static App Ready(params string[] slaves)
        {
            var app = new App();
            app.Connect();
            app.AddSlaves(slaves);
            return app;
        }

        /// <summary>
        /// Starts from a saved slave list passed as XML, so the grid must show ABCD with its saved
        /// RSSI and its tick. The three log panes must start empty, and the status clock must fill
        /// within five seconds in the NN/NN NN:NN:NN shape.
        /// </summary>
        [Fact]
        public void Job01_StartShowsIconClockEmptyLogsAndTheSavedSlaveList()
        {
            string saved = "<DocumentElement xmlns=\"SlaveList\"><Slave><ID>ABCD</ID><RSSI_RX>-70db</RSSI_RX><RSSI_TX>0</RSSI_TX><Battery>3.1v</Battery>"
                + "<Temperature>22</Temperature><Status>01/02 03:04:05</Status><Checked>true</Checked></Slave></DocumentElement>";
            using (var app = new App(null, saved))
            {
                Assert.True(App.Get(() => app.Form.Visible && app.Form.Icon != null));
                Assert.StartsWith("RalvoNex Manager", App.Get(() => app.Form.Text));
                App.WaitUntil(() => Regex.IsMatch(app.Text("tsslClock"), @"^\d\d/\d\d \d\d:\d\d:\d\d$"), 5, "the clock");
                // Joining the three panes checks that all of them are empty with one assertion.
                Assert.Equal("", app.Text("rtbSystem") + app.Text("rtbProtocol") + app.Text("rtbState"));
                Assert.Equal("-70db", app.Cell("ABCD", "ColRSSI_RX"));
                Assert.Equal("True", app.Cell("ABCD", "colSelect"));
            }
        }

        /// <summary>
        /// Config.xml is deleted first, so the window must write it anew at start with these three
        /// VID/PID entries in this order. Two more dongles are plugged: one on COM8 with another
        /// PID, and one on COM9 with another VID. Only COM7 and COM8 may be listed, both when the
        /// window is shown and after Scan.
        /// </summary>
        [Fact]
        public void Job02_ScanWritesConfigAndListsMatchingPorts()
        {
            string config = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Config.xml");
            File.Delete(config);
            var second = App.Plug("--pid F432", "COM8");
            var other = App.Plug("--vid 1111", "COM9");
            try
            {
                using (var app = new App())
                {
                    App.WaitUntil(() => File.Exists(config), 5, "Config.xml");
                    var doc = new XmlDocument();
                    doc.Load(config);
                    Assert.Equal(new[] { "0451/F430", "0451/F432", "067B/2303" },
                        doc.SelectNodes("/RalvoNex_Manager/COM").Cast<XmlElement>().Select(e => e.GetAttribute("EPD_VID") + "/" + e.GetAttribute("EPD_PID")));
                    var ports = app.Field<ComboBox>("cbPort");
                    // Sorted and joined on the UI thread, so the comparison does not depend on the
                    // order in which a scan adds the ports.
                    Func<string> listed = () => App.Get(() => string.Join(",", ports.Items.Cast<string>().OrderBy(p => p)));
                    App.WaitUntil(() => listed() == "COM7,COM8", 5, "COM7 and COM8 listed when the window is shown");
                    // The notices of the dongles just plugged in rescan too; a rescan run from the
                    // DoEvents of a Debug line would list the ports twice, so they are let pass first.
                    System.Threading.Thread.Sleep(1000);
                    // With Debug on, Scan logs a Found Device line for each match, which the next
                    // wait needs.
                    App.Get(() => app.Field<CheckBox>("cbDebug").Checked = true);
                    app.Click("btnScan");
                    app.WaitForLog("rtbState", "Found Device:\"MSP430 Application UART (COM8)\"");
                    App.WaitUntil(() => listed() == "COM7,COM8", 5, "COM7 and COM8 listed by Scan: " + listed());
                    // COM9's VID is not in the config, so no line about it may reach the log.
                    Assert.DoesNotContain("COM9", app.Text("rtbState"));
                }
            }
            finally
            {
                // Unplugged even when an assertion fails, so the extra ports do not carry into
                // later tests.
                App.Unplug(second);
                App.Unplug(other);
            }
        }

        /// <summary>
        /// Connecting must log the host and its firmware and enable the transmission panel and the
        /// slave grid. The port object is taken by reflection before the disconnect. Afterwards the
        /// API's field is null, and writing through the kept object returns 0 bytes and raises Comm
        /// Port Not Open, which shows the port was closed and not only dropped.
        /// </summary>
        [Fact]
        public void Job03_ConnectIdentifiesTheHostAndDisconnectClosesThePort()
        {
            using (var app = new App())
            {
                app.Connect();
                Assert.Contains("[PC]: RalvoNex Host is connected successfully. Firmware version 1.0.3.", app.Text("rtbState"));
                Assert.True(App.Get(() => app.Field<Panel>("panTransmission").Enabled && app.Field<DataGridView>("dgvSlaveTable").Enabled));
                var serialPort = typeof(RalvoNex_API).GetField("serialPort", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                var port = (SerialPort_Kernel)serialPort.GetValue(app.Field<RalvoNex_API>("adapAPI"));
                app.Click("btnConnect");
                App.WaitUntil(() => app.Text("btnConnect") == "Connect", 5, "Connect");
                app.WaitForLog("rtbState", "[PC]: RalvoNex Host is disconnected.");
                Assert.Null(serialPort.GetValue(app.Field<RalvoNex_API>("adapAPI")));
                object error = null;
                port.ErrorReceived += m => error = m;
                Assert.Equal(0, port.Write(new byte[] { 0xAA }));
                Assert.Equal("Comm Port Not Open", error);
            }
        }

        /// <summary>
        /// With --id 2 the dongle reports itself as a slave, so the connection is logged as a
        /// slave's and the transmission panel stays disabled.
        /// </summary>
        [Fact]
        public void Job03_ASlaveDongleIsReportedAsASlave()
        {
            using (var app = new App("--id 2"))
            {
                app.Connect("[PC]: RalvoNex Slave is connected successfully. Firmware version 1.0.3.");
                Assert.False(App.Get(() => app.Field<Panel>("panTransmission").Enabled));
            }
        }

        /// <summary>
        /// A --silent dongle never answers. With Debug on, each detect attempt is logged, and the
        /// warning box must appear within 20 seconds. The test answers the box before waiting for
        /// the button to read Connect again.
        /// </summary>
        [Fact]
        public void Job03_ABoardThatNeverAnswersIsDisconnectedAfterFiveTries()
        {
            using (var app = new App("--silent"))
            {
                App.Get(() => app.Field<CheckBox>("cbDebug").Checked = true);
                app.Connect("Debug: Detect board 1");
                var warning = App.Dialog("MessageBoxForm", 20);
                Assert.Equal("No RalvoNex is connected.\n Please reconnect the USB device.", App.MessageText(warning));
                // Counts the attempts by their Debug lines, which must number exactly five.
                Assert.Equal(5, Regex.Matches(app.Text("rtbState"), "Debug: Detect board").Count);
                App.Answer(warning, DialogResult.OK);
                App.WaitUntil(() => app.Text("btnConnect") == "Connect", 5, "the disconnect");
            }
        }

        /// <summary>
        /// Starts with no dongle, so the port box is empty. Plugging one must list COM7 without a
        /// click, and unplugging it while connected must disconnect the window and log it. Unplug
        /// sits in finally so the dongle is removed even if connecting fails; the disconnect is
        /// then checked after it.
        /// </summary>
        [Fact]
        public void Job04_ArrivalRescansAndRemovalDisconnects()
        {
            using (var app = new App(null))
            {
                Assert.Equal("", app.Text("cbPort"));
                var dongle = App.Plug("");
                try
                {
                    App.WaitUntil(() => app.Text("cbPort") == "COM7", 5, "the arrival to list COM7");
                    app.Connect();
                }
                finally
                {
                    App.Unplug(dongle);
                }
                App.WaitUntil(() => app.Text("btnConnect") == "Connect", 5, "the removal to disconnect");
                app.WaitForLog("rtbState", "RalvoNex Host is disconnected.");
            }
        }

        /// <summary>
        /// Ready already lists 1234 and 5678, so adding a blank ID and then 1234 again must still
        /// leave two rows. Checking 5678 and deleting 1234 through the context menu must each
        /// rewrite Slaves.xml, which is read back from disk rather than from the grid.
        /// </summary>
        [Fact]
        public void Job05_SlaveListAddDeleteCheckRewritesSlavesXml()
        {
            using (var app = Ready("1234", "5678"))
            {
                var box = app.Field<TextBox>("txtSlaveID");
                foreach (string id in new[] { " ", "1234" })
                {
                    App.Get(() => box.Text = id);
                    app.Click("btnAddSlave");
                }
                app.Check("5678", true);
                Func<string> xml = () => File.ReadAllText(App.SlavesXml);
                App.WaitUntil(() => xml().Contains("<ID>5678</ID>") && xml().Contains("<Checked>true</Checked>"), 5, "5678 checked in Slaves.xml");
                Assert.Equal(2, App.Get(() => app.Field<DataGridView>("dgvSlaveTable").Rows.Count));
                var grid = app.Field<DataGridView>("dgvSlaveTable");
                // Only 1234 is left selected, so the menu's delete has a single row to act on.
                App.Get(() => { grid.ClearSelection(); app.Row("1234").Selected = true; return 0; });
                app.Click("tsmiDeleteSlave");
                App.WaitUntil(() => !xml().Contains("<ID>1234</ID>"), 5, "1234 deleted from Slaves.xml");
                Assert.Null(app.Row("1234"));
            }
        }

        /// <summary>
        /// Only 1234 is checked, so the poll fills just its row: RSSI, battery, temperature and a
        /// timestamp. 9999 is listed but must never be polled. The protocol pane must show the
        /// answer frame, where 34 12 is 0x1234 with the low byte first.
        /// </summary>
        [Fact]
        public void Job06_PollFillsTheCheckedSlavesRows()
        {
            using (var app = Ready("1234", "5678", "9999"))
            {
                app.Check("1234", true);
                app.Click("tsmiPollOne");
                App.WaitUntil(() => app.Cell("1234", "ColRSSI_RX") == "-60db", 15, "1234's RSSI");
                // These cells are read without waiting, once the RSSI cell has changed.
                Assert.Equal(new[] { "-62db", "3.3v", "25" }, new[] { app.Cell("1234", "ColRSSI_TX"), app.Cell("1234", "ColBattery"), app.Cell("1234", "Coltemperature") });
                Assert.Matches(@"^\d\d/\d\d \d\d:\d\d:\d\d$", app.Cell("1234", "colLastUpdate"));
                Assert.Contains("[Poll] Slave ID=0x1234", app.Text("rtbState"));
                Assert.DoesNotContain("0x9999", app.Text("rtbState"));
                Assert.Contains("[Re:Poll] <-- AA 0C 34 12 66", app.Text("rtbProtocol"));
            }
        }

        /// <summary>
        /// 9999 never answers, so the poll is retried three times and then given up; 40 seconds
        /// leaves room for all four waits. The lines starting with Retry must be exactly these, in
        /// this order, and the RSSI cell keeps its initial 0.
        /// </summary>
        [Fact]
        public void Job06_PollOfASlaveThatNeverAnswersRetriesThreeTimes()
        {
            using (var app = Ready("9999"))
            {
                app.Check("9999", true);
                app.Click("tsmiPollOne");
                app.WaitForLog("rtbState", "Retry is terminated.", 40);
                Assert.Equal(new[] { "Retry 1...", "Retry 2...", "Retry 3...", "Retry is terminated." },
                    app.Text("rtbState").Split('\n').Where(l => l.StartsWith("Retry")).ToArray());
                Assert.Equal("0", app.Cell("9999", "ColRSSI_RX"));
            }
        }

        /// <summary>
        /// No row is checked beforehand. Poll All must tick every row, including 9999, and poll
        /// each, so the two slaves that answer get their RSSI and 9999 still gets a Poll line.
        /// </summary>
        [Fact]
        public void Job07_PollAllChecksAndPollsEveryRow()
        {
            using (var app = Ready("1234", "5678", "9999"))
            {
                app.Click("tsmiPollAll");
                App.WaitUntil(() => app.Cell("5678", "ColRSSI_RX") == "-78db" && app.Cell("1234", "ColRSSI_RX") == "-60db", 15, "both rows");
                Assert.All(new[] { "1234", "5678", "9999" }, id => Assert.Equal("True", app.Cell(id, "colSelect")));
                Assert.Contains("[Poll] Slave ID=0x9999", app.Text("rtbState"));
            }
        }

        /// <summary>
        /// Both slaves are checked, and the 300 by 150 picture is sent to 1234. The Copy_Addr frame
        /// names 5678 (78 56 with the low byte first) as the next slave to receive it. Both rows
        /// must update from their answers within 30 seconds.
        /// </summary>
        [Fact]
        public void Job08_ImageSentToTheFirstCheckedSlaveAndCopiedToTheNext()
        {
            using (var app = Ready("1234", "5678"))
            {
                app.Check("1234", true);
                app.Check("5678", true);
                string file = Picture("job08.bmp", 300, 150);
                app.Click("tsmiSend20Slave");
                App.ChooseFile(file);
                App.WaitUntil(() => app.Cell("5678", "ColRSSI_RX") == "-78db" && app.Cell("1234", "ColRSSI_RX") == "-60db", 30, "Re:Data from both");
                Assert.NotNull(App.Get(() => app.Field<PictureBox>("pbPreview").Image));
                Assert.Contains("[Copy_Addr] --> AA 0C 78 56 12", app.Text("rtbSystem"));
                // The expected bytes are packed locally with the same public conversion. At 200 by
                // 96 pixels and one bit a pixel this gives 2400 bytes, which each slave's frame
                // file must match exactly.
                RalvoNex_API.ConvertImageTo1bit(file, "job08.tmp", enumPanelSize.EPD20);
                byte[] packed = RalvoNex_API.GenSendBytes("job08.tmp");
                Assert.Equal(2400, packed.Length);
                foreach (string id in new[] { "1234", "5678" })
                    Assert.Equal(packed, App.PbmFrame(id + ".pbm", 200, 96));
            }
        }

        /// <summary>
        /// With the USB radio button chosen, the 264 by 176 picture goes to the host itself.
        /// FF00.pbm is deleted first, so its appearance shows that this send wrote it. At one bit a
        /// pixel, 264 by 176 is 5808 bytes. The last wait expects the slave grid to be enabled
        /// again afterwards.
        /// </summary>
        [Fact]
        public void Job09_ImageSentToTheHostIsShownOnIt()
        {
            using (var app = Ready())
            {
                File.Delete("FF00.pbm");
                var usb = app.Field<RadioButton>("rbUSB");
                App.Get(() => usb.Checked = true);
                string file = Picture("job09.bmp", 264, 176);
                app.Click("tsmiSend27Host");
                App.ChooseFile(file);
                app.WaitForLog("rtbSystem", "[Host:Show] <--", 30);
                App.WaitUntil(() => File.Exists("FF00.pbm"), 5, "FF00.pbm");
                Assert.Contains("[Data] 2.7\" image to Host", app.Text("rtbState"));
                Assert.Contains("[Address] --> AA 0E 65 00 10 00 FF", app.Text("rtbSystem"));
                Assert.Equal(5808, App.PbmFrame("FF00.pbm", 264, 176).Length);
                App.WaitUntil(() => App.Get(() => app.Field<DataGridView>("dgvSlaveTable").Enabled), 5, "the list to come back");
            }
        }

        /// <summary>
        /// Alt+D shows the debug panel, then repeat is switched on with the given count and an
        /// interval of 1 before start is run. RepeatRun then waits up to 90 seconds for the report
        /// form. It checks that the report text opens with From and End timestamps, and returns
        /// that text.
        /// </summary>
        private static string RepeatRun(App app, int times, Action start)
        {
            app.Key(Keys.Alt | Keys.D);
            App.Get(() => app.Field<CheckBox>("cbRepeat").Checked = true);
            App.Get(() => app.Field<NumericUpDown>("nudRepeatTimes").Value = times);
            App.Get(() => app.Field<NumericUpDown>("nudRepeatInterval").Value = 1);
            start();
            var report = App.Dialog("form_report", 90);
            string text = App.Get(() => report.Controls["rtbReport"].Text);
            Assert.Matches(@"^From: \d{4}/\d\d/\d\d \d\d:\d\d:\d\d\nEnd:    \d{4}/", text);
            return text;
        }

        /// <summary>
        /// 1234 answers and 9999 does not. Four runs must give Success 2 and Fail 2, a rate of 2/4
        /// = 50.0%, and the status bar must carry the same counts. With no image sent, the file
        /// name line is empty and the report shows no picture.
        /// </summary>
        [Fact]
        public void Job10_RepeatedPollsEndInAReportWithCounts()
        {
            using (var app = Ready("1234", "9999"))
            {
                app.Check("1234", true);
                app.Check("9999", true);
                string text = RepeatRun(app, 4, () => app.Click("tsmiPollOne"));
                Assert.Contains("Image file name: \nSlaves: 1234,9999\nSuccess:2\nFail:2\nTotal:4\nSuccessful Rate: 50.0%\n", text);
                Assert.Equal("Result:  Success=2     Failure=2    Total=4", App.Get(() => app.Field<ToolStripStatusLabel>("tsslRepeat").Text));
                // The report is still open after RepeatRun, so it is fetched again to inspect it
                // and close it.
                var report = App.Dialog("form_report");
                Assert.Null(App.Get(() => ((PictureBox)report.Controls["pbImage"]).Image));
                App.Answer(report, DialogResult.OK);
            }
        }

        /// <summary>
        /// Two sends of a 128 by 96 picture to the one checked slave must both succeed, a rate of
        /// 2/2 = 100.0%. The report must name the full path that Picture returned and show the
        /// picture at its own size.
        /// </summary>
        [Fact]
        public void Job10_RepeatedImageSendsEndInAReportWithTheImage()
        {
            using (var app = Ready("1234"))
            {
                app.Check("1234", true);
                string file = Picture("job10.bmp", 128, 96);
                string text = RepeatRun(app, 2, () => { app.Click("tsmiSend144Slave"); App.ChooseFile(file); });
                Assert.Contains("Image file name: " + file + "\nSlaves: 1234\nSuccess:2\nFail:0\nTotal:2\nSuccessful Rate: 100.0%\n", text);
                var report = App.Dialog("form_report");
                Assert.Equal(new Size(128, 96), App.Get(() => ((PictureBox)report.Controls["pbImage"]).Image.Size));
                App.Answer(report, DialogResult.OK);
            }
        }

        /// <summary>
        /// Reads the host's settings into the configuration dialog, then writes a new network ID,
        /// channel and key. It then reopens the dialog to check that the board kept them. The
        /// 16-character key RalvoNexKey00001 is the sign that the read has finished. NewKey is read
        /// back padded with trailing spaces, so the waits compare the padded text.
        /// </summary>
        [Fact]
        public void Job11_ConfigureDevicesReadsAndWritesTheBoardSettings()
        {
            using (var app = Ready())
            {
                Func<Form, string, string> value = (f, name) => App.Get(() => f.Controls[name].Text);
                app.Click("btnInitial");
                var dialog = App.Dialog("form_update");
                App.WaitUntil(() => value(dialog, "txtEncryption") == "RalvoNexKey00001", 15, "the settings read");
                Assert.Equal("RalvoNex Host Configuration", App.Get(() => dialog.Text));
                Assert.Equal(new[] { "1.0.3", "1", "0", "11", "7", "1" },
                    new[] { "txtFW", "txtNetworkID", "txtSlaveID", "nudChannel", "nudTxPower", "cbTimeSlot" }.Select(n => value(dialog, n)));
                // Three fields are changed in one UI-thread call before Write.
                App.Get(() => { dialog.Controls["txtNetworkID"].Text = "ABCD"; ((NumericUpDown)dialog.Controls["nudChannel"]).Value = 20; dialog.Controls["txtEncryption"].Text = "NewKey"; return 0; });
                Do(dialog, "btnWrite");
                App.WaitUntil(() => value(dialog, "txtEncryption") == "NewKey          ", 15, "the written key read back");
                App.Get(() => { dialog.Close(); return 0; });
                App.WaitUntil(() => App.Get(() => !dialog.Visible), 5, "the dialog to close");
                app.Click("btnInitial");
                dialog = App.Dialog("form_update");
                App.WaitUntil(() => value(dialog, "txtEncryption") == "NewKey          ", 15, "the settings read again");
                // The second dialog must show ABCD and 20, read back from the board into a newly
                // opened dialog.
                Assert.Equal(new[] { "ABCD", "20" }, new[] { value(dialog, "txtNetworkID"), value(dialog, "nudChannel") });
                App.Get(() => { dialog.Close(); return 0; });
            }
        }

        /// <summary>
        /// Clicks a button of the given form by name through App.Do. The form's Controls must hold
        /// a Button of that name.
        /// </summary>
        private static void Do(Form form, string button)
        {
            App.Do(() => ((Button)form.Controls[button]).PerformClick());
        }

        /// <summary>
        /// Enable Debug must be acknowledged by the host and tick the menu item. A poll of 1234
        /// then shows the host's own radio frames in the protocol pane: its Poll to 1234 and an
        /// Idle to 5678, each address with the low byte first.
        /// </summary>
        [Fact]
        public void Job12_DetailProtocolShowsTheHostsRadioFrames()
        {
            using (var app = Ready("1234"))
            {
                app.Click("tsmiEnableDebug");
                app.WaitForLog("rtbSystem", "[Enable_Debug] <-- AA 07 00 00 50 01");
                app.Check("1234", true);
                app.Click("tsmiPollOne");
                app.WaitForLog("rtbProtocol", "[Host:Poll] --> AA 06 34 12 55");
                app.WaitForLog("rtbProtocol", "[Host:Idle] --> AA 06 78 56 56");
                Assert.True(App.Get(() => app.Field<ToolStripMenuItem>("tsmiEnableDebug").Checked));
            }
        }

        /// <summary>
        /// One poll of 1234 fills the system pane, and each tag's first character must carry its
        /// colour. The pane is then saved as text through the right-click menu. Clear must ask
        /// first: No keeps the text, and Yes empties the system pane while the state pane keeps its
        /// own.
        /// </summary>
        [Fact]
        public void Job13_LogsAreColouredClearedOnlyWhenConfirmedAndSavedAsText()
        {
            using (var app = Ready("1234"))
            {
                app.Check("1234", true);
                app.Click("tsmiPollOne");
                app.WaitForLog("rtbSystem", "[ALPS_OFF] <--");
                var system = app.Field<RichTextBox>("rtbSystem");
                // Selecting the tag's first character makes SelectionColor report the colour it
                // was written in.
                Func<string, Color> colour = tag => App.Get(() => { system.Select(system.Text.IndexOf(tag), 1); return system.SelectionColor; });
                Assert.Equal(new[] { Color.Brown, Color.DarkCyan, Color.DarkSlateGray, Color.DarkBlue }, new[] { "[Clear_Addr]", "[Poll]", "[Idle]", "[ALPS_ON]" }.Select(colour));

                Func<bool> rightClick = () => App.Get(() => system.Focus());  // the menu's Opening focuses the pane
                Assert.True(rightClick());
                string file = Path.Combine(Path.GetTempPath(), "ralvonex-log.txt");
                app.Click("tsmiSaveAs");
                App.ChooseFile(file);
                // The saved file must hold the poll frame as text. It is deleted afterwards so the
                // temp folder keeps nothing from the test.
                App.WaitUntil(() => File.Exists(file) && File.ReadAllText(file).Contains("[Poll] --> AA 06 34 12 30 BA"), 5, "the saved log");
                File.Delete(file);

                app.Click("tsmiClear");
                var ask = App.Dialog("MessageBoxForm");
                Assert.Equal("Are you sure to clear all messages?", App.MessageText(ask));
                App.Answer(ask, DialogResult.No);
                Assert.NotEqual("", app.Text("rtbSystem"));
                // Focus is given again before the second Clear, so the menu acts on the system
                // pane.
                rightClick();
                app.Click("tsmiClear");
                App.Answer(App.Dialog("MessageBoxForm"), DialogResult.Yes);
                App.WaitUntil(() => app.Text("rtbSystem") == "", 5, "the pane to clear");
                Assert.NotEqual("", app.Text("rtbState"));
            }
        }

        /// <summary>
        /// A plain D must do nothing, while Alt+D toggles the debug panel: it is shown on the first
        /// press and hidden on the second.
        /// </summary>
        [Fact]
        public void Job13_AltDShowsTheDebugPanel()
        {
            using (var app = new App(null))
            {
                var panel = app.Field<Panel>("panDebug");
                app.Key(Keys.D);
                Assert.False(App.Get(() => panel.Visible));
                app.Key(Keys.Alt | Keys.D);
                Assert.True(App.Get(() => panel.Visible));
                app.Key(Keys.Alt | Keys.D);
                Assert.False(App.Get(() => panel.Visible));
            }
        }

        /// <summary>
        /// 5678 answers but is not in the list, so polling 1234 must log it as an unknown slave
        /// waking up. 1234 is listed, so it must not be logged that way.
        /// </summary>
        [Fact]
        public void Job14_AnUnknownSlaveWakingUpIsReported()
        {
            using (var app = Ready("1234"))
            {
                app.Check("1234", true);
                app.Click("tsmiPollOne");
                app.WaitForLog("rtbState", " An unknown slave ID 5678 wakes up.");
                Assert.DoesNotContain("ID 1234 wakes", app.Text("rtbState"));
            }
        }

        /// <summary>The program started as Program.Main starts it, so that its end is seen.</summary>
        [Fact]
        public void Job15_ExitAsksWhenLogsHaveTextThenDisconnectsAndEnds()
        {
            // The dongle is plugged and Slaves.xml deleted before the program starts, so its first
            // scan can find COM7 and no saved list is loaded.
            var dongle = App.Plug("");
            try
            {
                File.Delete(App.SlavesXml);
                // Main runs on its own STA thread, which Windows Forms needs. The form is looked
                // up through Application.OpenForms once its handle exists, because Invoke needs a
                // handle.
                var main = new System.Threading.Thread(() => typeof(form_main).Assembly.EntryPoint.Invoke(null, null));
                main.SetApartmentState(System.Threading.ApartmentState.STA);
                main.Start();
                form_main form = null;
                App.WaitUntil(() => (form = Application.OpenForms.OfType<form_main>().FirstOrDefault()) != null && form.IsHandleCreated, 10, "the window");
                // This form is not wrapped by App, so its private controls are read by reflection
                // and their text through Invoke.
                Func<string, Control> control = name => (Control)typeof(form_main).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                Func<string, string> text = name => (string)form.Invoke(new Func<string>(() => control(name).Text));
                App.WaitUntil(() => text("cbPort") == "COM7", 10, "the scan");
                form.BeginInvoke(new Action(() => ((Button)control("btnConnect")).PerformClick()));
                App.WaitUntil(() => text("rtbState").Contains("is connected successfully"), 15, "the connection");
                var delaySlot = typeof(form_main).GetField("delaySlot", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                App.WaitUntil(() => (int)form.Invoke(new Func<int>(() => (int)delaySlot.GetValue(form))) == 4, 5, "the slot time, the last answer of the connection");
                // The API is kept so its state can be read after the form and its thread are gone.
                var api = (RalvoNex_API)typeof(form_main).GetField("adapAPI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);

                // The logs hold the connection lines, so closing asks whether to exit without
                // saving. No must leave the program running with the window shown.
                form.BeginInvoke(new Action(() => form.Close()));
                var ask = App.Dialog("MessageBoxForm");
                Assert.Equal("Do you want to exit without saving logs?", App.MessageText(ask));
                ask.Invoke(new Action(() => ask.DialogResult = DialogResult.No));
                App.WaitUntil(() => !(bool)form.Invoke(new Func<bool>(() => ask.Visible)), 5, "the question to close");  // the closed box has no handle to invoke on
                Assert.True(main.IsAlive && (bool)form.Invoke(new Func<bool>(() => form.Visible)));

                // Yes lets the close go on: the thread running Main must end within 10 seconds,
                // and the kept API must report that it is disconnected.
                form.BeginInvoke(new Action(() => form.Close()));
                ask = App.Dialog("MessageBoxForm");
                ask.Invoke(new Action(() => ask.DialogResult = DialogResult.Yes));
                Assert.True(main.Join(10000), "the program to end");
                Assert.False(api.IsConnected);
            }
            finally
            {
                App.Unplug(dongle);
            }
        }

        /// <summary>
        /// Setting the repeat count must store it at once in the user settings. Reload reads the
        /// stored values back, and a second window must start with 123. The expected value is
        /// decimal because NumericUpDown.Value is a decimal.
        /// </summary>
        [Fact]
        public void Job16_RepeatTimesIsKeptInTheSettings()
        {
            using (var app = new App(null))
            {
                var times = app.Field<NumericUpDown>("nudRepeatTimes");
                App.Get(() => times.Value = 123);
                var settings = (System.Configuration.ApplicationSettingsBase)typeof(form_main).Assembly.GetType("RalvoNex.Properties.Settings").GetProperty("Default").GetValue(null);
                settings.Reload();
                Assert.Equal(123m, settings["RepeatTimes"]);
            }
            using (var app = new App(null))
                Assert.Equal(123m, App.Get(() => app.Field<NumericUpDown>("nudRepeatTimes").Value));
        }
    }
}
