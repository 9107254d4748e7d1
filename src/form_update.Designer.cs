namespace RalvoNex
{
    partial class form_update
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
            this.lblFW = new System.Windows.Forms.Label();
            this.txtFW = new System.Windows.Forms.TextBox();
            this.lblNetworkID = new System.Windows.Forms.Label();
            this.txtNetworkID = new System.Windows.Forms.TextBox();
            this.lblSlaveID = new System.Windows.Forms.Label();
            this.txtSlaveID = new System.Windows.Forms.TextBox();
            this.lblChannel = new System.Windows.Forms.Label();
            this.nudChannel = new System.Windows.Forms.NumericUpDown();
            this.lblTxPower = new System.Windows.Forms.Label();
            this.nudTxPower = new System.Windows.Forms.NumericUpDown();
            this.lblTimeSlot = new System.Windows.Forms.Label();
            this.cbTimeSlot = new System.Windows.Forms.ComboBox();
            this.lblEncryption = new System.Windows.Forms.Label();
            this.txtEncryption = new System.Windows.Forms.TextBox();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTxPower)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFW
            // 
            this.lblFW.AutoSize = true;
            this.lblFW.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblFW.Location = new System.Drawing.Point(12, 15);
            this.lblFW.Name = "lblFW";
            this.lblFW.Size = new System.Drawing.Size(110, 17);
            this.lblFW.TabIndex = 0;
            this.lblFW.Text = "Firmware Version:";
            // 
            // txtFW
            // 
            this.txtFW.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtFW.ReadOnly = true;
            this.txtFW.Location = new System.Drawing.Point(140, 12);
            this.txtFW.Name = "txtFW";
            this.txtFW.Size = new System.Drawing.Size(160, 24);
            this.txtFW.TabIndex = 1;
            // 
            // lblNetworkID
            // 
            this.lblNetworkID.AutoSize = true;
            this.lblNetworkID.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblNetworkID.Location = new System.Drawing.Point(12, 45);
            this.lblNetworkID.Name = "lblNetworkID";
            this.lblNetworkID.Size = new System.Drawing.Size(110, 17);
            this.lblNetworkID.TabIndex = 2;
            this.lblNetworkID.Text = "Network ID:";
            // 
            // txtNetworkID
            // 
            this.txtNetworkID.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtNetworkID.MaxLength = 4;
            this.txtNetworkID.Location = new System.Drawing.Point(140, 42);
            this.txtNetworkID.Name = "txtNetworkID";
            this.txtNetworkID.Size = new System.Drawing.Size(160, 24);
            this.txtNetworkID.TabIndex = 3;
            // 
            // lblSlaveID
            // 
            this.lblSlaveID.AutoSize = true;
            this.lblSlaveID.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblSlaveID.Location = new System.Drawing.Point(12, 75);
            this.lblSlaveID.Name = "lblSlaveID";
            this.lblSlaveID.Size = new System.Drawing.Size(110, 17);
            this.lblSlaveID.TabIndex = 4;
            this.lblSlaveID.Text = "Slave ID:";
            // 
            // txtSlaveID
            // 
            this.txtSlaveID.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtSlaveID.MaxLength = 4;
            this.txtSlaveID.Location = new System.Drawing.Point(140, 72);
            this.txtSlaveID.Name = "txtSlaveID";
            this.txtSlaveID.Size = new System.Drawing.Size(160, 24);
            this.txtSlaveID.TabIndex = 5;
            // 
            // lblChannel
            // 
            this.lblChannel.AutoSize = true;
            this.lblChannel.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblChannel.Location = new System.Drawing.Point(12, 105);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(110, 17);
            this.lblChannel.TabIndex = 6;
            this.lblChannel.Text = "Channel:";
            // 
            // nudChannel
            // 
            this.nudChannel.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.nudChannel.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudChannel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudChannel.Location = new System.Drawing.Point(140, 102);
            this.nudChannel.Name = "nudChannel";
            this.nudChannel.Size = new System.Drawing.Size(160, 24);
            this.nudChannel.TabIndex = 7;
            // 
            // lblTxPower
            // 
            this.lblTxPower.AutoSize = true;
            this.lblTxPower.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblTxPower.Location = new System.Drawing.Point(12, 135);
            this.lblTxPower.Name = "lblTxPower";
            this.lblTxPower.Size = new System.Drawing.Size(110, 17);
            this.lblTxPower.TabIndex = 8;
            this.lblTxPower.Text = "TX Power:";
            // 
            // nudTxPower
            // 
            this.nudTxPower.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.nudTxPower.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudTxPower.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudTxPower.Location = new System.Drawing.Point(140, 132);
            this.nudTxPower.Name = "nudTxPower";
            this.nudTxPower.Size = new System.Drawing.Size(160, 24);
            this.nudTxPower.TabIndex = 9;
            // 
            // lblTimeSlot
            // 
            this.lblTimeSlot.AutoSize = true;
            this.lblTimeSlot.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblTimeSlot.Location = new System.Drawing.Point(12, 165);
            this.lblTimeSlot.Name = "lblTimeSlot";
            this.lblTimeSlot.Size = new System.Drawing.Size(110, 17);
            this.lblTimeSlot.TabIndex = 10;
            this.lblTimeSlot.Text = "Time Slot:";
            // 
            // cbTimeSlot
            // 
            this.cbTimeSlot.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.cbTimeSlot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeSlot.FormattingEnabled = true;
            this.cbTimeSlot.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "4"});
            this.cbTimeSlot.Location = new System.Drawing.Point(140, 162);
            this.cbTimeSlot.Name = "cbTimeSlot";
            this.cbTimeSlot.Size = new System.Drawing.Size(160, 24);
            this.cbTimeSlot.TabIndex = 11;
            // 
            // lblEncryption
            // 
            this.lblEncryption.AutoSize = true;
            this.lblEncryption.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.lblEncryption.Location = new System.Drawing.Point(12, 195);
            this.lblEncryption.Name = "lblEncryption";
            this.lblEncryption.Size = new System.Drawing.Size(110, 17);
            this.lblEncryption.TabIndex = 12;
            this.lblEncryption.Text = "Encryption Key:";
            // 
            // txtEncryption
            // 
            this.txtEncryption.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtEncryption.MaxLength = 16;
            this.txtEncryption.Location = new System.Drawing.Point(140, 192);
            this.txtEncryption.Name = "txtEncryption";
            this.txtEncryption.Size = new System.Drawing.Size(160, 24);
            this.txtEncryption.TabIndex = 13;
            // 
            // btnRead
            // 
            this.btnRead.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnRead.Location = new System.Drawing.Point(49, 228);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(100, 30);
            this.btnRead.TabIndex = 14;
            this.btnRead.Text = "Read";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Font = new System.Drawing.Font("微軟正黑體", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnWrite.Location = new System.Drawing.Point(165, 228);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(100, 30);
            this.btnWrite.TabIndex = 15;
            this.btnWrite.Text = "Write";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // rtbLog
            // 
            this.rtbLog.BackColor = System.Drawing.Color.White;
            this.rtbLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbLog.Font = new System.Drawing.Font("Courier New", 9F);
            this.rtbLog.Location = new System.Drawing.Point(12, 268);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.Size = new System.Drawing.Size(288, 120);
            this.rtbLog.TabIndex = 16;
            this.rtbLog.Text = "";
            this.rtbLog.Visible = false;
            // 
            // form_update
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(312, 270);
            this.Controls.Add(this.rtbLog);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.lblEncryption);
            this.Controls.Add(this.txtEncryption);
            this.Controls.Add(this.lblTimeSlot);
            this.Controls.Add(this.cbTimeSlot);
            this.Controls.Add(this.lblTxPower);
            this.Controls.Add(this.nudTxPower);
            this.Controls.Add(this.lblChannel);
            this.Controls.Add(this.nudChannel);
            this.Controls.Add(this.lblSlaveID);
            this.Controls.Add(this.txtSlaveID);
            this.Controls.Add(this.lblNetworkID);
            this.Controls.Add(this.txtNetworkID);
            this.Controls.Add(this.lblFW);
            this.Controls.Add(this.txtFW);
            this.Font = new System.Drawing.Font("微軟正黑體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "form_update";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 12, 12);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RalvoNex Configuration";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.form_update_FormClosed);
            this.Load += new System.EventHandler(this.form_update_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTxPower)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblFW;
        private System.Windows.Forms.TextBox txtFW;
        private System.Windows.Forms.Label lblNetworkID;
        private System.Windows.Forms.TextBox txtNetworkID;
        private System.Windows.Forms.Label lblSlaveID;
        private System.Windows.Forms.TextBox txtSlaveID;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.NumericUpDown nudChannel;
        private System.Windows.Forms.Label lblTxPower;
        private System.Windows.Forms.NumericUpDown nudTxPower;
        private System.Windows.Forms.Label lblTimeSlot;
        private System.Windows.Forms.ComboBox cbTimeSlot;
        private System.Windows.Forms.Label lblEncryption;
        private System.Windows.Forms.TextBox txtEncryption;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.RichTextBox rtbLog;
    }
}
