namespace BT60Setting
{
    partial class BT60Setting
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BT60Setting));
            this.SerialPort = new System.IO.Ports.SerialPort(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.Cmb_Mode = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Cmb_BaudRate = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Cmb_DataBits = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Cmb_Parity = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.Cmb_StopBits = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.Txt_BluetoothAdrs_Master = new System.Windows.Forms.TextBox();
            this.Btn_Set = new System.Windows.Forms.Button();
            this.Btn_Exit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Btn_Mode = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Lbl_Mode = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.Lbl_FirmVersion = new System.Windows.Forms.Label();
            this.Lbl_BluetoothAdrs = new System.Windows.Forms.Label();
            this.Lbl_DataBits = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Cmb_BT62Mode = new System.Windows.Forms.ComboBox();
            this.Lbl_Auth = new System.Windows.Forms.Label();
            this.Lbl_PINCode = new System.Windows.Forms.Label();
            this.Cmb_Auth = new System.Windows.Forms.ComboBox();
            this.Txt_PINCode = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // SerialPort
            // 
            this.SerialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.SerialPort_DataReceived);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Bluetoothアドレス";
            // 
            // Cmb_Mode
            // 
            this.Cmb_Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Mode.FormattingEnabled = true;
            this.Cmb_Mode.Location = new System.Drawing.Point(38, -14);
            this.Cmb_Mode.Name = "Cmb_Mode";
            this.Cmb_Mode.Size = new System.Drawing.Size(108, 20);
            this.Cmb_Mode.TabIndex = 4;
            this.Cmb_Mode.SelectedIndexChanged += new System.EventHandler(this.Cmb_Mode_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 132);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "ボーレート";
            // 
            // Cmb_BaudRate
            // 
            this.Cmb_BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_BaudRate.FormattingEnabled = true;
            this.Cmb_BaudRate.Location = new System.Drawing.Point(149, 128);
            this.Cmb_BaudRate.Name = "Cmb_BaudRate";
            this.Cmb_BaudRate.Size = new System.Drawing.Size(108, 20);
            this.Cmb_BaudRate.TabIndex = 4;
            this.Cmb_BaudRate.SelectedIndexChanged += new System.EventHandler(this.Cmb_BaudRate_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 159);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "データビット";
            // 
            // Cmb_DataBits
            // 
            this.Cmb_DataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_DataBits.FormattingEnabled = true;
            this.Cmb_DataBits.Location = new System.Drawing.Point(149, 155);
            this.Cmb_DataBits.Name = "Cmb_DataBits";
            this.Cmb_DataBits.Size = new System.Drawing.Size(108, 20);
            this.Cmb_DataBits.TabIndex = 4;
            this.Cmb_DataBits.SelectedIndexChanged += new System.EventHandler(this.Cmb_DataBits_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 186);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(38, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "パリティ";
            // 
            // Cmb_Parity
            // 
            this.Cmb_Parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Parity.FormattingEnabled = true;
            this.Cmb_Parity.Location = new System.Drawing.Point(149, 182);
            this.Cmb_Parity.Name = "Cmb_Parity";
            this.Cmb_Parity.Size = new System.Drawing.Size(108, 20);
            this.Cmb_Parity.TabIndex = 4;
            this.Cmb_Parity.SelectedIndexChanged += new System.EventHandler(this.Cmb_Parity_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 213);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "ストップビット";
            // 
            // Cmb_StopBits
            // 
            this.Cmb_StopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_StopBits.FormattingEnabled = true;
            this.Cmb_StopBits.Location = new System.Drawing.Point(149, 209);
            this.Cmb_StopBits.Name = "Cmb_StopBits";
            this.Cmb_StopBits.Size = new System.Drawing.Size(108, 20);
            this.Cmb_StopBits.TabIndex = 4;
            this.Cmb_StopBits.SelectedIndexChanged += new System.EventHandler(this.Cmb_StopBits_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(92, 12);
            this.label8.TabIndex = 2;
            this.label8.Text = "接続先BTアドレス";
            // 
            // Txt_BluetoothAdrs_Master
            // 
            this.Txt_BluetoothAdrs_Master.Location = new System.Drawing.Point(149, 47);
            this.Txt_BluetoothAdrs_Master.MaxLength = 12;
            this.Txt_BluetoothAdrs_Master.Name = "Txt_BluetoothAdrs_Master";
            this.Txt_BluetoothAdrs_Master.Size = new System.Drawing.Size(108, 19);
            this.Txt_BluetoothAdrs_Master.TabIndex = 3;
            this.Txt_BluetoothAdrs_Master.TextChanged += new System.EventHandler(this.Txt_BluetoothAdrs_Master_TextChanged);
            // 
            // Btn_Set
            // 
            this.Btn_Set.Location = new System.Drawing.Point(110, 297);
            this.Btn_Set.Name = "Btn_Set";
            this.Btn_Set.Size = new System.Drawing.Size(58, 21);
            this.Btn_Set.TabIndex = 5;
            this.Btn_Set.Text = "設定";
            this.Btn_Set.UseVisualStyleBackColor = true;
            this.Btn_Set.Click += new System.EventHandler(this.Btn_Set_Click);
            // 
            // Btn_Exit
            // 
            this.Btn_Exit.Location = new System.Drawing.Point(199, 297);
            this.Btn_Exit.Name = "Btn_Exit";
            this.Btn_Exit.Size = new System.Drawing.Size(58, 21);
            this.Btn_Exit.TabIndex = 5;
            this.Btn_Exit.Text = "終了";
            this.Btn_Exit.UseVisualStyleBackColor = true;
            this.Btn_Exit.Click += new System.EventHandler(this.Btn_Exit_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "ファームウェアバージョン";
            // 
            // Btn_Mode
            // 
            this.Btn_Mode.Location = new System.Drawing.Point(173, -14);
            this.Btn_Mode.Name = "Btn_Mode";
            this.Btn_Mode.Size = new System.Drawing.Size(58, 21);
            this.Btn_Mode.TabIndex = 8;
            this.Btn_Mode.Text = "変更";
            this.Btn_Mode.UseVisualStyleBackColor = true;
            this.Btn_Mode.Click += new System.EventHandler(this.Btn_Mode_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Lbl_Mode);
            this.groupBox1.Controls.Add(this.Btn_Mode);
            this.groupBox1.Controls.Add(this.Cmb_Mode);
            this.groupBox1.Location = new System.Drawing.Point(52, 284);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(50, 42);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "モード設定";
            this.groupBox1.Visible = false;
            // 
            // Lbl_Mode
            // 
            this.Lbl_Mode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_Mode.Location = new System.Drawing.Point(38, -11);
            this.Lbl_Mode.Name = "Lbl_Mode";
            this.Lbl_Mode.Size = new System.Drawing.Size(108, 17);
            this.Lbl_Mode.TabIndex = 9;
            this.Lbl_Mode.Text = "label3";
            this.Lbl_Mode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Lbl_FirmVersion
            // 
            this.Lbl_FirmVersion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_FirmVersion.Location = new System.Drawing.Point(149, 76);
            this.Lbl_FirmVersion.Name = "Lbl_FirmVersion";
            this.Lbl_FirmVersion.Size = new System.Drawing.Size(108, 19);
            this.Lbl_FirmVersion.TabIndex = 10;
            this.Lbl_FirmVersion.Text = "label3";
            this.Lbl_FirmVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Lbl_BluetoothAdrs
            // 
            this.Lbl_BluetoothAdrs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_BluetoothAdrs.Location = new System.Drawing.Point(149, 103);
            this.Lbl_BluetoothAdrs.Name = "Lbl_BluetoothAdrs";
            this.Lbl_BluetoothAdrs.Size = new System.Drawing.Size(108, 19);
            this.Lbl_BluetoothAdrs.TabIndex = 11;
            this.Lbl_BluetoothAdrs.Text = "label3";
            this.Lbl_BluetoothAdrs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Lbl_DataBits
            // 
            this.Lbl_DataBits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Lbl_DataBits.Location = new System.Drawing.Point(149, 156);
            this.Lbl_DataBits.Name = "Lbl_DataBits";
            this.Lbl_DataBits.Size = new System.Drawing.Size(108, 19);
            this.Lbl_DataBits.TabIndex = 12;
            this.Lbl_DataBits.Text = "label3";
            this.Lbl_DataBits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(7, 284);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(43, 35);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "630以外";
            this.groupBox2.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "モード";
            // 
            // Cmb_BT62Mode
            // 
            this.Cmb_BT62Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_BT62Mode.FormattingEnabled = true;
            this.Cmb_BT62Mode.Location = new System.Drawing.Point(149, 20);
            this.Cmb_BT62Mode.Name = "Cmb_BT62Mode";
            this.Cmb_BT62Mode.Size = new System.Drawing.Size(108, 20);
            this.Cmb_BT62Mode.TabIndex = 4;
            this.Cmb_BT62Mode.SelectedIndexChanged += new System.EventHandler(this.Cmb_BT62Mode_SelectedIndexChanged);
            // 
            // Lbl_Auth
            // 
            this.Lbl_Auth.AutoSize = true;
            this.Lbl_Auth.Location = new System.Drawing.Point(12, 240);
            this.Lbl_Auth.Name = "Lbl_Auth";
            this.Lbl_Auth.Size = new System.Drawing.Size(53, 12);
            this.Lbl_Auth.TabIndex = 14;
            this.Lbl_Auth.Text = "認証方式";
            // 
            // Lbl_PINCode
            // 
            this.Lbl_PINCode.AutoSize = true;
            this.Lbl_PINCode.Location = new System.Drawing.Point(12, 269);
            this.Lbl_PINCode.Name = "Lbl_PINCode";
            this.Lbl_PINCode.Size = new System.Drawing.Size(50, 12);
            this.Lbl_PINCode.TabIndex = 15;
            this.Lbl_PINCode.Text = "PINコード";
            // 
            // Cmb_Auth
            // 
            this.Cmb_Auth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Auth.FormattingEnabled = true;
            this.Cmb_Auth.Location = new System.Drawing.Point(149, 240);
            this.Cmb_Auth.Name = "Cmb_Auth";
            this.Cmb_Auth.Size = new System.Drawing.Size(108, 20);
            this.Cmb_Auth.TabIndex = 16;
            this.Cmb_Auth.SelectedIndexChanged += new System.EventHandler(this.Cmb_Auth_SelectedIndexChanged);
            // 
            // Txt_PINCode
            // 
            this.Txt_PINCode.Location = new System.Drawing.Point(149, 269);
            this.Txt_PINCode.Name = "Txt_PINCode";
            this.Txt_PINCode.Size = new System.Drawing.Size(108, 19);
            this.Txt_PINCode.TabIndex = 17;
            this.Txt_PINCode.TextChanged += new System.EventHandler(this.Txt_PINCode_TextChanged);
            // 
            // BT60Setting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(299, 331);
            this.Controls.Add(this.Txt_PINCode);
            this.Controls.Add(this.Cmb_Auth);
            this.Controls.Add(this.Lbl_PINCode);
            this.Controls.Add(this.Lbl_Auth);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Txt_BluetoothAdrs_Master);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.Lbl_DataBits);
            this.Controls.Add(this.Lbl_BluetoothAdrs);
            this.Controls.Add(this.Lbl_FirmVersion);
            this.Controls.Add(this.Btn_Exit);
            this.Controls.Add(this.Btn_Set);
            this.Controls.Add(this.Cmb_StopBits);
            this.Controls.Add(this.Cmb_Parity);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Cmb_DataBits);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.Cmb_BT62Mode);
            this.Controls.Add(this.Cmb_BaudRate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BT60Setting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RS-BT62CR/M設定変更アプリケーション";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BT60Setting_FormClosing);
            this.Load += new System.EventHandler(this.BT60Setting_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.IO.Ports.SerialPort SerialPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox Cmb_Mode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox Cmb_BaudRate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox Cmb_DataBits;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox Cmb_Parity;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox Cmb_StopBits;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox Txt_BluetoothAdrs_Master;
        private System.Windows.Forms.Button Btn_Set;
        private System.Windows.Forms.Button Btn_Exit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button Btn_Mode;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Label Lbl_Mode;
        private System.Windows.Forms.Label Lbl_FirmVersion;
        private System.Windows.Forms.Label Lbl_BluetoothAdrs;
        private System.Windows.Forms.Label Lbl_DataBits;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox Cmb_BT62Mode;
        private System.Windows.Forms.Label Lbl_Auth;
        private System.Windows.Forms.Label Lbl_PINCode;
        private System.Windows.Forms.ComboBox Cmb_Auth;
        private System.Windows.Forms.TextBox Txt_PINCode;
    }
}
