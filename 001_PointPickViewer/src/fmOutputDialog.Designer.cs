namespace PointPickViewer
{
	partial class fmOutputDialog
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
			this.ckbAllText = new System.Windows.Forms.CheckBox();
			this.ckbPointPickText = new System.Windows.Forms.CheckBox();
			this.ckbPointPickImage = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ckbAllText
			// 
			this.ckbAllText.AutoSize = true;
			this.ckbAllText.Location = new System.Drawing.Point(20, 15);
			this.ckbAllText.Name = "ckbAllText";
			this.ckbAllText.Size = new System.Drawing.Size(120, 16);
			this.ckbAllText.TabIndex = 0;
			this.ckbAllText.Text = "All data";
			// 
			// ckbPointPickText
			// 
			this.ckbPointPickText.AutoSize = true;
			this.ckbPointPickText.Location = new System.Drawing.Point(20, 40);
			this.ckbPointPickText.Name = "ckbPointPickText";
			this.ckbPointPickText.Size = new System.Drawing.Size(120, 16);
			this.ckbPointPickText.TabIndex = 1;
			this.ckbPointPickText.Text = "Point pick data";
			// 
			// ckbPointPickImage
			// 
			this.ckbPointPickImage.AutoSize = true;
			this.ckbPointPickImage.Location = new System.Drawing.Point(20, 65);
			this.ckbPointPickImage.Name = "ckbPointPickImage";
			this.ckbPointPickImage.Size = new System.Drawing.Size(120, 16);
			this.ckbPointPickImage.TabIndex = 2;
			this.ckbPointPickImage.Text = "Point pick image";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(40, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(125, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// fmOutputDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(240, 140);
			this.Controls.Add(this.ckbAllText);
			this.Controls.Add(this.ckbPointPickText);
			this.Controls.Add(this.ckbPointPickImage);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "fmOutputDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Output";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckBox ckbAllText;
		private System.Windows.Forms.CheckBox ckbPointPickText;
		private System.Windows.Forms.CheckBox ckbPointPickImage;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
