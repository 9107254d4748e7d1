/*
 * Checks lower-level rules the job tests rely on, mostly against a RalvoNex_API on a port that
 * does not exist, reading its events and private state. Frames sent and received are taken from
 * the API's events into blocking collections and pulled with a timeout, so a missing event fails
 * the test rather than hanging it. Private members are reached by reflection with the Private
 * flags. Two tests drive a form_main through App instead, to check slot time and grid colours.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RalvoNex.Tests
{
    /// <summary>
    /// The rules the jobs rest on: frames and their parser, image packing and chunking, slot time,
    /// RSSI colours.
    /// </summary>
    public class RuleTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>An API on a port that is not there: frames are still built, logged and parsed.</summary>
        private static RalvoNex_API Unplugged()
        {
            return new RalvoNex_API("COM99");
        }

        /// <summary>
        /// Takes the next item, waiting up to 5 seconds, and fails the test if none arrives.
        /// </summary>
        private static T Next<T>(BlockingCollection<T> items)
        {
            T item;
            Assert.True(items.TryTake(out item, 5000));
            return item;
        }

        /// <summary>
        /// Worked example for the poll of 0x1234: AA, the length 06 counting every byte of the
        /// frame, the address 34 12 with the low byte first, the byte 30, and the checksum BA. BA
        /// is the XOR of all the bytes before it: AA^06=AC, ^34=98, ^12=8A, ^30=BA. The eight-byte
        /// network ID frame places ABCD as CD AB and ends in B4, worked out the same way.
        /// </summary>
        [Fact]
        public void SentFramesCarryLengthAddressLowFirstAndXorChecksum()
        {
            var api = Unplugged();
            var sent = new BlockingCollection<string>();
            // Each logged frame is queued as text, and Next takes them in the order they were
            // sent.
            api.OnPC_Host += m => sent.Add(m);
            App.WaitUntil(() => api.IsConnected, 5, "the connect timer");  // the program sends only once connected
            api.SendPollPacket(0x1234);
            api.WriteNetworkID(0xABCD);
            Assert.Equal("[Poll] --> AA 06 34 12 30 BA ", Next(sent));
            Assert.Equal("[] --> AA 08 00 00 70 CD AB B4 ", Next(sent));
            // Dispose must leave the API disconnected.
            api.Dispose();
            Assert.False(api.IsConnected);
        }

        /// <summary>
        /// Requests 5 ms apart, and their answers, all go through: a wake that comes while a worker
        /// thread is still busy is neither lost nor an error that ends the thread.
        /// </summary>
        [Fact]
        public void RequestsInQuickSuccessionAreAllAnswered()
        {
            var dongle = App.Plug("");
            try
            {
                var api = new RalvoNex_API("COM7");
                int answers = 0;
                // Answers are counted with Interlocked because the event is raised from worker
                // threads. Forty requests must give exactly forty answers.
                api.OnRFPacketLog += o => System.Threading.Interlocked.Increment(ref answers);
                App.WaitUntil(() => api.IsConnected, 5, "the connect timer");
                for (int i = 0; i < 40; i++)
                {
                    api.ReadFW_Version();
                    System.Threading.Thread.Sleep(5);
                }
                App.WaitUntil(() => answers == 40, 5, "40 answers");
                api.Dispose();
            }
            finally
            {
                App.Unplug(dongle);
            }
        }

        /// <summary>
        /// The bytes hold two bytes of noise, then three frames. AA 06 00 00 11 BD checks out
        /// (AA^06^00^00^11 = BD) and is kept. The next frame ends in 00 where the XOR is 9E, so it
        /// is dropped. The last frame is 12 bytes, so it has six data bytes; its checksum is D8,
        /// and it is kept with address 0x1234.
        /// </summary>
        [Fact]
        public void ReceiveParserSkipsBytesBeforeTheHeaderAndDropsABadChecksum()
        {
            var api = Unplugged();
            var packets = new BlockingCollection<structSystemPacket>();
            api.OnRFPacketLog += o => packets.Add((structSystemPacket)o);
            byte[] bytes = { 0x00, 0x13, 0xAA, 0x06, 0x00, 0x00, 0x11, 0xBD, 0xAA, 0x06, 0x00, 0x00, 0x32, 0x00,
                0xAA, 0x0C, 0x34, 0x12, 0x66, 0xC4, 0x00, 0xC2, 0x00, 0x21, 0x19, 0xD8 };
            // The private receive handler is called directly, so no port is needed.
            typeof(RalvoNex_API).GetMethod("serialPort_DataReceived2", Private).Invoke(api, new object[] { bytes });
            var got = new List<structSystemPacket>();
            structSystemPacket p;
            while (packets.TryTake(out p, 3000)) got.Add(p);
            Assert.Equal(new[] { "11@0:", "66@1234:C4-00-C2-00-21-19" },
                got.Select(x => x.CommandType.ToString("X2") + "@" + x.Address.ToString("X") + ":" + BitConverter.ToString(x.Data)).OrderBy(x => x));
            api.Dispose();
        }

        /// <summary>
        /// Each panel's frame is cut into 58-byte chunks, with the remainder in the last chunk.
        /// 1536 = 26*58 + 28 gives 27 chunks, 2400 = 41*58 + 22 gives 42, and 5808 = 100*58 + 8
        /// gives 101. The panel's width times height must equal the byte count times 8, one bit a
        /// pixel.
        /// </summary>
        [Theory]
        [InlineData(enumPanelSize.EPD144, 1536, 27, 28)]
        [InlineData(enumPanelSize.EPD20, 2400, 42, 22)]
        [InlineData(enumPanelSize.EPD27, 5808, 101, 8)]
        public void PanelFramesAreCutInto58ByteChunks(enumPanelSize size, int bytes, int packets, int last)
        {
            string file = Path.GetFullPath("chunks.bmp");
            // A blank 300 by 200 picture is enough, as only sizes are checked.
            using (var b = new Bitmap(300, 200)) b.Save(file, ImageFormat.Bmp);
            var api = Unplugged();
            var info = api.SendAddressPacket(0x1234, file, size);
            var chunks = (List<byte[]>)typeof(RalvoNex_API).GetField("SendMatrix", Private).GetValue(api);
            Assert.Equal(packets, chunks.Count);
            Assert.Equal(bytes, chunks.Sum(c => c.Length));
            Assert.True(chunks.Take(packets - 1).All(c => c.Length == 58) && chunks.Last().Length == last);
            Assert.Equal(bytes * 8, info.HORIZONTAL * info.VERTICAL);
            api.Dispose();
        }

        /// <summary>
        /// Black pixels 0-7 of the picture's top row. The picture is turned 180 degrees and its rows
        /// sent bottom-up, so they land in the first row sent, at its end; a portrait picture is
        /// turned to landscape first, so they land at the end of rows 88-95.
        /// </summary>
        [Fact]
        public void ImagesArePackedOneBitAPixelInThePanelsOrder()
        {
            Func<int, int, byte[]> pack = (width, height) =>
            {
                using (var b = new Bitmap(width, height))
                {
                    using (var g = Graphics.FromImage(b)) g.Clear(Color.White);
                    for (int x = 0; x < 8; x++) b.SetPixel(x, 0, Color.Black);
                    b.Save("pack.bmp", ImageFormat.Bmp);
                }
                RalvoNex_API.ConvertImageTo1bit("pack.bmp", "pack.tmp", enumPanelSize.EPD144);
                return RalvoNex_API.GenSendBytes("pack.tmp");
            };
            // A 128-pixel row is 16 bytes, and white pixels are 1 bits, so white packs to 0xFF.
            // The eight black pixels make byte 15, the last byte of the first row, 0x00.
            var landscape = Enumerable.Repeat((byte)0xFF, 1536).ToArray();
            landscape[15] = 0x00;
            Assert.Equal(landscape, pack(128, 96));
            var portrait = Enumerable.Repeat((byte)0xFF, 1536).ToArray();
            // Each of rows 88 to 95 gets one black bit, its lowest, in its last byte, which gives
            // 0xFE at row*16 + 15.
            for (int row = 88; row < 96; row++) portrait[row * 16 + 15] = 0xFE;
            Assert.Equal(portrait, pack(96, 128));
        }

        /// <summary>
        /// Feeds Read_SlotTime answers straight to the form's private handler and reads delaySlot
        /// after each. Codes 0, 1, 2 and 4 must give 8, 4, 2 and 1, and code 3 must give 4.
        /// </summary>
        [Fact]
        public void SlotTimeCodesSetTheIdlePacketsBeforeEachCycle()
        {
            using (var app = new App(null))
            {
                var handle = typeof(form_main).GetMethod("OnRFPacketLogSub", Private);
                Func<byte, int> delay = code =>
                {
                    var packet = new structSystemPacket { CommandType = Protocol.Read_SlotTime, Data = new[] { code } };
                    return App.Get(() => { handle.Invoke(app.Form, new object[] { packet }); return app.Field<int>("delaySlot"); });
                };
                Assert.Equal(new[] { 8, 4, 2, 1, 4 }, new byte[] { 0, 1, 2, 4, 3 }.Select(delay));
            }
        }

        /// <summary>
        /// RSSI values one step apart pin each colour boundary: -50 is MediumSeaGreen and -51
        /// Yellow, -70 Yellow and -71 Orange, -85 Orange and -86 Red. -5 is green too, and a TX of
        /// 0 without db gets no colour, Color.Empty.
        /// </summary>
        [Fact]
        public void RssiCellsAreColouredByStrength()
        {
            Func<string, string, string, string> row = (id, rx, tx) => "<Slave><ID>" + id + "</ID><RSSI_RX>" + rx + "</RSSI_RX><RSSI_TX>" + tx
                + "</RSSI_TX><Battery>0.0v</Battery><Temperature>0</Temperature><Status>00/00 00:00:00</Status><Checked>false</Checked></Slave>";
            string slaves = "<DocumentElement xmlns=\"SlaveList\">" + row("A1", "-50db", "-51db") + row("A2", "-70db", "-71db")
                + row("A3", "-85db", "-86db") + row("A4", "-5db", "0") + "</DocumentElement>";
            using (var app = new App(null, slaves))
            {
                var grid = app.Field<DataGridView>("dgvSlaveTable");
                // The grid is repainted before the cell styles are read.
                App.Get(() => { grid.Refresh(); return 0; });
                Func<string, string, Color> back = (id, column) => App.Get(() => app.Row(id).Cells[column].Style.BackColor);
                Assert.Equal(new[] { Color.MediumSeaGreen, Color.Yellow, Color.Yellow, Color.Orange, Color.Orange, Color.Red, Color.MediumSeaGreen, Color.Empty },
                    new[] { "A1", "A2", "A3", "A4" }.SelectMany(id => new[] { back(id, "ColRSSI_RX"), back(id, "ColRSSI_TX") }));
            }
        }
    }
}
