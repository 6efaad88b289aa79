namespace PointPickViewer
{
	partial class fmAbout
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

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmAbout));
			this.lblApplication = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.pbxIcon = new System.Windows.Forms.PictureBox();
			this.rtxtMemo = new System.Windows.Forms.RichTextBox();
			this.rtxMemo2 = new System.Windows.Forms.RichTextBox();
			((System.ComponentModel.ISupportInitialize)(this.pbxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// lblApplication
			// 
			this.lblApplication.AutoSize = true;
			this.lblApplication.Font = new System.Drawing.Font("MS UI Gothic", 21F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblApplication.ForeColor = System.Drawing.Color.MediumBlue;
			this.lblApplication.Location = new System.Drawing.Point(97, 89);
			this.lblApplication.Name = "lblApplication";
			this.lblApplication.Size = new System.Drawing.Size(222, 28);
			this.lblApplication.TabIndex = 4;
			this.lblApplication.Text = "ApplicationName";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lblVersion.ForeColor = System.Drawing.Color.MediumBlue;
			this.lblVersion.Location = new System.Drawing.Point(244, 126);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(58, 16);
			this.lblVersion.TabIndex = 3;
			this.lblVersion.Text = "Version";
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(181, 406);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// pbxIcon
			// 
			this.pbxIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbxIcon.Image = ((System.Drawing.Image)(resources.GetObject("pbxIcon.Image")));
			this.pbxIcon.Location = new System.Drawing.Point(170, 12);
			this.pbxIcon.Name = "pbxIcon";
			this.pbxIcon.Size = new System.Drawing.Size(64, 64);
			this.pbxIcon.TabIndex = 1;
			this.pbxIcon.TabStop = false;
			// 
			// rtxtMemo
			// 
			this.rtxtMemo.BackColor = System.Drawing.SystemColors.Control;
			this.rtxtMemo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtxtMemo.Location = new System.Drawing.Point(29, 167);
			this.rtxtMemo.Name = "rtxtMemo";
			this.rtxtMemo.ReadOnly = true;
			this.rtxtMemo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtxtMemo.Size = new System.Drawing.Size(451, 67);
			this.rtxtMemo.TabIndex = 0;
			this.rtxtMemo.Text = "Memo";
			// 
			// rtxMemo2
			// 
			this.rtxMemo2.BackColor = System.Drawing.SystemColors.Control;
			this.rtxMemo2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtxMemo2.Location = new System.Drawing.Point(29, 240);
			this.rtxMemo2.Name = "rtxMemo2";
			this.rtxMemo2.ReadOnly = true;
			this.rtxMemo2.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtxMemo2.Size = new System.Drawing.Size(451, 129);
			this.rtxMemo2.TabIndex = 5;
			this.rtxMemo2.Text = "Memo";
			// 
			// fmAbout
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(507, 601);
			this.Controls.Add(this.rtxMemo2);
			this.Controls.Add(this.rtxtMemo);
			this.Controls.Add(this.pbxIcon);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblApplication);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "fmAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.pbxIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblApplication;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.PictureBox pbxIcon;
		private System.Windows.Forms.RichTextBox rtxtMemo;
		private System.Windows.Forms.RichTextBox rtxMemo2;
	}
}
