namespace BT60Setting
{
    partial class ComSetting
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.Cmb_COMPort = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Cmb_BaudRate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Cmb_DataBits = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Cmb_Parity = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Cmb_StopBits = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Cmb_HandShake = new System.Windows.Forms.ComboBox();
            this.Chk_BaudRate = new System.Windows.Forms.CheckBox();
            this.Prg_Bar = new System.Windows.Forms.ProgressBar();
            this.Btn_Connect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "COMポート";
            // 
            // Cmb_COMPort
            // 
            this.Cmb_COMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_COMPort.FormattingEnabled = true;
            this.Cmb_COMPort.Location = new System.Drawing.Point(149, 12);
            this.Cmb_COMPort.Name = "Cmb_COMPort";
            this.Cmb_COMPort.Size = new System.Drawing.Size(108, 20);
            this.Cmb_COMPort.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "ボーレート";
            // 
            // Cmb_BaudRate
            // 
            this.Cmb_BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_BaudRate.FormattingEnabled = true;
            this.Cmb_BaudRate.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "28800",
            "38400",
            "57600",
            "115200",
            "230400"});
            this.Cmb_BaudRate.Location = new System.Drawing.Point(149, 39);
            this.Cmb_BaudRate.Name = "Cmb_BaudRate";
            this.Cmb_BaudRate.Size = new System.Drawing.Size(108, 20);
            this.Cmb_BaudRate.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "データビット";
            // 
            // Cmb_DataBits
            // 
            this.Cmb_DataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_DataBits.FormattingEnabled = true;
            this.Cmb_DataBits.Items.AddRange(new object[] {
            "8",
            "7"});
            this.Cmb_DataBits.Location = new System.Drawing.Point(149, 66);
            this.Cmb_DataBits.Name = "Cmb_DataBits";
            this.Cmb_DataBits.Size = new System.Drawing.Size(108, 20);
            this.Cmb_DataBits.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "パリティ";
            // 
            // Cmb_Parity
            // 
            this.Cmb_Parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Parity.FormattingEnabled = true;
            this.Cmb_Parity.Items.AddRange(new object[] {
            "なし",
            "偶数",
            "奇数"});
            this.Cmb_Parity.Location = new System.Drawing.Point(149, 93);
            this.Cmb_Parity.Name = "Cmb_Parity";
            this.Cmb_Parity.Size = new System.Drawing.Size(108, 20);
            this.Cmb_Parity.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "ストップビット";
            // 
            // Cmb_StopBits
            // 
            this.Cmb_StopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_StopBits.FormattingEnabled = true;
            this.Cmb_StopBits.Items.AddRange(new object[] {
            "1",
            "2"});
            this.Cmb_StopBits.Location = new System.Drawing.Point(149, 120);
            this.Cmb_StopBits.Name = "Cmb_StopBits";
            this.Cmb_StopBits.Size = new System.Drawing.Size(108, 20);
            this.Cmb_StopBits.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 150);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "フロー制御";
            // 
            // Cmb_HandShake
            // 
            this.Cmb_HandShake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_HandShake.FormattingEnabled = true;
            this.Cmb_HandShake.Items.AddRange(new object[] {
            "なし",
            "RTS/CTS"});
            this.Cmb_HandShake.Location = new System.Drawing.Point(149, 147);
            this.Cmb_HandShake.Name = "Cmb_HandShake";
            this.Cmb_HandShake.Size = new System.Drawing.Size(108, 20);
            this.Cmb_HandShake.TabIndex = 11;
            // 
            // Chk_BaudRate
            // 
            this.Chk_BaudRate.AutoSize = true;
            this.Chk_BaudRate.Location = new System.Drawing.Point(14, 177);
            this.Chk_BaudRate.Name = "Chk_BaudRate";
            this.Chk_BaudRate.Size = new System.Drawing.Size(216, 16);
            this.Chk_BaudRate.TabIndex = 12;
            this.Chk_BaudRate.Text = "DIPスイッチON (9600bpsで接続)";
            this.Chk_BaudRate.UseVisualStyleBackColor = true;
            // 
            // Prg_Bar
            // 
            this.Prg_Bar.Location = new System.Drawing.Point(14, 203);
            this.Prg_Bar.Name = "Prg_Bar";
            this.Prg_Bar.Size = new System.Drawing.Size(243, 16);
            this.Prg_Bar.TabIndex = 13;
            // 
            // Btn_Connect
            // 
            this.Btn_Connect.Location = new System.Drawing.Point(199, 229);
            this.Btn_Connect.Name = "Btn_Connect";
            this.Btn_Connect.Size = new System.Drawing.Size(58, 21);
            this.Btn_Connect.TabIndex = 14;
            this.Btn_Connect.Text = "接続";
            this.Btn_Connect.UseVisualStyleBackColor = true;
            this.Btn_Connect.Click += new System.EventHandler(this.Btn_Connect_Click);
            // 
            // ComSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(271, 262);
            this.Controls.Add(this.Btn_Connect);
            this.Controls.Add(this.Prg_Bar);
            this.Controls.Add(this.Chk_BaudRate);
            this.Controls.Add(this.Cmb_HandShake);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.Cmb_StopBits);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Cmb_Parity);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Cmb_DataBits);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Cmb_BaudRate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Cmb_COMPort);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ComSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "COMポート設定";
            this.Load += new System.EventHandler(this.ComSetting_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox Cmb_COMPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox Cmb_BaudRate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox Cmb_DataBits;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox Cmb_Parity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox Cmb_StopBits;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox Cmb_HandShake;
        private System.Windows.Forms.CheckBox Chk_BaudRate;
        public System.Windows.Forms.ProgressBar Prg_Bar;
        private System.Windows.Forms.Button Btn_Connect;
    }
}
