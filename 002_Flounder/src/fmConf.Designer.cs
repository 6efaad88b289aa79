namespace Flounder
{
    partial class fmConf
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLogPath = new System.Windows.Forms.Label();
            this.txtLogPath = new System.Windows.Forms.TextBox();
            this.btnLogPath = new System.Windows.Forms.Button();
            this.ckbLogDel = new System.Windows.Forms.CheckBox();
            this.lblLogDays = new System.Windows.Forms.Label();
            this.ntbLogDays = new System.Windows.Forms.NumericUpDown();
            this.ckbDebug = new System.Windows.Forms.CheckBox();
            this.lblParallel = new System.Windows.Forms.Label();
            this.ntbParallel = new System.Windows.Forms.NumericUpDown();
            this.lblProcessor = new System.Windows.Forms.Label();
            this.lblPixPitch = new System.Windows.Forms.Label();
            this.txtPixPitch = new System.Windows.Forms.TextBox();
            this.lblAdoption = new System.Windows.Forms.Label();
            this.ntbAdoption = new System.Windows.Forms.NumericUpDown();
            this.ckbAdoptionDetail = new System.Windows.Forms.CheckBox();
            this.lblMargin = new System.Windows.Forms.Label();
            this.ntbMarginW = new System.Windows.Forms.NumericUpDown();
            this.ntbMarginH = new System.Windows.Forms.NumericUpDown();
            this.lblAutoCycle = new System.Windows.Forms.Label();
            this.ntbAutoCycle = new System.Windows.Forms.NumericUpDown();
            this.ckbPrevious = new System.Windows.Forms.CheckBox();
            this.lblPrevType = new System.Windows.Forms.Label();
            this.ntbPrevType = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ntbLogDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbParallel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbAdoption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbMarginW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbMarginH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbAutoCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbPrevType)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLogPath
            // 
            this.lblLogPath.AutoSize = true;
            this.lblLogPath.Location = new System.Drawing.Point(12, 15);
            this.lblLogPath.Name = "lblLogPath";
            this.lblLogPath.Size = new System.Drawing.Size(100, 12);
            this.lblLogPath.TabIndex = 0;
            this.lblLogPath.Text = "Log folder";
            // 
            // txtLogPath
            // 
            this.txtLogPath.Location = new System.Drawing.Point(170, 12);
            this.txtLogPath.Name = "txtLogPath";
            this.txtLogPath.Size = new System.Drawing.Size(250, 19);
            this.txtLogPath.TabIndex = 1;
            // 
            // btnLogPath
            // 
            this.btnLogPath.Location = new System.Drawing.Point(426, 10);
            this.btnLogPath.Name = "btnLogPath";
            this.btnLogPath.Size = new System.Drawing.Size(32, 23);
            this.btnLogPath.TabIndex = 2;
            this.btnLogPath.Text = "...";
            this.btnLogPath.UseVisualStyleBackColor = true;
            // 
            // ckbLogDel
            // 
            this.ckbLogDel.AutoSize = true;
            this.ckbLogDel.Location = new System.Drawing.Point(12, 40);
            this.ckbLogDel.Name = "ckbLogDel";
            this.ckbLogDel.Size = new System.Drawing.Size(140, 16);
            this.ckbLogDel.TabIndex = 3;
            this.ckbLogDel.Text = "Delete old log files";
            this.ckbLogDel.UseVisualStyleBackColor = true;
            // 
            // lblLogDays
            // 
            this.lblLogDays.AutoSize = true;
            this.lblLogDays.Location = new System.Drawing.Point(12, 71);
            this.lblLogDays.Name = "lblLogDays";
            this.lblLogDays.Size = new System.Drawing.Size(120, 12);
            this.lblLogDays.TabIndex = 4;
            this.lblLogDays.Text = "Log keeping days";
            // 
            // ntbLogDays
            // 
            this.ntbLogDays.Maximum = new decimal(new int[] { 36500, 0, 0, 0 });
            this.ntbLogDays.Location = new System.Drawing.Point(170, 68);
            this.ntbLogDays.Name = "ntbLogDays";
            this.ntbLogDays.Size = new System.Drawing.Size(70, 19);
            this.ntbLogDays.TabIndex = 5;
            // 
            // ckbDebug
            // 
            this.ckbDebug.AutoSize = true;
            this.ckbDebug.Location = new System.Drawing.Point(12, 96);
            this.ckbDebug.Name = "ckbDebug";
            this.ckbDebug.Size = new System.Drawing.Size(90, 16);
            this.ckbDebug.TabIndex = 6;
            this.ckbDebug.Text = "Debug mode";
            this.ckbDebug.UseVisualStyleBackColor = true;
            // 
            // lblParallel
            // 
            this.lblParallel.AutoSize = true;
            this.lblParallel.Location = new System.Drawing.Point(12, 127);
            this.lblParallel.Name = "lblParallel";
            this.lblParallel.Size = new System.Drawing.Size(100, 12);
            this.lblParallel.TabIndex = 7;
            this.lblParallel.Text = "Max parallelism";
            // 
            // ntbParallel
            // 
            this.ntbParallel.Maximum = new decimal(new int[] { 1024, 0, 0, 0 });
            this.ntbParallel.Location = new System.Drawing.Point(170, 124);
            this.ntbParallel.Name = "ntbParallel";
            this.ntbParallel.Size = new System.Drawing.Size(70, 19);
            this.ntbParallel.TabIndex = 8;
            // 
            // lblProcessor
            // 
            this.lblProcessor.AutoSize = true;
            this.lblProcessor.Location = new System.Drawing.Point(250, 127);
            this.lblProcessor.Name = "lblProcessor";
            this.lblProcessor.Size = new System.Drawing.Size(200, 12);
            this.lblProcessor.TabIndex = 9;
            this.lblProcessor.Text = "(0: no limit)";
            // 
            // lblPixPitch
            // 
            this.lblPixPitch.AutoSize = true;
            this.lblPixPitch.Location = new System.Drawing.Point(12, 155);
            this.lblPixPitch.Name = "lblPixPitch";
            this.lblPixPitch.Size = new System.Drawing.Size(100, 12);
            this.lblPixPitch.TabIndex = 10;
            this.lblPixPitch.Text = "Pixel pitch";
            // 
            // txtPixPitch
            // 
            this.txtPixPitch.Location = new System.Drawing.Point(170, 152);
            this.txtPixPitch.Name = "txtPixPitch";
            this.txtPixPitch.Size = new System.Drawing.Size(120, 19);
            this.txtPixPitch.TabIndex = 11;
            // 
            // lblAdoption
            // 
            this.lblAdoption.AutoSize = true;
            this.lblAdoption.Location = new System.Drawing.Point(12, 183);
            this.lblAdoption.Name = "lblAdoption";
            this.lblAdoption.Size = new System.Drawing.Size(120, 12);
            this.lblAdoption.TabIndex = 12;
            this.lblAdoption.Text = "Adoption threshold";
            // 
            // ntbAdoption
            // 
            this.ntbAdoption.DecimalPlaces = 3;
            this.ntbAdoption.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.ntbAdoption.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.ntbAdoption.Location = new System.Drawing.Point(170, 180);
            this.ntbAdoption.Name = "ntbAdoption";
            this.ntbAdoption.Size = new System.Drawing.Size(70, 19);
            this.ntbAdoption.TabIndex = 13;
            // 
            // ckbAdoptionDetail
            // 
            this.ckbAdoptionDetail.AutoSize = true;
            this.ckbAdoptionDetail.Location = new System.Drawing.Point(12, 208);
            this.ckbAdoptionDetail.Name = "ckbAdoptionDetail";
            this.ckbAdoptionDetail.Size = new System.Drawing.Size(160, 16);
            this.ckbAdoptionDetail.TabIndex = 14;
            this.ckbAdoptionDetail.Text = "Output adoption details";
            this.ckbAdoptionDetail.UseVisualStyleBackColor = true;
            // 
            // lblMargin
            // 
            this.lblMargin.AutoSize = true;
            this.lblMargin.Location = new System.Drawing.Point(12, 239);
            this.lblMargin.Name = "lblMargin";
            this.lblMargin.Size = new System.Drawing.Size(130, 12);
            this.lblMargin.TabIndex = 15;
            this.lblMargin.Text = "Image margin W / H";
            // 
            // ntbMarginW
            // 
            this.ntbMarginW.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.ntbMarginW.Location = new System.Drawing.Point(170, 236);
            this.ntbMarginW.Name = "ntbMarginW";
            this.ntbMarginW.Size = new System.Drawing.Size(70, 19);
            this.ntbMarginW.TabIndex = 16;
            // 
            // ntbMarginH
            // 
            this.ntbMarginH.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.ntbMarginH.Location = new System.Drawing.Point(250, 236);
            this.ntbMarginH.Name = "ntbMarginH";
            this.ntbMarginH.Size = new System.Drawing.Size(70, 19);
            this.ntbMarginH.TabIndex = 17;
            // 
            // lblAutoCycle
            // 
            this.lblAutoCycle.AutoSize = true;
            this.lblAutoCycle.Location = new System.Drawing.Point(12, 267);
            this.lblAutoCycle.Name = "lblAutoCycle";
            this.lblAutoCycle.Size = new System.Drawing.Size(130, 12);
            this.lblAutoCycle.TabIndex = 18;
            this.lblAutoCycle.Text = "Autorun cycle [ms]";
            // 
            // ntbAutoCycle
            // 
            this.ntbAutoCycle.Increment = new decimal(new int[] { 1000, 0, 0, 0 });
            this.ntbAutoCycle.Maximum = new decimal(new int[] { 86400000, 0, 0, 0 });
            this.ntbAutoCycle.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.ntbAutoCycle.Value = new decimal(new int[] { 5000, 0, 0, 0 });
            this.ntbAutoCycle.Location = new System.Drawing.Point(170, 264);
            this.ntbAutoCycle.Name = "ntbAutoCycle";
            this.ntbAutoCycle.Size = new System.Drawing.Size(90, 19);
            this.ntbAutoCycle.TabIndex = 19;
            // 
            // ckbPrevious
            // 
            this.ckbPrevious.AutoSize = true;
            this.ckbPrevious.Location = new System.Drawing.Point(12, 292);
            this.ckbPrevious.Name = "ckbPrevious";
            this.ckbPrevious.Size = new System.Drawing.Size(260, 16);
            this.ckbPrevious.TabIndex = 20;
            this.ckbPrevious.Text = "Ask at closing whether to keep the settings";
            this.ckbPrevious.UseVisualStyleBackColor = true;
            // 
            // lblPrevType
            // 
            this.lblPrevType.AutoSize = true;
            this.lblPrevType.Location = new System.Drawing.Point(12, 323);
            this.lblPrevType.Name = "lblPrevType";
            this.lblPrevType.Size = new System.Drawing.Size(130, 12);
            this.lblPrevType.TabIndex = 21;
            this.lblPrevType.Text = "Kept settings (bits)";
            // 
            // ntbPrevType
            // 
            this.ntbPrevType.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.ntbPrevType.Location = new System.Drawing.Point(170, 320);
            this.ntbPrevType.Name = "ntbPrevType";
            this.ntbPrevType.Size = new System.Drawing.Size(70, 19);
            this.ntbPrevType.TabIndex = 22;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(292, 354);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 23;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(378, 354);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // fmConf
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(470, 391);
            this.Controls.Add(this.lblLogPath);
            this.Controls.Add(this.txtLogPath);
            this.Controls.Add(this.btnLogPath);
            this.Controls.Add(this.ckbLogDel);
            this.Controls.Add(this.lblLogDays);
            this.Controls.Add(this.ntbLogDays);
            this.Controls.Add(this.ckbDebug);
            this.Controls.Add(this.lblParallel);
            this.Controls.Add(this.ntbParallel);
            this.Controls.Add(this.lblProcessor);
            this.Controls.Add(this.lblPixPitch);
            this.Controls.Add(this.txtPixPitch);
            this.Controls.Add(this.lblAdoption);
            this.Controls.Add(this.ntbAdoption);
            this.Controls.Add(this.ckbAdoptionDetail);
            this.Controls.Add(this.lblMargin);
            this.Controls.Add(this.ntbMarginW);
            this.Controls.Add(this.ntbMarginH);
            this.Controls.Add(this.lblAutoCycle);
            this.Controls.Add(this.ntbAutoCycle);
            this.Controls.Add(this.ckbPrevious);
            this.Controls.Add(this.lblPrevType);
            this.Controls.Add(this.ntbPrevType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmConf";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.ntbLogDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbParallel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbAdoption)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbMarginW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbMarginH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbAutoCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbPrevType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblLogPath;
        private System.Windows.Forms.TextBox txtLogPath;
        private System.Windows.Forms.Button btnLogPath;
        private System.Windows.Forms.CheckBox ckbLogDel;
        private System.Windows.Forms.Label lblLogDays;
        private System.Windows.Forms.NumericUpDown ntbLogDays;
        private System.Windows.Forms.CheckBox ckbDebug;
        private System.Windows.Forms.Label lblParallel;
        private System.Windows.Forms.NumericUpDown ntbParallel;
        private System.Windows.Forms.Label lblProcessor;
        private System.Windows.Forms.Label lblPixPitch;
        private System.Windows.Forms.TextBox txtPixPitch;
        private System.Windows.Forms.Label lblAdoption;
        private System.Windows.Forms.NumericUpDown ntbAdoption;
        private System.Windows.Forms.CheckBox ckbAdoptionDetail;
        private System.Windows.Forms.Label lblMargin;
        private System.Windows.Forms.NumericUpDown ntbMarginW;
        private System.Windows.Forms.NumericUpDown ntbMarginH;
        private System.Windows.Forms.Label lblAutoCycle;
        private System.Windows.Forms.NumericUpDown ntbAutoCycle;
        private System.Windows.Forms.CheckBox ckbPrevious;
        private System.Windows.Forms.Label lblPrevType;
        private System.Windows.Forms.NumericUpDown ntbPrevType;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
