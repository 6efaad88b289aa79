namespace Flounder
{
    partial class uclPictBox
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
            base.Dispose(disposing);
        }

        #region 制作者が生成したコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.pbxMain = new System.Windows.Forms.PictureBox();
            this.lblPos = new System.Windows.Forms.Label();
            this.pnlAction = new System.Windows.Forms.Panel();
            this.lblAction = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbxMain)).BeginInit();
            this.pnlAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbxMain
            // 
            this.pbxMain.BackColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.pbxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbxMain.Location = new System.Drawing.Point(0, 0);
            this.pbxMain.Name = "pbxMain";
            this.pbxMain.Size = new System.Drawing.Size(635, 620);
            this.pbxMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbxMain.TabIndex = 0;
            this.pbxMain.TabStop = false;
            // 
            // lblPos
            // 
            this.lblPos.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblPos.Location = new System.Drawing.Point(0, 620);
            this.lblPos.Name = "lblPos";
            this.lblPos.Size = new System.Drawing.Size(635, 20);
            this.lblPos.TabIndex = 1;
            this.lblPos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlAction
            // 
            this.pnlAction.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlAction.BackColor = System.Drawing.Color.White;
            this.pnlAction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAction.Controls.Add(this.lblAction);
            this.pnlAction.Location = new System.Drawing.Point(217, 290);
            this.pnlAction.Name = "pnlAction";
            this.pnlAction.Size = new System.Drawing.Size(200, 40);
            this.pnlAction.TabIndex = 2;
            this.pnlAction.Visible = false;
            // 
            // lblAction
            // 
            this.lblAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAction.Name = "lblAction";
            this.lblAction.TabIndex = 0;
            this.lblAction.Text = "Processing...";
            this.lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uclPictBox
            // 
            this.Controls.Add(this.pnlAction);
            this.Controls.Add(this.pbxMain);
            this.Controls.Add(this.lblPos);
            this.Name = "uclPictBox";
            this.Size = new System.Drawing.Size(635, 640);
            ((System.ComponentModel.ISupportInitialize)(this.pbxMain)).EndInit();
            this.pnlAction.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pbxMain;
        private System.Windows.Forms.Label lblPos;
        private System.Windows.Forms.Panel pnlAction;
        private System.Windows.Forms.Label lblAction;
    }
}
