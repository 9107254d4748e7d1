using System;
using System.Windows.Forms;

namespace RalvoNex
{
    public partial class form_report : Form
    {
        /// <summary>
        /// Report of the repeat run, shown read only.
        /// </summary>
        public string LogText { get; set; }

        /// <summary>
        /// Image file sent during the run; polls pass "".
        /// </summary>
        public string srcImage { get; set; }

        public form_report()
        {
            InitializeComponent();
        }

        private void form_report_Load(object sender, EventArgs e)
        {
            rtbReport.Text = LogText;
            // ReadImage gives null for an empty or unreadable path, which leaves the picture
            // empty.
            pbImage.Image = RalvoNex_API.ReadImage(srcImage);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
