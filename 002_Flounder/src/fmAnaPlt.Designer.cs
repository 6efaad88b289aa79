namespace Flounder
{
    partial class fmAnaPlt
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            this.chtMain = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.tlpInfo = new System.Windows.Forms.TableLayoutPanel();
            this.lblPltFile = new System.Windows.Forms.Label();
            this.lblPltX = new System.Windows.Forms.Label();
            this.lblPltY = new System.Windows.Forms.Label();
            this.lblScaleMinX = new System.Windows.Forms.Label();
            this.lblScaleMinY = new System.Windows.Forms.Label();
            this.lblScaleMaxX = new System.Windows.Forms.Label();
            this.lblScaleMaxY = new System.Windows.Forms.Label();
            this.dgPltFileList = new System.Windows.Forms.DataGridView();
            this.pnlGuiResult = new System.Windows.Forms.Panel();
            this.lblGuiResult = new System.Windows.Forms.Label();
            this.sbvGuiResult = new System.Windows.Forms.VScrollBar();
            this.dgPltHideList = new System.Windows.Forms.DataGridView();
            this.pnlAction = new System.Windows.Forms.Panel();
            this.lblAction = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.chtMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgPltFileList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgPltHideList)).BeginInit();
            this.pnlRight.SuspendLayout();
            this.tlpInfo.SuspendLayout();
            this.pnlGuiResult.SuspendLayout();
            this.pnlAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // chtMain
            // 
            chartArea1.Name = "ChartArea1";
            this.chtMain.ChartAreas.Add(chartArea1);
            this.chtMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chtMain.Name = "chtMain";
            this.chtMain.TabIndex = 0;
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.dgPltFileList);
            this.pnlRight.Controls.Add(this.pnlGuiResult);
            this.pnlRight.Controls.Add(this.tlpInfo);
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Width = 420;
            this.pnlRight.TabIndex = 1;
            // 
            // tlpInfo: 指示点のファイルと値, 表示範囲
            // 
            this.tlpInfo.AutoSize = true;
            this.tlpInfo.ColumnCount = 4;
            this.tlpInfo.Controls.Add(new System.Windows.Forms.Label() { Text = "File", AutoSize = true }, 0, 0);
            this.tlpInfo.Controls.Add(this.lblPltFile, 1, 0);
            this.tlpInfo.SetColumnSpan(this.lblPltFile, 3);
            this.tlpInfo.Controls.Add(new System.Windows.Forms.Label() { Text = "X", AutoSize = true }, 0, 1);
            this.tlpInfo.Controls.Add(this.lblPltX, 1, 1);
            this.tlpInfo.Controls.Add(new System.Windows.Forms.Label() { Text = "Y", AutoSize = true }, 2, 1);
            this.tlpInfo.Controls.Add(this.lblPltY, 3, 1);
            this.tlpInfo.Controls.Add(new System.Windows.Forms.Label() { Text = "Min X", AutoSize = true }, 0, 2);
            this.tlpInfo.Controls.Add(this.lblScaleMinX, 1, 2);
            this.tlpInfo.Controls.Add(new System.Windows.Forms.Label() { Text = "Min Y", AutoSize = true }, 2, 2);
            this.tlpInfo.Controls.Add(this.lblScaleMinY, 3, 2);
            this.tlpInfo.Controls.Add(new System.Windows.Forms.Label() { Text = "Max X", AutoSize = true }, 0, 3);
            this.tlpInfo.Controls.Add(this.lblScaleMaxX, 1, 3);
            this.tlpInfo.Controls.Add(new System.Windows.Forms.Label() { Text = "Max Y", AutoSize = true }, 2, 3);
            this.tlpInfo.Controls.Add(this.lblScaleMaxY, 3, 3);
            this.tlpInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpInfo.Name = "tlpInfo";
            this.tlpInfo.RowCount = 4;
            // 
            // lblPltFile, lblPltX, lblPltY, lblScaleMinX, lblScaleMinY, lblScaleMaxX, lblScaleMaxY
            // 
            this.lblPltFile.AutoSize = true;
            this.lblPltFile.Name = "lblPltFile";
            this.lblPltFile.Text = "-";
            this.lblPltX.AutoSize = true;
            this.lblPltX.Name = "lblPltX";
            this.lblPltX.Text = "-";
            this.lblPltY.AutoSize = true;
            this.lblPltY.Name = "lblPltY";
            this.lblPltY.Text = "-";
            this.lblScaleMinX.AutoSize = true;
            this.lblScaleMinX.Name = "lblScaleMinX";
            this.lblScaleMinY.AutoSize = true;
            this.lblScaleMinY.Name = "lblScaleMinY";
            this.lblScaleMaxX.AutoSize = true;
            this.lblScaleMaxX.Name = "lblScaleMaxX";
            this.lblScaleMaxY.AutoSize = true;
            this.lblScaleMaxY.Name = "lblScaleMaxY";
            // 
            // dgPltFileList: 0 表示, 1 No., 2 色, 3 標準, 4 ファイル, 5 Factor, 6 点数, 7 Conc
            // 
            this.dgPltFileList.AllowUserToAddRows = false;
            this.dgPltFileList.AllowUserToDeleteRows = false;
            this.dgPltFileList.RowHeadersVisible = false;
            this.dgPltFileList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                new System.Windows.Forms.DataGridViewCheckBoxColumn() { HeaderText = "Show", Width = 40 },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "No.", Width = 32, ReadOnly = true },
                new System.Windows.Forms.DataGridViewImageColumn() { HeaderText = "", Width = 22, ReadOnly = true },
                new System.Windows.Forms.DataGridViewCheckBoxColumn() { HeaderText = "Std", Width = 32 },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "File", Width = 120, ReadOnly = true },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "Factor", Width = 70 },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "Points", Width = 45, ReadOnly = true },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "Conc", Width = 70 }});
            this.dgPltFileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgPltFileList.Name = "dgPltFileList";
            this.dgPltFileList.TabIndex = 2;
            // 
            // pnlGuiResult: Guinier 結果欄 (sbvGuiResult で送る)
            // 
            this.pnlGuiResult.Controls.Add(this.lblGuiResult);
            this.pnlGuiResult.Controls.Add(this.sbvGuiResult);
            this.pnlGuiResult.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlGuiResult.Height = 80;
            this.pnlGuiResult.Name = "pnlGuiResult";
            this.lblGuiResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGuiResult.Name = "lblGuiResult";
            this.sbvGuiResult.Dock = System.Windows.Forms.DockStyle.Right;
            this.sbvGuiResult.Maximum = 0;
            this.sbvGuiResult.Name = "sbvGuiResult";
            // 
            // dgPltHideList: キャプチャ情報 (描画の間だけ表示): 0 色, 1 No., 2 ファイル, 3 Factor, 4 Conc
            // 
            this.dgPltHideList.AllowUserToAddRows = false;
            this.dgPltHideList.RowHeadersVisible = false;
            this.dgPltHideList.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgPltHideList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                new System.Windows.Forms.DataGridViewImageColumn() { HeaderText = "", Width = 22 },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "No.", Width = 32 },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "File", Width = 240 },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "Factor", Width = 90 },
                new System.Windows.Forms.DataGridViewTextBoxColumn() { HeaderText = "Conc", Width = 90 }});
            this.dgPltHideList.Enabled = false;
            this.dgPltHideList.Name = "dgPltHideList";
            this.dgPltHideList.Visible = false;
            // 
            // pnlAction: 処理中表示
            // 
            this.pnlAction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAction.Controls.Add(this.lblAction);
            this.pnlAction.Name = "pnlAction";
            this.pnlAction.Size = new System.Drawing.Size(200, 40);
            this.pnlAction.Visible = false;
            this.lblAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAction.Name = "lblAction";
            this.lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // fmAnaPlt
            // 
            this.ClientSize = new System.Drawing.Size(1100, 640);
            this.Controls.Add(this.pnlAction);
            this.Controls.Add(this.dgPltHideList);
            this.Controls.Add(this.chtMain);
            this.Controls.Add(this.pnlRight);
            this.Name = "fmAnaPlt";
            this.Text = "Analysis plot";
            ((System.ComponentModel.ISupportInitialize)(this.chtMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgPltFileList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgPltHideList)).EndInit();
            this.pnlRight.ResumeLayout(false);
            this.pnlRight.PerformLayout();
            this.tlpInfo.ResumeLayout(false);
            this.tlpInfo.PerformLayout();
            this.pnlGuiResult.ResumeLayout(false);
            this.pnlAction.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataVisualization.Charting.Chart chtMain;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.TableLayoutPanel tlpInfo;
        private System.Windows.Forms.Label lblPltFile;
        private System.Windows.Forms.Label lblPltX;
        private System.Windows.Forms.Label lblPltY;
        private System.Windows.Forms.Label lblScaleMinX;
        private System.Windows.Forms.Label lblScaleMinY;
        private System.Windows.Forms.Label lblScaleMaxX;
        private System.Windows.Forms.Label lblScaleMaxY;
        private System.Windows.Forms.DataGridView dgPltFileList;
        private System.Windows.Forms.Panel pnlGuiResult;
        private System.Windows.Forms.Label lblGuiResult;
        private System.Windows.Forms.VScrollBar sbvGuiResult;
        private System.Windows.Forms.DataGridView dgPltHideList;
        private System.Windows.Forms.Panel pnlAction;
        private System.Windows.Forms.Label lblAction;
    }
}
