namespace Flounder
{
    partial class fmFileList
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
            this.lblPath = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnPath = new System.Windows.Forms.Button();
            this.lblFileNum = new System.Windows.Forms.Label();
            this.lstFile = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.lblEntryNum = new System.Windows.Forms.Label();
            this.lstEntry = new System.Windows.Forms.ListBox();
            this.grpAverage = new System.Windows.Forms.GroupBox();
            this.ckbIndiv = new System.Windows.Forms.CheckBox();
            this.ckbAve = new System.Windows.Forms.CheckBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpAverage.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(12, 15);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(40, 12);
            this.lblPath.TabIndex = 0;
            this.lblPath.Text = "Folder";
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(60, 12);
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(440, 19);
            this.txtPath.TabIndex = 1;
            this.txtPath.TabStop = false;
            // 
            // btnPath
            // 
            this.btnPath.Location = new System.Drawing.Point(506, 10);
            this.btnPath.Name = "btnPath";
            this.btnPath.Size = new System.Drawing.Size(32, 23);
            this.btnPath.TabIndex = 2;
            this.btnPath.Text = "...";
            this.btnPath.UseVisualStyleBackColor = true;
            // 
            // lblFileNum
            // 
            this.lblFileNum.AutoSize = true;
            this.lblFileNum.Location = new System.Drawing.Point(12, 42);
            this.lblFileNum.Name = "lblFileNum";
            this.lblFileNum.Size = new System.Drawing.Size(40, 12);
            this.lblFileNum.TabIndex = 3;
            this.lblFileNum.Text = "0 files";
            // 
            // lstFile
            // 
            this.lstFile.FormattingEnabled = true;
            this.lstFile.HorizontalScrollbar = true;
            this.lstFile.ItemHeight = 12;
            this.lstFile.Location = new System.Drawing.Point(12, 60);
            this.lstFile.Name = "lstFile";
            this.lstFile.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstFile.Size = new System.Drawing.Size(220, 280);
            this.lstFile.TabIndex = 4;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(240, 160);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(70, 25);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add >";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(240, 195);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(70, 25);
            this.btnDel.TabIndex = 6;
            this.btnDel.Text = "< Del";
            this.btnDel.UseVisualStyleBackColor = true;
            // 
            // lblEntryNum
            // 
            this.lblEntryNum.AutoSize = true;
            this.lblEntryNum.Location = new System.Drawing.Point(318, 42);
            this.lblEntryNum.Name = "lblEntryNum";
            this.lblEntryNum.Size = new System.Drawing.Size(40, 12);
            this.lblEntryNum.TabIndex = 7;
            this.lblEntryNum.Text = "0 files";
            // 
            // lstEntry
            // 
            this.lstEntry.FormattingEnabled = true;
            this.lstEntry.HorizontalScrollbar = true;
            this.lstEntry.ItemHeight = 12;
            this.lstEntry.Location = new System.Drawing.Point(318, 60);
            this.lstEntry.Name = "lstEntry";
            this.lstEntry.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstEntry.Size = new System.Drawing.Size(220, 280);
            this.lstEntry.TabIndex = 8;
            // 
            // grpAverage
            // 
            this.grpAverage.Controls.Add(this.ckbIndiv);
            this.grpAverage.Controls.Add(this.ckbAve);
            this.grpAverage.Controls.Add(this.lblName);
            this.grpAverage.Controls.Add(this.txtName);
            this.grpAverage.Location = new System.Drawing.Point(12, 346);
            this.grpAverage.Name = "grpAverage";
            this.grpAverage.Size = new System.Drawing.Size(526, 48);
            this.grpAverage.TabIndex = 9;
            this.grpAverage.TabStop = false;
            this.grpAverage.Text = "Process";
            // 
            // ckbIndiv
            // 
            this.ckbIndiv.AutoSize = true;
            this.ckbIndiv.Location = new System.Drawing.Point(10, 20);
            this.ckbIndiv.Name = "ckbIndiv";
            this.ckbIndiv.Size = new System.Drawing.Size(56, 16);
            this.ckbIndiv.TabIndex = 0;
            this.ckbIndiv.Text = "Indiv.";
            this.ckbIndiv.UseVisualStyleBackColor = true;
            // 
            // ckbAve
            // 
            this.ckbAve.AutoSize = true;
            this.ckbAve.Location = new System.Drawing.Point(80, 20);
            this.ckbAve.Name = "ckbAve";
            this.ckbAve.Size = new System.Drawing.Size(48, 16);
            this.ckbAve.TabIndex = 1;
            this.ckbAve.Text = "Ave.";
            this.ckbAve.UseVisualStyleBackColor = true;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(150, 21);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(60, 12);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "Ave. Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(220, 18);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(296, 19);
            this.txtName.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(372, 404);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(458, 404);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // fmFileList
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(550, 441);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnPath);
            this.Controls.Add(this.lblFileNum);
            this.Controls.Add(this.lstFile);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.lblEntryNum);
            this.Controls.Add(this.lstEntry);
            this.Controls.Add(this.grpAverage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmFileList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.grpAverage.ResumeLayout(false);
            this.grpAverage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnPath;
        private System.Windows.Forms.Label lblFileNum;
        private System.Windows.Forms.ListBox lstFile;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Label lblEntryNum;
        private System.Windows.Forms.ListBox lstEntry;
        private System.Windows.Forms.GroupBox grpAverage;
        private System.Windows.Forms.CheckBox ckbIndiv;
        private System.Windows.Forms.CheckBox ckbAve;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
