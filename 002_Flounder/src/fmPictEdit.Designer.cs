namespace Flounder
{
    partial class fmPictEdit
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && m_cImg != null)
            {
                m_cImg.Dispose();
                m_cImg = null;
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
            this.pnlTool = new System.Windows.Forms.Panel();
            this.rdbPen = new System.Windows.Forms.RadioButton();
            this.rdbArea = new System.Windows.Forms.RadioButton();
            this.rdbRect = new System.Windows.Forms.RadioButton();
            this.rdbCircle = new System.Windows.Forms.RadioButton();
            this.ckbErase = new System.Windows.Forms.CheckBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPos = new System.Windows.Forms.Label();
            this.pbxMain = new System.Windows.Forms.PictureBox();
            this.pnlTool.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMain)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTool
            // 
            this.pnlTool.Controls.Add(this.rdbPen);
            this.pnlTool.Controls.Add(this.rdbArea);
            this.pnlTool.Controls.Add(this.rdbRect);
            this.pnlTool.Controls.Add(this.rdbCircle);
            this.pnlTool.Controls.Add(this.ckbErase);
            this.pnlTool.Controls.Add(this.btnReset);
            this.pnlTool.Controls.Add(this.btnOK);
            this.pnlTool.Controls.Add(this.btnCancel);
            this.pnlTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTool.Location = new System.Drawing.Point(0, 0);
            this.pnlTool.Name = "pnlTool";
            this.pnlTool.Size = new System.Drawing.Size(884, 36);
            this.pnlTool.TabIndex = 0;
            // 
            // rdbPen
            // 
            this.rdbPen.Location = new System.Drawing.Point(10, 6);
            this.rdbPen.Size = new System.Drawing.Size(55, 24);
            this.rdbPen.Name = "rdbPen";
            this.rdbPen.TabIndex = 0;
            this.rdbPen.Text = "Pen";
            // 
            // rdbArea
            // 
            this.rdbArea.Checked = true;
            this.rdbArea.Location = new System.Drawing.Point(70, 6);
            this.rdbArea.Size = new System.Drawing.Size(60, 24);
            this.rdbArea.Name = "rdbArea";
            this.rdbArea.TabIndex = 1;
            this.rdbArea.TabStop = true;
            this.rdbArea.Text = "Area";
            // 
            // rdbRect
            // 
            this.rdbRect.Location = new System.Drawing.Point(135, 6);
            this.rdbRect.Size = new System.Drawing.Size(90, 24);
            this.rdbRect.Name = "rdbRect";
            this.rdbRect.TabIndex = 2;
            this.rdbRect.Text = "Rectangle";
            // 
            // rdbCircle
            // 
            this.rdbCircle.Location = new System.Drawing.Point(230, 6);
            this.rdbCircle.Size = new System.Drawing.Size(70, 24);
            this.rdbCircle.Name = "rdbCircle";
            this.rdbCircle.TabIndex = 3;
            this.rdbCircle.Text = "Circle";
            // 
            // ckbErase
            // 
            this.ckbErase.Location = new System.Drawing.Point(310, 6);
            this.ckbErase.Size = new System.Drawing.Size(75, 24);
            this.ckbErase.Name = "ckbErase";
            this.ckbErase.TabIndex = 4;
            this.ckbErase.Text = "Eraser";
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(400, 6);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 5;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(716, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(797, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblPos
            // 
            this.lblPos.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblPos.Location = new System.Drawing.Point(0, 741);
            this.lblPos.Name = "lblPos";
            this.lblPos.Size = new System.Drawing.Size(884, 20);
            this.lblPos.TabIndex = 2;
            this.lblPos.Text = "Left drag: draw   Wheel: zoom   Right drag: move";
            this.lblPos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbxMain
            // 
            this.pbxMain.BackColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.pbxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbxMain.Location = new System.Drawing.Point(0, 36);
            this.pbxMain.Name = "pbxMain";
            this.pbxMain.Size = new System.Drawing.Size(884, 705);
            this.pbxMain.TabIndex = 1;
            this.pbxMain.TabStop = false;
            // 
            // fmPictEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(884, 761);
            this.Controls.Add(this.pbxMain);
            this.Controls.Add(this.lblPos);
            this.Controls.Add(this.pnlTool);
            this.MinimizeBox = false;
            this.Name = "fmPictEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mask Drawing";
            this.pnlTool.ResumeLayout(false);
            this.pnlTool.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlTool;
        private System.Windows.Forms.RadioButton rdbPen;
        private System.Windows.Forms.RadioButton rdbArea;
        private System.Windows.Forms.RadioButton rdbRect;
        private System.Windows.Forms.RadioButton rdbCircle;
        private System.Windows.Forms.CheckBox ckbErase;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPos;
        private System.Windows.Forms.PictureBox pbxMain;
    }
}
