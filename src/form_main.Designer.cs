namespace RalvoNex
{
    partial class form_main
    {
        /// <summary>
        /// 必要的設計工具變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(form_main));
            this.label6 = new System.Windows.Forms.Label();
            this.btnAddSlave = new System.Windows.Forms.Button();
            this.txtSlaveID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.rtbSystem = new System.Windows.Forms.RichTextBox();
            this.conMenuMessage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiClear = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.rtbProtocol = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslRepeat = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslRSSI = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslClock = new System.Windows.Forms.ToolStripStatusLabel();
            this.dgvSlaveTable = new System.Windows.Forms.DataGridView();
            this.colSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colSlaveID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRSSI_RX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRSSI_TX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColBattery = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Coltemperature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastUpdate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.conMenuRF = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDeleteSlave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiPollOne = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPollAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSend144Slave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSend20Slave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSend27Slave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiEnableDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.label5 = new System.Windows.Forms.Label();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.pbPreview = new System.Windows.Forms.PictureBox();
            this.btnInitial = new System.Windows.Forms.Button();
            this.rtbState = new System.Windows.Forms.RichTextBox();
            this.panTransmission = new System.Windows.Forms.Panel();
            this.rbUSB = new System.Windows.Forms.RadioButton();
            this.rbRF = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.nudRepeatTimes = new System.Windows.Forms.NumericUpDown();
            this.cbRepeat = new System.Windows.Forms.CheckBox();
            this.tmrRepeat = new System.Windows.Forms.Timer(this.components);
            this.tmrClock = new System.Windows.Forms.Timer(this.components);
            this.tmrBoard = new System.Windows.Forms.Timer(this.components);
            this.tmrWatchDog = new System.Windows.Forms.Timer(this.components);
            this.nudRepeatInterval = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.panSlave = new System.Windows.Forms.Panel();
            this.panDebug = new System.Windows.Forms.Panel();
            this.cbDebug = new System.Windows.Forms.CheckBox();
            this.conMenuUSB = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSend144Host = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSend20Host = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSend27Host = new System.Windows.Forms.ToolStripMenuItem();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnScan = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.conMenuMessage.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSlaveTable)).BeginInit();
            this.conMenuRF.SuspendLayout();
            this.gbPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
            this.panTransmission.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRepeatTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRepeatInterval)).BeginInit();
            this.panSlave.SuspendLayout();
            this.panDebug.SuspendLayout();
            this.conMenuUSB.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label6.Location = new System.Drawing.Point(61, 2);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(23, 27);
            this.label6.TabIndex = 9;
            this.label6.Text = "0x";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAddSlave
            // 
            this.btnAddSlave.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnAddSlave.Location = new System.Drawing.Point(140, 3);
            this.btnAddSlave.Name = "btnAddSlave";
            this.btnAddSlave.Size = new System.Drawing.Size(83, 26);
            this.btnAddSlave.TabIndex = 8;
            this.btnAddSlave.Text = "Add";
            this.btnAddSlave.UseVisualStyleBackColor = true;
            this.btnAddSlave.Click += new System.EventHandler(this.btnAddSlave_Click);
            // 
            // txtSlaveID
            // 
            this.txtSlaveID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSlaveID.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtSlaveID.Location = new System.Drawing.Point(86, 4);
            this.txtSlaveID.MaxLength = 4;
            this.txtSlaveID.Name = "txtSlaveID";
            this.txtSlaveID.Size = new System.Drawing.Size(47, 25);
            this.txtSlaveID.TabIndex = 7;
            this.txtSlaveID.Text = "1234";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label4.Location = new System.Drawing.Point(5, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 17);
            this.label4.TabIndex = 6;
            this.label4.Text = "Slave ID:";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.Gainsboro;
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.panel2.Location = new System.Drawing.Point(521, 31);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(482, 587);
            this.panel2.TabIndex = 1;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.splitContainer1.Panel1.Controls.Add(this.rtbSystem);
            this.splitContainer1.Panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Panel2.Controls.Add(this.rtbProtocol);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.splitContainer1.Size = new System.Drawing.Size(482, 587);
            this.splitContainer1.SplitterDistance = 236;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // rtbSystem
            // 
            this.rtbSystem.BackColor = System.Drawing.Color.White;
            this.rtbSystem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbSystem.ContextMenuStrip = this.conMenuMessage;
            this.rtbSystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbSystem.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbSystem.Location = new System.Drawing.Point(0, 0);
            this.rtbSystem.Name = "rtbSystem";
            this.rtbSystem.Size = new System.Drawing.Size(478, 232);
            this.rtbSystem.TabIndex = 36;
            this.rtbSystem.Text = "";
            // 
            // conMenuMessage
            // 
            this.conMenuMessage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiClear,
            this.tsmiSaveAs});
            this.conMenuMessage.Name = "contextMenuStrip1";
            this.conMenuMessage.Size = new System.Drawing.Size(119, 48);
            this.conMenuMessage.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tsmiClear
            // 
            this.tsmiClear.Name = "tsmiClear";
            this.tsmiClear.Size = new System.Drawing.Size(118, 22);
            this.tsmiClear.Text = "Clear";
            this.tsmiClear.Click += new System.EventHandler(this.tsmiClear_Click);
            // 
            // tsmiSaveAs
            // 
            this.tsmiSaveAs.Name = "tsmiSaveAs";
            this.tsmiSaveAs.Size = new System.Drawing.Size(118, 22);
            this.tsmiSaveAs.Text = "Save as";
            this.tsmiSaveAs.Click += new System.EventHandler(this.tsmiSaveAs_Click);
            // 
            // rtbProtocol
            // 
            this.rtbProtocol.BackColor = System.Drawing.Color.White;
            this.rtbProtocol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbProtocol.ContextMenuStrip = this.conMenuMessage;
            this.rtbProtocol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbProtocol.Font = new System.Drawing.Font("Courier New", 9F);
            this.rtbProtocol.Location = new System.Drawing.Point(0, 29);
            this.rtbProtocol.Name = "rtbProtocol";
            this.rtbProtocol.Size = new System.Drawing.Size(478, 313);
            this.rtbProtocol.TabIndex = 0;
            this.rtbProtocol.Text = "";
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(478, 29);
            this.label2.TabIndex = 5;
            this.label2.Text = "Protocol Packets (Host<--->Slave):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.Location = new System.Drawing.Point(524, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 17);
            this.label1.TabIndex = 4;
            this.label1.Text = "System Packets (PC<--->Host):";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslRepeat,
            this.tsslRSSI,
            this.tsslClock});
            this.statusStrip1.Location = new System.Drawing.Point(0, 631);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip1.Size = new System.Drawing.Size(1008, 30);
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslRepeat
            // 
            this.tsslRepeat.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslRepeat.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslRepeat.Name = "tsslRepeat";
            this.tsslRepeat.Size = new System.Drawing.Size(601, 25);
            this.tsslRepeat.Spring = true;
            this.tsslRepeat.Text = "Result:  Success=0    Failure=0    Total=0 ";
            this.tsslRepeat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsslRepeat.Visible = false;
            // 
            // tsslRSSI
            // 
            this.tsslRSSI.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslRSSI.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslRSSI.Image = ((System.Drawing.Image)(resources.GetObject("tsslRSSI.Image")));
            this.tsslRSSI.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsslRSSI.Name = "tsslRSSI";
            this.tsslRSSI.Size = new System.Drawing.Size(268, 25);
            this.tsslRSSI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsslRSSI.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            // 
            // tsslClock
            // 
            this.tsslClock.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tsslClock.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.tsslClock.Name = "tsslClock";
            this.tsslClock.Size = new System.Drawing.Size(124, 25);
            this.tsslClock.Tag = "";
            this.tsslClock.Text = "MM/dd HH:mm:ss";
            this.tsslClock.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // dgvSlaveTable
            // 
            this.dgvSlaveTable.AllowUserToAddRows = false;
            this.dgvSlaveTable.AllowUserToDeleteRows = false;
            this.dgvSlaveTable.AllowUserToResizeColumns = false;
            this.dgvSlaveTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvSlaveTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvSlaveTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSlaveTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSelect,
            this.colSlaveID,
            this.ColRSSI_RX,
            this.ColRSSI_TX,
            this.ColBattery,
            this.Coltemperature,
            this.colLastUpdate});
            this.dgvSlaveTable.ContextMenuStrip = this.conMenuRF;
            this.dgvSlaveTable.Enabled = false;
            this.dgvSlaveTable.Location = new System.Drawing.Point(12, 129);
            this.dgvSlaveTable.Name = "dgvSlaveTable";
            this.dgvSlaveTable.ReadOnly = true;
            this.dgvSlaveTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgvSlaveTable.RowHeadersVisible = false;
            this.dgvSlaveTable.RowTemplate.Height = 24;
            this.dgvSlaveTable.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSlaveTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSlaveTable.Size = new System.Drawing.Size(503, 131);
            this.dgvSlaveTable.TabIndex = 0;
            this.dgvSlaveTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSlaveTable_CellContentClick);
            this.dgvSlaveTable.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvSlaveTable_CellPainting);
            // 
            // colSelect
            // 
            this.colSelect.DataPropertyName = "Checked";
            this.colSelect.HeaderText = "";
            this.colSelect.Name = "colSelect";
            this.colSelect.ReadOnly = true;
            this.colSelect.Width = 5;
            // 
            // colSlaveID
            // 
            this.colSlaveID.DataPropertyName = "ID";
            this.colSlaveID.FillWeight = 80F;
            this.colSlaveID.HeaderText = "Slave ID";
            this.colSlaveID.Name = "colSlaveID";
            this.colSlaveID.ReadOnly = true;
            this.colSlaveID.Width = 78;
            // 
            // ColRSSI_RX
            // 
            this.ColRSSI_RX.DataPropertyName = "RSSI_RX";
            this.ColRSSI_RX.HeaderText = "RSSI RX";
            this.ColRSSI_RX.Name = "ColRSSI_RX";
            this.ColRSSI_RX.ReadOnly = true;
            this.ColRSSI_RX.Width = 77;
            // 
            // ColRSSI_TX
            // 
            this.ColRSSI_TX.DataPropertyName = "RSSI_TX";
            this.ColRSSI_TX.HeaderText = "RSSI TX";
            this.ColRSSI_TX.MinimumWidth = 3;
            this.ColRSSI_TX.Name = "ColRSSI_TX";
            this.ColRSSI_TX.ReadOnly = true;
            this.ColRSSI_TX.Width = 76;
            // 
            // ColBattery
            // 
            this.ColBattery.DataPropertyName = "Battery";
            this.ColBattery.HeaderText = "Battery";
            this.ColBattery.Name = "ColBattery";
            this.ColBattery.ReadOnly = true;
            this.ColBattery.Width = 72;
            // 
            // Coltemperature
            // 
            this.Coltemperature.DataPropertyName = "Temperature";
            this.Coltemperature.HeaderText = "Temp.";
            this.Coltemperature.Name = "Coltemperature";
            this.Coltemperature.ReadOnly = true;
            this.Coltemperature.Width = 69;
            // 
            // colLastUpdate
            // 
            this.colLastUpdate.DataPropertyName = "Status";
            this.colLastUpdate.HeaderText = "Last Update";
            this.colLastUpdate.Name = "colLastUpdate";
            this.colLastUpdate.ReadOnly = true;
            this.colLastUpdate.Width = 101;
            // 
            // conMenuRF
            // 
            this.conMenuRF.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDeleteSlave,
            this.toolStripMenuItem4,
            this.tsmiPollOne,
            this.tsmiPollAll,
            this.toolStripMenuItem2,
            this.tsmiSend144Slave,
            this.tsmiSend20Slave,
            this.tsmiSend27Slave,
            this.toolStripMenuItem1,
            this.tsmiEnableDebug});
            this.conMenuRF.Name = "contextMenuStrip1";
            this.conMenuRF.Size = new System.Drawing.Size(225, 176);
            this.conMenuRF.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // tsmiDeleteSlave
            // 
            this.tsmiDeleteSlave.Name = "tsmiDeleteSlave";
            this.tsmiDeleteSlave.Size = new System.Drawing.Size(224, 22);
            this.tsmiDeleteSlave.Text = "Delete Slave";
            this.tsmiDeleteSlave.Click += new System.EventHandler(this.tsmiDeleteSlave_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(221, 6);
            // 
            // tsmiPollOne
            // 
            this.tsmiPollOne.Name = "tsmiPollOne";
            this.tsmiPollOne.Size = new System.Drawing.Size(224, 22);
            this.tsmiPollOne.Text = "Poll Slave";
            this.tsmiPollOne.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // tsmiPollAll
            // 
            this.tsmiPollAll.Name = "tsmiPollAll";
            this.tsmiPollAll.Size = new System.Drawing.Size(224, 22);
            this.tsmiPollAll.Text = "Poll all Slaves";
            this.tsmiPollAll.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(221, 6);
            // 
            // tsmiSend144Slave
            // 
            this.tsmiSend144Slave.Name = "tsmiSend144Slave";
            this.tsmiSend144Slave.Size = new System.Drawing.Size(224, 22);
            this.tsmiSend144Slave.Text = "Send 1.44\" Image to Slave";
            this.tsmiSend144Slave.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // tsmiSend20Slave
            // 
            this.tsmiSend20Slave.Name = "tsmiSend20Slave";
            this.tsmiSend20Slave.Size = new System.Drawing.Size(224, 22);
            this.tsmiSend20Slave.Text = "Send 2\" Image to Slave";
            this.tsmiSend20Slave.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // tsmiSend27Slave
            // 
            this.tsmiSend27Slave.Name = "tsmiSend27Slave";
            this.tsmiSend27Slave.Size = new System.Drawing.Size(224, 22);
            this.tsmiSend27Slave.Text = "Send 2.7\" Image to Slave";
            this.tsmiSend27Slave.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(221, 6);
            // 
            // tsmiEnableDebug
            // 
            this.tsmiEnableDebug.Name = "tsmiEnableDebug";
            this.tsmiEnableDebug.Size = new System.Drawing.Size(224, 22);
            this.tsmiEnableDebug.Text = "Detail Protocol";
            this.tsmiEnableDebug.Click += new System.EventHandler(this.tsmiEnableDebug_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label5.Location = new System.Drawing.Point(13, 97);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 17);
            this.label5.TabIndex = 7;
            this.label5.Text = "Slave List:";
            // 
            // gbPreview
            // 
            this.gbPreview.Controls.Add(this.pbPreview);
            this.gbPreview.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.gbPreview.Location = new System.Drawing.Point(12, 266);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new System.Drawing.Size(503, 197);
            this.gbPreview.TabIndex = 1;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            // 
            // pbPreview
            // 
            this.pbPreview.BackColor = System.Drawing.Color.Transparent;
            this.pbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbPreview.Location = new System.Drawing.Point(3, 21);
            this.pbPreview.Name = "pbPreview";
            this.pbPreview.Size = new System.Drawing.Size(497, 173);
            this.pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbPreview.TabIndex = 0;
            this.pbPreview.TabStop = false;
            // 
            // btnInitial
            // 
            this.btnInitial.Enabled = false;
            this.btnInitial.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnInitial.Location = new System.Drawing.Point(12, 45);
            this.btnInitial.Name = "btnInitial";
            this.btnInitial.Size = new System.Drawing.Size(173, 38);
            this.btnInitial.TabIndex = 10;
            this.btnInitial.Text = "Configure Devices";
            this.btnInitial.UseVisualStyleBackColor = true;
            this.btnInitial.Click += new System.EventHandler(this.btnInitial_Click);
            // 
            // rtbState
            // 
            this.rtbState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.rtbState.BackColor = System.Drawing.Color.White;
            this.rtbState.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbState.ContextMenuStrip = this.conMenuMessage;
            this.rtbState.Font = new System.Drawing.Font("Courier New", 9F);
            this.rtbState.Location = new System.Drawing.Point(12, 469);
            this.rtbState.Name = "rtbState";
            this.rtbState.Size = new System.Drawing.Size(500, 147);
            this.rtbState.TabIndex = 11;
            this.rtbState.Text = "";
            // 
            // panTransmission
            // 
            this.panTransmission.BackColor = System.Drawing.SystemColors.Control;
            this.panTransmission.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panTransmission.Controls.Add(this.rbUSB);
            this.panTransmission.Controls.Add(this.rbRF);
            this.panTransmission.Controls.Add(this.label7);
            this.panTransmission.Enabled = false;
            this.panTransmission.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.panTransmission.Location = new System.Drawing.Point(191, 45);
            this.panTransmission.Name = "panTransmission";
            this.panTransmission.Size = new System.Drawing.Size(324, 38);
            this.panTransmission.TabIndex = 18;
            // 
            // rbUSB
            // 
            this.rbUSB.AutoSize = true;
            this.rbUSB.Location = new System.Drawing.Point(149, 9);
            this.rbUSB.Name = "rbUSB";
            this.rbUSB.Size = new System.Drawing.Size(51, 21);
            this.rbUSB.TabIndex = 7;
            this.rbUSB.TabStop = true;
            this.rbUSB.Text = "USB";
            this.rbUSB.UseVisualStyleBackColor = true;
            this.rbUSB.CheckedChanged += new System.EventHandler(this.rbUSB_CheckedChanged);
            // 
            // rbRF
            // 
            this.rbRF.AutoSize = true;
            this.rbRF.Checked = true;
            this.rbRF.Location = new System.Drawing.Point(223, 9);
            this.rbRF.Name = "rbRF";
            this.rbRF.Size = new System.Drawing.Size(41, 21);
            this.rbRF.TabIndex = 6;
            this.rbRF.TabStop = true;
            this.rbRF.Text = "RF";
            this.rbRF.UseVisualStyleBackColor = true;
            this.rbRF.CheckedChanged += new System.EventHandler(this.rbRF_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label7.Location = new System.Drawing.Point(9, 10);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(122, 17);
            this.label7.TabIndex = 5;
            this.label7.Text = "Transmission Type:";
            // 
            // nudRepeatTimes
            // 
            this.nudRepeatTimes.Enabled = false;
            this.nudRepeatTimes.Location = new System.Drawing.Point(140, 3);
            this.nudRepeatTimes.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudRepeatTimes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRepeatTimes.Name = "nudRepeatTimes";
            this.nudRepeatTimes.Size = new System.Drawing.Size(50, 23);
            this.nudRepeatTimes.TabIndex = 11;
            this.nudRepeatTimes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudRepeatTimes.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudRepeatTimes.ValueChanged += new System.EventHandler(this.nudRepeatTimes_ValueChanged);
            // 
            // cbRepeat
            // 
            this.cbRepeat.AutoSize = true;
            this.cbRepeat.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.cbRepeat.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbRepeat.Location = new System.Drawing.Point(71, 4);
            this.cbRepeat.Name = "cbRepeat";
            this.cbRepeat.Size = new System.Drawing.Size(70, 21);
            this.cbRepeat.TabIndex = 10;
            this.cbRepeat.Text = "Repeat";
            this.cbRepeat.UseVisualStyleBackColor = true;
            this.cbRepeat.CheckedChanged += new System.EventHandler(this.cbRepeat_CheckedChanged);
            // 
            // tmrRepeat
            // 
            this.tmrRepeat.Interval = 10000;
            this.tmrRepeat.Tick += new System.EventHandler(this.tmrRepeat_Tick);
            // 
            // tmrClock
            // 
            this.tmrClock.Enabled = true;
            this.tmrClock.Interval = 1000;
            this.tmrClock.Tick += new System.EventHandler(this.tmrClock_Tick);
            // 
            // tmrBoard
            // 
            this.tmrBoard.Interval = 1000;
            this.tmrBoard.Tick += new System.EventHandler(this.tmrBoard_Tick);
            // 
            // tmrWatchDog
            // 
            this.tmrWatchDog.Interval = 60000;
            this.tmrWatchDog.Tick += new System.EventHandler(this.tmrWatchDog_Tick);
            // 
            // nudRepeatInterval
            // 
            this.nudRepeatInterval.Enabled = false;
            this.nudRepeatInterval.Location = new System.Drawing.Point(249, 3);
            this.nudRepeatInterval.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudRepeatInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRepeatInterval.Name = "nudRepeatInterval";
            this.nudRepeatInterval.Size = new System.Drawing.Size(47, 23);
            this.nudRepeatInterval.TabIndex = 19;
            this.nudRepeatInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudRepeatInterval.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label3.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label3.Location = new System.Drawing.Point(193, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 17);
            this.label3.TabIndex = 20;
            this.label3.Text = "Interval";
            // 
            // panSlave
            // 
            this.panSlave.Controls.Add(this.txtSlaveID);
            this.panSlave.Controls.Add(this.label6);
            this.panSlave.Controls.Add(this.label4);
            this.panSlave.Controls.Add(this.btnAddSlave);
            this.panSlave.Location = new System.Drawing.Point(274, 89);
            this.panSlave.Name = "panSlave";
            this.panSlave.Size = new System.Drawing.Size(241, 34);
            this.panSlave.TabIndex = 21;
            // 
            // panDebug
            // 
            this.panDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panDebug.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panDebug.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panDebug.Controls.Add(this.nudRepeatTimes);
            this.panDebug.Controls.Add(this.nudRepeatInterval);
            this.panDebug.Controls.Add(this.cbRepeat);
            this.panDebug.Controls.Add(this.cbDebug);
            this.panDebug.Controls.Add(this.label3);
            this.panDebug.Location = new System.Drawing.Point(704, 0);
            this.panDebug.Name = "panDebug";
            this.panDebug.Size = new System.Drawing.Size(299, 29);
            this.panDebug.TabIndex = 22;
            this.panDebug.Visible = false;
            // 
            // cbDebug
            // 
            this.cbDebug.AutoSize = true;
            this.cbDebug.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.cbDebug.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbDebug.Location = new System.Drawing.Point(3, 4);
            this.cbDebug.Name = "cbDebug";
            this.cbDebug.Size = new System.Drawing.Size(68, 21);
            this.cbDebug.TabIndex = 12;
            this.cbDebug.Text = "Debug";
            this.cbDebug.UseVisualStyleBackColor = true;
            this.cbDebug.CheckedChanged += new System.EventHandler(this.cbDebug_CheckedChanged);
            // 
            // conMenuUSB
            // 
            this.conMenuUSB.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSend144Host,
            this.tsmiSend20Host,
            this.tsmiSend27Host});
            this.conMenuUSB.Name = "contextMenuStrip1";
            this.conMenuUSB.Size = new System.Drawing.Size(221, 70);
            // 
            // tsmiSend144Host
            // 
            this.tsmiSend144Host.Name = "tsmiSend144Host";
            this.tsmiSend144Host.Size = new System.Drawing.Size(220, 22);
            this.tsmiSend144Host.Text = "Send 1.44\" Image to Host";
            this.tsmiSend144Host.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // tsmiSend20Host
            // 
            this.tsmiSend20Host.Name = "tsmiSend20Host";
            this.tsmiSend20Host.Size = new System.Drawing.Size(220, 22);
            this.tsmiSend20Host.Text = "Send 2\" Image to Host";
            this.tsmiSend20Host.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // tsmiSend27Host
            // 
            this.tsmiSend27Host.Name = "tsmiSend27Host";
            this.tsmiSend27Host.Size = new System.Drawing.Size(220, 22);
            this.tsmiSend27Host.Text = "Send 2.7\" Image to Host";
            this.tsmiSend27Host.Click += new System.EventHandler(this.tsmiAction_Click);
            // 
            // cbPort
            // 
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new System.Drawing.Point(102, 12);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(163, 24);
            this.cbPort.TabIndex = 23;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label8.Location = new System.Drawing.Point(9, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 17);
            this.label8.TabIndex = 24;
            this.label8.Text = "COM Port:";
            // 
            // btnScan
            // 
            this.btnScan.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnScan.Location = new System.Drawing.Point(271, 10);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(83, 26);
            this.btnScan.TabIndex = 25;
            this.btnScan.Text = "Scan";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnConnect.Location = new System.Drawing.Point(360, 10);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(120, 26);
            this.btnConnect.TabIndex = 26;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // form_main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1008, 661);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnScan);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.panTransmission);
            this.Controls.Add(this.dgvSlaveTable);
            this.Controls.Add(this.rtbState);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panSlave);
            this.Controls.Add(this.panDebug);
            this.Controls.Add(this.btnInitial);
            this.Controls.Add(this.gbPreview);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "form_main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RalvoNex Manager v1.0";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.form_main_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.form_main_FormClosed);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Shown += new System.EventHandler(this.form_main_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.form_main_KeyDown);
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.conMenuMessage.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSlaveTable)).EndInit();
            this.conMenuRF.ResumeLayout(false);
            this.gbPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
            this.panTransmission.ResumeLayout(false);
            this.panTransmission.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRepeatTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRepeatInterval)).EndInit();
            this.panSlave.ResumeLayout(false);
            this.panSlave.PerformLayout();
            this.panDebug.ResumeLayout(false);
            this.panDebug.PerformLayout();
            this.conMenuUSB.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Button btnAddSlave;
        private System.Windows.Forms.TextBox txtSlaveID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridView dgvSlaveTable;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ContextMenuStrip conMenuRF;
        private System.Windows.Forms.ToolStripMenuItem tsmiSend144Slave;
        private System.Windows.Forms.RichTextBox rtbSystem;
        private System.Windows.Forms.RichTextBox rtbProtocol;
        private System.Windows.Forms.ContextMenuStrip conMenuMessage;
        private System.Windows.Forms.ToolStripMenuItem tsmiClear;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveAs;
        private System.Windows.Forms.ToolStripMenuItem tsmiSend20Slave;
        private System.Windows.Forms.ToolStripMenuItem tsmiSend27Slave;
        private System.Windows.Forms.GroupBox gbPreview;
        private System.Windows.Forms.PictureBox pbPreview;
        private System.Windows.Forms.Button btnInitial;
        private System.Windows.Forms.RichTextBox rtbState;
        private System.Windows.Forms.Panel panTransmission;
        private System.Windows.Forms.RadioButton rbUSB;
        private System.Windows.Forms.RadioButton rbRF;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Timer tmrRepeat;
        private System.Windows.Forms.ToolStripStatusLabel tsslRepeat;
        private System.Windows.Forms.ToolStripStatusLabel tsslClock;
        private System.Windows.Forms.Timer tmrClock;
        private System.Windows.Forms.CheckBox cbRepeat;
        private System.Windows.Forms.ToolStripStatusLabel tsslRSSI;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSlaveID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRSSI_RX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRSSI_TX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColBattery;
        private System.Windows.Forms.DataGridViewTextBoxColumn Coltemperature;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastUpdate;
        private System.Windows.Forms.Timer tmrBoard;
        private System.Windows.Forms.NumericUpDown nudRepeatTimes;
        private System.Windows.Forms.Timer tmrWatchDog;
        private System.Windows.Forms.NumericUpDown nudRepeatInterval;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panSlave;
        private System.Windows.Forms.Panel panDebug;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteSlave;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem tsmiPollOne;
        private System.Windows.Forms.ToolStripMenuItem tsmiPollAll;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiEnableDebug;
        private System.Windows.Forms.ContextMenuStrip conMenuUSB;
        private System.Windows.Forms.ToolStripMenuItem tsmiSend144Host;
        private System.Windows.Forms.ToolStripMenuItem tsmiSend20Host;
        private System.Windows.Forms.ToolStripMenuItem tsmiSend27Host;
        private System.Windows.Forms.CheckBox cbDebug;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.Button btnConnect;
    }
}
