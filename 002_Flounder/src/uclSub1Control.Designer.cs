namespace Flounder
{
    partial class uclSub1Control
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 制作者が生成したコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ttpBtn = new System.Windows.Forms.ToolTip(this.components);
            this.grpBase = new System.Windows.Forms.GroupBox();
            this.label54 = new System.Windows.Forms.Label();
            this.pnlOutput = new System.Windows.Forms.Panel();
            this.btnOutputBrowse = new System.Windows.Forms.Button();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.grpFile = new System.Windows.Forms.GroupBox();
            this.btnBackgroundClear = new System.Windows.Forms.Button();
            this.btnBackgroundBrowse = new System.Windows.Forms.Button();
            this.dgSubBkFile = new System.Windows.Forms.DataGridView();
            this.clBkId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clBkUnit = new System.Windows.Forms.DataGridViewImageColumn();
            this.clBkFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clBkConc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clBkMulti = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grpSample = new System.Windows.Forms.GroupBox();
            this.lblSampleNum = new System.Windows.Forms.Label();
            this.btnSampleBrowse = new System.Windows.Forms.Button();
            this.dgSmplFile = new System.Windows.Forms.DataGridView();
            this.clId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clUnit = new System.Windows.Forms.DataGridViewImageColumn();
            this.clFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clConc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clMulti = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSampleClear = new System.Windows.Forms.Button();
            this.btnSampleDel = new System.Windows.Forms.Button();
            this.lblCalFactor = new System.Windows.Forms.Label();
            this.ntbSub1CalFactor = new System.Windows.Forms.NumericUpDown();
            this.btnSubtract = new System.Windows.Forms.Button();
            this.grpBase.SuspendLayout();
            this.pnlOutput.SuspendLayout();
            this.grpFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgSubBkFile)).BeginInit();
            this.grpSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgSmplFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbSub1CalFactor)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBase
            // 
            this.grpBase.Controls.Add(this.label54);
            this.grpBase.Controls.Add(this.pnlOutput);
            this.grpBase.Controls.Add(this.grpFile);
            this.grpBase.Controls.Add(this.grpSample);
            this.grpBase.Controls.Add(this.lblCalFactor);
            this.grpBase.Controls.Add(this.ntbSub1CalFactor);
            this.grpBase.Location = new System.Drawing.Point(7, 7);
            this.grpBase.Name = "grpBase";
            this.grpBase.Size = new System.Drawing.Size(548, 340);
            this.grpBase.TabIndex = 87;
            this.grpBase.TabStop = false;
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(6, 19);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(41, 12);
            this.label54.TabIndex = 61;
            this.label54.Text = "Output:";
            // 
            // pnlOutput
            // 
            this.pnlOutput.Controls.Add(this.btnOutputBrowse);
            this.pnlOutput.Controls.Add(this.txtOutput);
            this.pnlOutput.Location = new System.Drawing.Point(50, 13);
            this.pnlOutput.Name = "pnlOutput";
            this.pnlOutput.Size = new System.Drawing.Size(495, 25);
            this.pnlOutput.TabIndex = 60;
            // 
            // btnOutputBrowse
            // 
            this.btnOutputBrowse.Location = new System.Drawing.Point(457, 1);
            this.btnOutputBrowse.Name = "btnOutputBrowse";
            this.btnOutputBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnOutputBrowse.TabIndex = 2;
            this.btnOutputBrowse.Text = "...";
            this.btnOutputBrowse.UseVisualStyleBackColor = true;
            // 
            // txtOutput
            // 
            this.txtOutput.AllowDrop = true;
            this.txtOutput.BackColor = System.Drawing.SystemColors.Window;
            this.txtOutput.Location = new System.Drawing.Point(3, 3);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.Size = new System.Drawing.Size(450, 19);
            this.txtOutput.TabIndex = 1;
            // 
            // grpFile
            // 
            this.grpFile.Controls.Add(this.btnBackgroundClear);
            this.grpFile.Controls.Add(this.btnBackgroundBrowse);
            this.grpFile.Controls.Add(this.dgSubBkFile);
            this.grpFile.Location = new System.Drawing.Point(6, 44);
            this.grpFile.Name = "grpFile";
            this.grpFile.Size = new System.Drawing.Size(536, 70);
            this.grpFile.TabIndex = 104;
            this.grpFile.TabStop = false;
            this.grpFile.Text = "Background file";
            // 
            // btnBackgroundClear
            // 
            this.btnBackgroundClear.Location = new System.Drawing.Point(473, 41);
            this.btnBackgroundClear.Name = "btnBackgroundClear";
            this.btnBackgroundClear.Size = new System.Drawing.Size(55, 23);
            this.btnBackgroundClear.TabIndex = 79;
            this.btnBackgroundClear.Text = "Clear";
            this.btnBackgroundClear.UseVisualStyleBackColor = true;
            // 
            // btnBackgroundBrowse
            // 
            this.btnBackgroundBrowse.Location = new System.Drawing.Point(473, 18);
            this.btnBackgroundBrowse.Name = "btnBackgroundBrowse";
            this.btnBackgroundBrowse.Size = new System.Drawing.Size(55, 23);
            this.btnBackgroundBrowse.TabIndex = 78;
            this.btnBackgroundBrowse.Text = "Browse";
            this.btnBackgroundBrowse.UseVisualStyleBackColor = true;
            // 
            // dgSubBkFile
            // 
            this.dgSubBkFile.AllowDrop = true;
            this.dgSubBkFile.AllowUserToAddRows = false;
            this.dgSubBkFile.AllowUserToDeleteRows = false;
            this.dgSubBkFile.AllowUserToResizeRows = false;
            this.dgSubBkFile.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgSubBkFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgSubBkFile.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSubBkFile.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgSubBkFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSubBkFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clBkId,
            this.clBkUnit,
            this.clBkFile,
            this.clBkConc,
            this.clBkMulti});
            this.dgSubBkFile.GridColor = System.Drawing.SystemColors.Control;
            this.dgSubBkFile.Location = new System.Drawing.Point(6, 18);
            this.dgSubBkFile.MultiSelect = false;
            this.dgSubBkFile.Name = "dgSubBkFile";
            this.dgSubBkFile.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgSubBkFile.RowHeadersVisible = false;
            this.dgSubBkFile.RowTemplate.Height = 21;
            this.dgSubBkFile.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgSubBkFile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgSubBkFile.Size = new System.Drawing.Size(461, 44);
            this.dgSubBkFile.TabIndex = 77;
            // 
            // clBkId
            // 
            this.clBkId.HeaderText = "Id";
            this.clBkId.Name = "clBkId";
            this.clBkId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clBkId.Visible = false;
            // 
            // clBkUnit
            // 
            this.clBkUnit.HeaderText = "";
            this.clBkUnit.Name = "clBkUnit";
            this.clBkUnit.ReadOnly = true;
            this.clBkUnit.Width = 20;
            // 
            // clBkFile
            // 
            this.clBkFile.HeaderText = "Background file";
            this.clBkFile.Name = "clBkFile";
            this.clBkFile.ReadOnly = true;
            this.clBkFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clBkFile.Width = 308;
            // 
            // clBkConc
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.clBkConc.DefaultCellStyle = dataGridViewCellStyle2;
            this.clBkConc.HeaderText = "Conc.";
            this.clBkConc.Name = "clBkConc";
            this.clBkConc.ReadOnly = true;
            this.clBkConc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clBkConc.Width = 65;
            // 
            // clBkMulti
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.clBkMulti.DefaultCellStyle = dataGridViewCellStyle3;
            this.clBkMulti.HeaderText = "Multi.";
            this.clBkMulti.Name = "clBkMulti";
            this.clBkMulti.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clBkMulti.Width = 65;
            // 
            // grpSample
            // 
            this.grpSample.Controls.Add(this.lblSampleNum);
            this.grpSample.Controls.Add(this.btnSampleBrowse);
            this.grpSample.Controls.Add(this.dgSmplFile);
            this.grpSample.Controls.Add(this.btnSampleClear);
            this.grpSample.Controls.Add(this.btnSampleDel);
            this.grpSample.Location = new System.Drawing.Point(6, 118);
            this.grpSample.Name = "grpSample";
            this.grpSample.Size = new System.Drawing.Size(536, 185);
            this.grpSample.TabIndex = 105;
            this.grpSample.TabStop = false;
            this.grpSample.Text = "Sample file";
            // 
            // lblSampleNum
            // 
            this.lblSampleNum.AutoSize = true;
            this.lblSampleNum.Location = new System.Drawing.Point(430, 17);
            this.lblSampleNum.Name = "lblSampleNum";
            this.lblSampleNum.Size = new System.Drawing.Size(35, 12);
            this.lblSampleNum.TabIndex = 97;
            this.lblSampleNum.Text = "---";
            // 
            // btnSampleBrowse
            // 
            this.btnSampleBrowse.Location = new System.Drawing.Point(471, 35);
            this.btnSampleBrowse.Name = "btnSampleBrowse";
            this.btnSampleBrowse.Size = new System.Drawing.Size(55, 23);
            this.btnSampleBrowse.TabIndex = 10;
            this.btnSampleBrowse.Text = "Browse";
            this.btnSampleBrowse.UseVisualStyleBackColor = true;
            // 
            // dgSmplFile
            // 
            this.dgSmplFile.AllowDrop = true;
            this.dgSmplFile.AllowUserToAddRows = false;
            this.dgSmplFile.AllowUserToDeleteRows = false;
            this.dgSmplFile.AllowUserToResizeRows = false;
            this.dgSmplFile.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgSmplFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgSmplFile.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgSmplFile.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgSmplFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSmplFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clId,
            this.clUnit,
            this.clFile,
            this.clConc,
            this.clMulti});
            this.dgSmplFile.GridColor = System.Drawing.SystemColors.Control;
            this.dgSmplFile.Location = new System.Drawing.Point(4, 35);
            this.dgSmplFile.MultiSelect = false;
            this.dgSmplFile.Name = "dgSmplFile";
            this.dgSmplFile.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgSmplFile.RowHeadersVisible = false;
            this.dgSmplFile.RowTemplate.Height = 21;
            this.dgSmplFile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgSmplFile.Size = new System.Drawing.Size(461, 143);
            this.dgSmplFile.TabIndex = 8;
            // 
            // clId
            // 
            this.clId.HeaderText = "No";
            this.clId.Name = "clId";
            this.clId.ReadOnly = true;
            this.clId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clId.Visible = false;
            this.clId.Width = 30;
            // 
            // clUnit
            // 
            this.clUnit.HeaderText = "";
            this.clUnit.Name = "clUnit";
            this.clUnit.ReadOnly = true;
            this.clUnit.Width = 20;
            // 
            // clFile
            // 
            this.clFile.HeaderText = "Sample file";
            this.clFile.Name = "clFile";
            this.clFile.ReadOnly = true;
            this.clFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clFile.Width = 308;
            // 
            // clConc
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "N5";
            dataGridViewCellStyle4.NullValue = "0";
            this.clConc.DefaultCellStyle = dataGridViewCellStyle4;
            this.clConc.HeaderText = "Conc.";
            this.clConc.Name = "clConc";
            this.clConc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clConc.Width = 65;
            // 
            // clMulti
            // 
            this.clMulti.DefaultCellStyle = dataGridViewCellStyle4;
            this.clMulti.HeaderText = "Multi.";
            this.clMulti.Name = "clMulti";
            this.clMulti.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clMulti.Width = 65;
            // 
            // btnSampleClear
            // 
            this.btnSampleClear.Location = new System.Drawing.Point(471, 58);
            this.btnSampleClear.Name = "btnSampleClear";
            this.btnSampleClear.Size = new System.Drawing.Size(55, 23);
            this.btnSampleClear.TabIndex = 6;
            this.btnSampleClear.Text = "Clear";
            this.btnSampleClear.UseVisualStyleBackColor = true;
            // 
            // btnSampleDel
            // 
            this.btnSampleDel.Location = new System.Drawing.Point(471, 81);
            this.btnSampleDel.Name = "btnSampleDel";
            this.btnSampleDel.Size = new System.Drawing.Size(55, 23);
            this.btnSampleDel.TabIndex = 3;
            this.btnSampleDel.Text = "Delete";
            this.btnSampleDel.UseVisualStyleBackColor = true;
            // 
            // lblCalFactor
            // 
            this.lblCalFactor.AutoSize = true;
            this.lblCalFactor.Location = new System.Drawing.Point(6, 313);
            this.lblCalFactor.Name = "lblCalFactor";
            this.lblCalFactor.Size = new System.Drawing.Size(107, 12);
            this.lblCalFactor.TabIndex = 106;
            this.lblCalFactor.Text = "Conversion factor:";
            // 
            // ntbSub1CalFactor
            // 
            this.ntbSub1CalFactor.DecimalPlaces = 7;
            this.ntbSub1CalFactor.Location = new System.Drawing.Point(120, 310);
            this.ntbSub1CalFactor.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.ntbSub1CalFactor.Minimum = new decimal(new int[] { 1, 0, 0, 458752 });
            this.ntbSub1CalFactor.Name = "ntbSub1CalFactor";
            this.ntbSub1CalFactor.Size = new System.Drawing.Size(100, 19);
            this.ntbSub1CalFactor.TabIndex = 107;
            this.ntbSub1CalFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ntbSub1CalFactor.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnSubtract
            // 
            this.btnSubtract.Location = new System.Drawing.Point(480, 353);
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(75, 23);
            this.btnSubtract.TabIndex = 88;
            this.btnSubtract.Text = "Subtract";
            this.btnSubtract.UseVisualStyleBackColor = true;
            // 
            // uclSub1Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnSubtract);
            this.Controls.Add(this.grpBase);
            this.Name = "uclSub1Control";
            this.Size = new System.Drawing.Size(922, 653);
            this.grpBase.ResumeLayout(false);
            this.grpBase.PerformLayout();
            this.pnlOutput.ResumeLayout(false);
            this.pnlOutput.PerformLayout();
            this.grpFile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgSubBkFile)).EndInit();
            this.grpSample.ResumeLayout(false);
            this.grpSample.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgSmplFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbSub1CalFactor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
