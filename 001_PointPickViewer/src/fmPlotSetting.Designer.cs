namespace PointPickViewer
{
	partial class fmPlotSetting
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
			this.lblXRange = new System.Windows.Forms.Label();
			this.txtXStart = new System.Windows.Forms.TextBox();
			this.txtXLast = new System.Windows.Forms.TextBox();
			this.btnDefault = new System.Windows.Forms.Button();
			this.ckbLogX = new System.Windows.Forms.CheckBox();
			this.ckbLogY = new System.Windows.Forms.CheckBox();
			this.rdbSurface = new System.Windows.Forms.RadioButton();
			this.rdbWire = new System.Windows.Forms.RadioButton();
			this.lblImagePath = new System.Windows.Forms.Label();
			this.txtImagePath = new System.Windows.Forms.TextBox();
			this.btnImagePath = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblXRange
			// 
			this.lblXRange.AutoSize = true;
			this.lblXRange.Location = new System.Drawing.Point(12, 18);
			this.lblXRange.Name = "lblXRange";
			this.lblXRange.Size = new System.Drawing.Size(50, 12);
			this.lblXRange.Text = "X range:";
			// 
			// txtXStart
			// 
			this.txtXStart.Location = new System.Drawing.Point(80, 15);
			this.txtXStart.Name = "txtXStart";
			this.txtXStart.Size = new System.Drawing.Size(90, 19);
			this.txtXStart.TabIndex = 0;
			// 
			// txtXLast
			// 
			this.txtXLast.Location = new System.Drawing.Point(180, 15);
			this.txtXLast.Name = "txtXLast";
			this.txtXLast.Size = new System.Drawing.Size(90, 19);
			this.txtXLast.TabIndex = 1;
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new System.Drawing.Point(280, 13);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(60, 23);
			this.btnDefault.TabIndex = 2;
			this.btnDefault.Text = "Default";
			// 
			// ckbLogX
			// 
			this.ckbLogX.AutoSize = true;
			this.ckbLogX.Location = new System.Drawing.Point(80, 45);
			this.ckbLogX.Name = "ckbLogX";
			this.ckbLogX.Size = new System.Drawing.Size(60, 16);
			this.ckbLogX.TabIndex = 3;
			this.ckbLogX.Text = "Log X";
			// 
			// ckbLogY
			// 
			this.ckbLogY.AutoSize = true;
			this.ckbLogY.Location = new System.Drawing.Point(180, 45);
			this.ckbLogY.Name = "ckbLogY";
			this.ckbLogY.Size = new System.Drawing.Size(60, 16);
			this.ckbLogY.TabIndex = 4;
			this.ckbLogY.Text = "Log I";
			// 
			// rdbSurface
			// 
			this.rdbSurface.AutoSize = true;
			this.rdbSurface.Location = new System.Drawing.Point(80, 72);
			this.rdbSurface.Name = "rdbSurface";
			this.rdbSurface.Size = new System.Drawing.Size(70, 16);
			this.rdbSurface.TabIndex = 5;
			this.rdbSurface.Text = "Surface";
			// 
			// rdbWire
			// 
			this.rdbWire.AutoSize = true;
			this.rdbWire.Location = new System.Drawing.Point(180, 72);
			this.rdbWire.Name = "rdbWire";
			this.rdbWire.Size = new System.Drawing.Size(70, 16);
			this.rdbWire.TabIndex = 6;
			this.rdbWire.Text = "Wire";
			// 
			// lblImagePath
			// 
			this.lblImagePath.AutoSize = true;
			this.lblImagePath.Location = new System.Drawing.Point(12, 103);
			this.lblImagePath.Name = "lblImagePath";
			this.lblImagePath.Size = new System.Drawing.Size(50, 12);
			this.lblImagePath.Text = "Image:";
			// 
			// txtImagePath
			// 
			this.txtImagePath.Location = new System.Drawing.Point(80, 100);
			this.txtImagePath.Name = "txtImagePath";
			this.txtImagePath.Size = new System.Drawing.Size(190, 19);
			this.txtImagePath.TabIndex = 7;
			// 
			// btnImagePath
			// 
			this.btnImagePath.Location = new System.Drawing.Point(280, 98);
			this.btnImagePath.Name = "btnImagePath";
			this.btnImagePath.Size = new System.Drawing.Size(60, 23);
			this.btnImagePath.TabIndex = 8;
			this.btnImagePath.Text = "...";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(95, 135);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(180, 135);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			// 
			// fmPlotSetting
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(355, 172);
			this.Controls.Add(this.lblXRange);
			this.Controls.Add(this.txtXStart);
			this.Controls.Add(this.txtXLast);
			this.Controls.Add(this.btnDefault);
			this.Controls.Add(this.ckbLogX);
			this.Controls.Add(this.ckbLogY);
			this.Controls.Add(this.rdbSurface);
			this.Controls.Add(this.rdbWire);
			this.Controls.Add(this.lblImagePath);
			this.Controls.Add(this.txtImagePath);
			this.Controls.Add(this.btnImagePath);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "fmPlotSetting";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "3D plot setting";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblXRange;
		private System.Windows.Forms.TextBox txtXStart;
		private System.Windows.Forms.TextBox txtXLast;
		private System.Windows.Forms.Button btnDefault;
		private System.Windows.Forms.CheckBox ckbLogX;
		private System.Windows.Forms.CheckBox ckbLogY;
		private System.Windows.Forms.RadioButton rdbSurface;
		private System.Windows.Forms.RadioButton rdbWire;
		private System.Windows.Forms.Label lblImagePath;
		private System.Windows.Forms.TextBox txtImagePath;
		private System.Windows.Forms.Button btnImagePath;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
