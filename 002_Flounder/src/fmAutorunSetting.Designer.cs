namespace Flounder
{
    partial class fmAutorunSetting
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
            this.grpMode = new System.Windows.Forms.GroupBox();
            this.rdbAverage = new System.Windows.Forms.RadioButton();
            this.rdbSubtract1 = new System.Windows.Forms.RadioButton();
            this.rdbSubtract3 = new System.Windows.Forms.RadioButton();
            this.ckbPick = new System.Windows.Forms.CheckBox();
            this.lblPoint = new System.Windows.Forms.Label();
            this.txtPoint = new System.Windows.Forms.TextBox();
            this.ckbPrefix = new System.Windows.Forms.CheckBox();
            this.txtPrefix = new System.Windows.Forms.TextBox();
            this.grpSubtract = new System.Windows.Forms.GroupBox();
            this.lblOutput = new System.Windows.Forms.Label();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.btnOutput = new System.Windows.Forms.Button();
            this.lblAir = new System.Windows.Forms.Label();
            this.txtAir = new System.Windows.Forms.TextBox();
            this.btnAir = new System.Windows.Forms.Button();
            this.lblAirMulti = new System.Windows.Forms.Label();
            this.txtAirMulti = new System.Windows.Forms.TextBox();
            this.lblCell = new System.Windows.Forms.Label();
            this.txtCell = new System.Windows.Forms.TextBox();
            this.btnCell = new System.Windows.Forms.Button();
            this.lblCellMulti = new System.Windows.Forms.Label();
            this.txtCellMulti = new System.Windows.Forms.TextBox();
            this.lblBackground = new System.Windows.Forms.Label();
            this.txtBackground = new System.Windows.Forms.TextBox();
            this.btnBackground = new System.Windows.Forms.Button();
            this.lblBackgroundMulti = new System.Windows.Forms.Label();
            this.txtBackgroundMulti = new System.Windows.Forms.TextBox();
            this.lblCF = new System.Windows.Forms.Label();
            this.txtCF = new System.Windows.Forms.TextBox();
            this.cmbCFType = new System.Windows.Forms.ComboBox();
            this.grpCounter = new System.Windows.Forms.GroupBox();
            this.lblFacility = new System.Windows.Forms.Label();
            this.cmbFacility = new System.Windows.Forms.ComboBox();
            this.lblCol0 = new System.Windows.Forms.Label();
            this.cmbCol0 = new System.Windows.Forms.ComboBox();
            this.lblCol1 = new System.Windows.Forms.Label();
            this.cmbCol1 = new System.Windows.Forms.ComboBox();
            this.lblCounter = new System.Windows.Forms.Label();
            this.lblCounterNum = new System.Windows.Forms.Label();
            this.btnCounterFile = new System.Windows.Forms.Button();
            this.lblSampleNo = new System.Windows.Forms.Label();
            this.cmbSampleNo = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpMode.SuspendLayout();
            this.grpSubtract.SuspendLayout();
            this.grpCounter.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMode
            // 
            this.grpMode.Controls.Add(this.rdbAverage);
            this.grpMode.Controls.Add(this.rdbSubtract1);
            this.grpMode.Controls.Add(this.rdbSubtract3);
            this.grpMode.Controls.Add(this.ckbPick);
            this.grpMode.Controls.Add(this.lblPoint);
            this.grpMode.Controls.Add(this.txtPoint);
            this.grpMode.Controls.Add(this.ckbPrefix);
            this.grpMode.Controls.Add(this.txtPrefix);
            this.grpMode.Location = new System.Drawing.Point(12, 12);
            this.grpMode.Name = "grpMode";
            this.grpMode.Size = new System.Drawing.Size(536, 104);
            this.grpMode.TabIndex = 0;
            this.grpMode.TabStop = false;
            this.grpMode.Text = "Mode";
            // 
            // rdbAverage
            // 
            this.rdbAverage.AutoSize = true;
            this.rdbAverage.Location = new System.Drawing.Point(10, 20);
            this.rdbAverage.Name = "rdbAverage";
            this.rdbAverage.Size = new System.Drawing.Size(70, 16);
            this.rdbAverage.TabIndex = 0;
            this.rdbAverage.Text = "Average";
            this.rdbAverage.UseVisualStyleBackColor = true;
            // 
            // rdbSubtract1
            // 
            this.rdbSubtract1.AutoSize = true;
            this.rdbSubtract1.Location = new System.Drawing.Point(130, 20);
            this.rdbSubtract1.Name = "rdbSubtract1";
            this.rdbSubtract1.Size = new System.Drawing.Size(130, 16);
            this.rdbSubtract1.TabIndex = 1;
            this.rdbSubtract1.Text = "Average + Subtract1";
            this.rdbSubtract1.UseVisualStyleBackColor = true;
            // 
            // rdbSubtract3
            // 
            this.rdbSubtract3.AutoSize = true;
            this.rdbSubtract3.Location = new System.Drawing.Point(300, 20);
            this.rdbSubtract3.Name = "rdbSubtract3";
            this.rdbSubtract3.Size = new System.Drawing.Size(130, 16);
            this.rdbSubtract3.TabIndex = 2;
            this.rdbSubtract3.Text = "Average + Subtract3";
            this.rdbSubtract3.UseVisualStyleBackColor = true;
            // 
            // ckbPick
            // 
            this.ckbPick.AutoSize = true;
            this.ckbPick.Location = new System.Drawing.Point(10, 48);
            this.ckbPick.Name = "ckbPick";
            this.ckbPick.Size = new System.Drawing.Size(110, 16);
            this.ckbPick.TabIndex = 3;
            this.ckbPick.Text = "PointPickViewer";
            this.ckbPick.UseVisualStyleBackColor = true;
            // 
            // lblPoint
            // 
            this.lblPoint.AutoSize = true;
            this.lblPoint.Location = new System.Drawing.Point(130, 50);
            this.lblPoint.Name = "lblPoint";
            this.lblPoint.Size = new System.Drawing.Size(80, 12);
            this.lblPoint.TabIndex = 4;
            this.lblPoint.Text = "Picking point";
            // 
            // txtPoint
            // 
            this.txtPoint.Location = new System.Drawing.Point(220, 46);
            this.txtPoint.Name = "txtPoint";
            this.txtPoint.Size = new System.Drawing.Size(100, 19);
            this.txtPoint.TabIndex = 5;
            // 
            // ckbPrefix
            // 
            this.ckbPrefix.AutoSize = true;
            this.ckbPrefix.Location = new System.Drawing.Point(10, 76);
            this.ckbPrefix.Name = "ckbPrefix";
            this.ckbPrefix.Size = new System.Drawing.Size(110, 16);
            this.ckbPrefix.TabIndex = 6;
            this.ckbPrefix.Text = "Refine by prefix";
            this.ckbPrefix.UseVisualStyleBackColor = true;
            // 
            // txtPrefix
            // 
            this.txtPrefix.Location = new System.Drawing.Point(130, 74);
            this.txtPrefix.Name = "txtPrefix";
            this.txtPrefix.Size = new System.Drawing.Size(190, 19);
            this.txtPrefix.TabIndex = 7;
            // 
            // grpSubtract
            // 
            this.grpSubtract.Controls.Add(this.lblOutput);
            this.grpSubtract.Controls.Add(this.txtOutput);
            this.grpSubtract.Controls.Add(this.btnOutput);
            this.grpSubtract.Controls.Add(this.lblAir);
            this.grpSubtract.Controls.Add(this.txtAir);
            this.grpSubtract.Controls.Add(this.btnAir);
            this.grpSubtract.Controls.Add(this.lblAirMulti);
            this.grpSubtract.Controls.Add(this.txtAirMulti);
            this.grpSubtract.Controls.Add(this.lblCell);
            this.grpSubtract.Controls.Add(this.txtCell);
            this.grpSubtract.Controls.Add(this.btnCell);
            this.grpSubtract.Controls.Add(this.lblCellMulti);
            this.grpSubtract.Controls.Add(this.txtCellMulti);
            this.grpSubtract.Controls.Add(this.lblBackground);
            this.grpSubtract.Controls.Add(this.txtBackground);
            this.grpSubtract.Controls.Add(this.btnBackground);
            this.grpSubtract.Controls.Add(this.lblBackgroundMulti);
            this.grpSubtract.Controls.Add(this.txtBackgroundMulti);
            this.grpSubtract.Controls.Add(this.lblCF);
            this.grpSubtract.Controls.Add(this.txtCF);
            this.grpSubtract.Controls.Add(this.cmbCFType);
            this.grpSubtract.Location = new System.Drawing.Point(12, 124);
            this.grpSubtract.Name = "grpSubtract";
            this.grpSubtract.Size = new System.Drawing.Size(536, 164);
            this.grpSubtract.TabIndex = 1;
            this.grpSubtract.TabStop = false;
            this.grpSubtract.Text = "Subtraction";
            // 
            // lblOutput
            // 
            this.lblOutput.AutoSize = true;
            this.lblOutput.Location = new System.Drawing.Point(10, 25);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(80, 12);
            this.lblOutput.TabIndex = 0;
            this.lblOutput.Text = "Output folder";
            // 
            // txtOutput
            // 
            this.txtOutput.Location = new System.Drawing.Point(110, 22);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.Size = new System.Drawing.Size(370, 19);
            this.txtOutput.TabIndex = 1;
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(486, 20);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(32, 23);
            this.btnOutput.TabIndex = 2;
            this.btnOutput.Text = "...";
            this.btnOutput.UseVisualStyleBackColor = true;
            // 
            // lblAir
            // 
            this.lblAir.AutoSize = true;
            this.lblAir.Location = new System.Drawing.Point(10, 53);
            this.lblAir.Name = "lblAir";
            this.lblAir.Size = new System.Drawing.Size(30, 12);
            this.lblAir.TabIndex = 3;
            this.lblAir.Text = "Air";
            // 
            // txtAir
            // 
            this.txtAir.Location = new System.Drawing.Point(110, 50);
            this.txtAir.Name = "txtAir";
            this.txtAir.Size = new System.Drawing.Size(300, 19);
            this.txtAir.TabIndex = 4;
            // 
            // btnAir
            // 
            this.btnAir.Location = new System.Drawing.Point(416, 48);
            this.btnAir.Name = "btnAir";
            this.btnAir.Size = new System.Drawing.Size(32, 23);
            this.btnAir.TabIndex = 5;
            this.btnAir.Text = "...";
            this.btnAir.UseVisualStyleBackColor = true;
            // 
            // lblAirMulti
            // 
            this.lblAirMulti.AutoSize = true;
            this.lblAirMulti.Location = new System.Drawing.Point(454, 53);
            this.lblAirMulti.Name = "lblAirMulti";
            this.lblAirMulti.Size = new System.Drawing.Size(12, 12);
            this.lblAirMulti.TabIndex = 6;
            this.lblAirMulti.Text = "x";
            // 
            // txtAirMulti
            // 
            this.txtAirMulti.Location = new System.Drawing.Point(470, 50);
            this.txtAirMulti.Name = "txtAirMulti";
            this.txtAirMulti.Size = new System.Drawing.Size(56, 19);
            this.txtAirMulti.TabIndex = 7;
            this.txtAirMulti.Text = "1";
            // 
            // lblCell
            // 
            this.lblCell.AutoSize = true;
            this.lblCell.Location = new System.Drawing.Point(10, 81);
            this.lblCell.Name = "lblCell";
            this.lblCell.Size = new System.Drawing.Size(30, 12);
            this.lblCell.TabIndex = 8;
            this.lblCell.Text = "Cell";
            // 
            // txtCell
            // 
            this.txtCell.Location = new System.Drawing.Point(110, 78);
            this.txtCell.Name = "txtCell";
            this.txtCell.Size = new System.Drawing.Size(300, 19);
            this.txtCell.TabIndex = 9;
            // 
            // btnCell
            // 
            this.btnCell.Location = new System.Drawing.Point(416, 76);
            this.btnCell.Name = "btnCell";
            this.btnCell.Size = new System.Drawing.Size(32, 23);
            this.btnCell.TabIndex = 10;
            this.btnCell.Text = "...";
            this.btnCell.UseVisualStyleBackColor = true;
            // 
            // lblCellMulti
            // 
            this.lblCellMulti.AutoSize = true;
            this.lblCellMulti.Location = new System.Drawing.Point(454, 81);
            this.lblCellMulti.Name = "lblCellMulti";
            this.lblCellMulti.Size = new System.Drawing.Size(12, 12);
            this.lblCellMulti.TabIndex = 11;
            this.lblCellMulti.Text = "x";
            // 
            // txtCellMulti
            // 
            this.txtCellMulti.Location = new System.Drawing.Point(470, 78);
            this.txtCellMulti.Name = "txtCellMulti";
            this.txtCellMulti.Size = new System.Drawing.Size(56, 19);
            this.txtCellMulti.TabIndex = 12;
            this.txtCellMulti.Text = "1";
            // 
            // lblBackground
            // 
            this.lblBackground.AutoSize = true;
            this.lblBackground.Location = new System.Drawing.Point(10, 109);
            this.lblBackground.Name = "lblBackground";
            this.lblBackground.Size = new System.Drawing.Size(70, 12);
            this.lblBackground.TabIndex = 13;
            this.lblBackground.Text = "Background";
            // 
            // txtBackground
            // 
            this.txtBackground.Location = new System.Drawing.Point(110, 106);
            this.txtBackground.Name = "txtBackground";
            this.txtBackground.Size = new System.Drawing.Size(300, 19);
            this.txtBackground.TabIndex = 14;
            // 
            // btnBackground
            // 
            this.btnBackground.Location = new System.Drawing.Point(416, 104);
            this.btnBackground.Name = "btnBackground";
            this.btnBackground.Size = new System.Drawing.Size(32, 23);
            this.btnBackground.TabIndex = 15;
            this.btnBackground.Text = "...";
            this.btnBackground.UseVisualStyleBackColor = true;
            // 
            // lblBackgroundMulti
            // 
            this.lblBackgroundMulti.AutoSize = true;
            this.lblBackgroundMulti.Location = new System.Drawing.Point(454, 109);
            this.lblBackgroundMulti.Name = "lblBackgroundMulti";
            this.lblBackgroundMulti.Size = new System.Drawing.Size(12, 12);
            this.lblBackgroundMulti.TabIndex = 16;
            this.lblBackgroundMulti.Text = "x";
            // 
            // txtBackgroundMulti
            // 
            this.txtBackgroundMulti.Location = new System.Drawing.Point(470, 106);
            this.txtBackgroundMulti.Name = "txtBackgroundMulti";
            this.txtBackgroundMulti.Size = new System.Drawing.Size(56, 19);
            this.txtBackgroundMulti.TabIndex = 17;
            this.txtBackgroundMulti.Text = "1";
            // 
            // lblCF
            // 
            this.lblCF.AutoSize = true;
            this.lblCF.Location = new System.Drawing.Point(10, 137);
            this.lblCF.Name = "lblCF";
            this.lblCF.Size = new System.Drawing.Size(100, 12);
            this.lblCF.TabIndex = 18;
            this.lblCF.Text = "Conversion factor";
            // 
            // txtCF
            // 
            this.txtCF.Location = new System.Drawing.Point(120, 134);
            this.txtCF.Name = "txtCF";
            this.txtCF.Size = new System.Drawing.Size(90, 19);
            this.txtCF.TabIndex = 19;
            // 
            // cmbCFType
            // 
            this.cmbCFType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCFType.FormattingEnabled = true;
            this.cmbCFType.Location = new System.Drawing.Point(220, 134);
            this.cmbCFType.Name = "cmbCFType";
            this.cmbCFType.Size = new System.Drawing.Size(150, 20);
            this.cmbCFType.TabIndex = 20;
            // 
            // grpCounter
            // 
            this.grpCounter.Controls.Add(this.lblFacility);
            this.grpCounter.Controls.Add(this.cmbFacility);
            this.grpCounter.Controls.Add(this.lblCol0);
            this.grpCounter.Controls.Add(this.cmbCol0);
            this.grpCounter.Controls.Add(this.lblCol1);
            this.grpCounter.Controls.Add(this.cmbCol1);
            this.grpCounter.Controls.Add(this.lblCounter);
            this.grpCounter.Controls.Add(this.lblCounterNum);
            this.grpCounter.Controls.Add(this.btnCounterFile);
            this.grpCounter.Controls.Add(this.lblSampleNo);
            this.grpCounter.Controls.Add(this.cmbSampleNo);
            this.grpCounter.Location = new System.Drawing.Point(12, 296);
            this.grpCounter.Name = "grpCounter";
            this.grpCounter.Size = new System.Drawing.Size(536, 110);
            this.grpCounter.TabIndex = 2;
            this.grpCounter.TabStop = false;
            this.grpCounter.Text = "Counter (Subtract3)";
            // 
            // lblFacility
            // 
            this.lblFacility.AutoSize = true;
            this.lblFacility.Location = new System.Drawing.Point(10, 25);
            this.lblFacility.Name = "lblFacility";
            this.lblFacility.Size = new System.Drawing.Size(50, 12);
            this.lblFacility.TabIndex = 0;
            this.lblFacility.Text = "Facility";
            // 
            // cmbFacility
            // 
            this.cmbFacility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFacility.FormattingEnabled = true;
            this.cmbFacility.Location = new System.Drawing.Point(110, 22);
            this.cmbFacility.Name = "cmbFacility";
            this.cmbFacility.Size = new System.Drawing.Size(150, 20);
            this.cmbFacility.TabIndex = 1;
            // 
            // lblCol0
            // 
            this.lblCol0.AutoSize = true;
            this.lblCol0.Location = new System.Drawing.Point(280, 25);
            this.lblCol0.Name = "lblCol0";
            this.lblCol0.Size = new System.Drawing.Size(20, 12);
            this.lblCol0.TabIndex = 2;
            this.lblCol0.Text = "I0";
            // 
            // cmbCol0
            // 
            this.cmbCol0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCol0.FormattingEnabled = true;
            this.cmbCol0.Location = new System.Drawing.Point(310, 22);
            this.cmbCol0.Name = "cmbCol0";
            this.cmbCol0.Size = new System.Drawing.Size(80, 20);
            this.cmbCol0.TabIndex = 3;
            // 
            // lblCol1
            // 
            this.lblCol1.AutoSize = true;
            this.lblCol1.Location = new System.Drawing.Point(410, 25);
            this.lblCol1.Name = "lblCol1";
            this.lblCol1.Size = new System.Drawing.Size(20, 12);
            this.lblCol1.TabIndex = 4;
            this.lblCol1.Text = "I1";
            // 
            // cmbCol1
            // 
            this.cmbCol1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCol1.FormattingEnabled = true;
            this.cmbCol1.Location = new System.Drawing.Point(440, 22);
            this.cmbCol1.Name = "cmbCol1";
            this.cmbCol1.Size = new System.Drawing.Size(80, 20);
            this.cmbCol1.TabIndex = 5;
            // 
            // lblCounter
            // 
            this.lblCounter.AutoSize = true;
            this.lblCounter.Location = new System.Drawing.Point(10, 53);
            this.lblCounter.Name = "lblCounter";
            this.lblCounter.Size = new System.Drawing.Size(80, 12);
            this.lblCounter.TabIndex = 6;
            this.lblCounter.Text = "Counter files";
            // 
            // lblCounterNum
            // 
            this.lblCounterNum.AutoSize = true;
            this.lblCounterNum.Location = new System.Drawing.Point(110, 53);
            this.lblCounterNum.Name = "lblCounterNum";
            this.lblCounterNum.Size = new System.Drawing.Size(60, 12);
            this.lblCounterNum.TabIndex = 7;
            this.lblCounterNum.Text = "0 files";
            // 
            // btnCounterFile
            // 
            this.btnCounterFile.Location = new System.Drawing.Point(200, 48);
            this.btnCounterFile.Name = "btnCounterFile";
            this.btnCounterFile.Size = new System.Drawing.Size(32, 23);
            this.btnCounterFile.TabIndex = 8;
            this.btnCounterFile.Text = "...";
            this.btnCounterFile.UseVisualStyleBackColor = true;
            // 
            // lblSampleNo
            // 
            this.lblSampleNo.AutoSize = true;
            this.lblSampleNo.Location = new System.Drawing.Point(10, 81);
            this.lblSampleNo.Name = "lblSampleNo";
            this.lblSampleNo.Size = new System.Drawing.Size(100, 12);
            this.lblSampleNo.TabIndex = 9;
            this.lblSampleNo.Text = "Sample counter No.";
            // 
            // cmbSampleNo
            // 
            this.cmbSampleNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSampleNo.FormattingEnabled = true;
            this.cmbSampleNo.Location = new System.Drawing.Point(130, 78);
            this.cmbSampleNo.Name = "cmbSampleNo";
            this.cmbSampleNo.Size = new System.Drawing.Size(80, 20);
            this.cmbSampleNo.TabIndex = 10;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(382, 416);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(468, 416);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // fmAutorunSetting
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(560, 453);
            this.Controls.Add(this.grpMode);
            this.Controls.Add(this.grpSubtract);
            this.Controls.Add(this.grpCounter);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmAutorunSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.grpMode.ResumeLayout(false);
            this.grpMode.PerformLayout();
            this.grpSubtract.ResumeLayout(false);
            this.grpSubtract.PerformLayout();
            this.grpCounter.ResumeLayout(false);
            this.grpCounter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox grpMode;
        private System.Windows.Forms.RadioButton rdbAverage;
        private System.Windows.Forms.RadioButton rdbSubtract1;
        private System.Windows.Forms.RadioButton rdbSubtract3;
        private System.Windows.Forms.CheckBox ckbPick;
        private System.Windows.Forms.Label lblPoint;
        private System.Windows.Forms.TextBox txtPoint;
        private System.Windows.Forms.CheckBox ckbPrefix;
        private System.Windows.Forms.TextBox txtPrefix;
        private System.Windows.Forms.GroupBox grpSubtract;
        private System.Windows.Forms.Label lblOutput;
        private System.Windows.Forms.TextBox txtOutput;
        private System.Windows.Forms.Button btnOutput;
        private System.Windows.Forms.Label lblAir;
        private System.Windows.Forms.TextBox txtAir;
        private System.Windows.Forms.Button btnAir;
        private System.Windows.Forms.Label lblAirMulti;
        private System.Windows.Forms.TextBox txtAirMulti;
        private System.Windows.Forms.Label lblCell;
        private System.Windows.Forms.TextBox txtCell;
        private System.Windows.Forms.Button btnCell;
        private System.Windows.Forms.Label lblCellMulti;
        private System.Windows.Forms.TextBox txtCellMulti;
        private System.Windows.Forms.Label lblBackground;
        private System.Windows.Forms.TextBox txtBackground;
        private System.Windows.Forms.Button btnBackground;
        private System.Windows.Forms.Label lblBackgroundMulti;
        private System.Windows.Forms.TextBox txtBackgroundMulti;
        private System.Windows.Forms.Label lblCF;
        private System.Windows.Forms.TextBox txtCF;
        private System.Windows.Forms.ComboBox cmbCFType;
        private System.Windows.Forms.GroupBox grpCounter;
        private System.Windows.Forms.Label lblFacility;
        private System.Windows.Forms.ComboBox cmbFacility;
        private System.Windows.Forms.Label lblCol0;
        private System.Windows.Forms.ComboBox cmbCol0;
        private System.Windows.Forms.Label lblCol1;
        private System.Windows.Forms.ComboBox cmbCol1;
        private System.Windows.Forms.Label lblCounter;
        private System.Windows.Forms.Label lblCounterNum;
        private System.Windows.Forms.Button btnCounterFile;
        private System.Windows.Forms.Label lblSampleNo;
        private System.Windows.Forms.ComboBox cmbSampleNo;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
