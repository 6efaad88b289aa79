/*
 * Dialog for a 3D plot: X range, log axes, surface or wire, and an image file. The constructor
 * fills the controls and wires the Default, image and OK buttons. XRangeStart and XRangeLast are
 * set only when OK validates; the other properties read the controls live. OK closes the dialog
 * only with a valid range, and Cancel closes it through its designer DialogResult.
 */
using System;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace PointPickViewer
{
	/// <summary>
	/// 3Dプロットの設定 (X範囲、Log、グラフの種類、画像保存先)
	/// </summary>
	public partial class fmPlotSetting : Form
	{
		/// <summary>X範囲の既定値 (全データ)</summary>
		private clsDblRange m_cDefaultX;

		/// <summary>X範囲 開始</summary>
		public double XRangeStart { get; private set; }
		/// <summary>X範囲 終了</summary>
		public double XRangeLast { get; private set; }
		/// <summary>X軸 Log</summary>
		public bool LogX { get { return ckbLogX.Checked; } }
		/// <summary>Y(強度)軸 Log</summary>
		public bool LogY { get { return ckbLogY.Checked; } }
		/// <summary>グラフの種類 (emPythonPlotType)</summary>
		public int PlotMode { get { return (int)(rdbWire.Checked ? emPythonPlotType.Wire : emPythonPlotType.Surface); } }
		/// <summary>画像保存先 (空はウィンドウ表示)</summary>
		public string ImagePath { get { return txtImagePath.Text.Trim(); } }
		/// <summary>テキスト保存先 (未使用)</summary>
		public string TextPath { get { return ""; } }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="cDefaultX">X範囲の既定値</param>
		/// <param name="dMinX">X範囲 開始</param>
		/// <param name="dMaxX">X範囲 終了</param>
		/// <param name="bLogX">X軸 Log</param>
		/// <param name="bLogY">Y軸 Log</param>
		public fmPlotSetting(clsDblRange cDefaultX, double dMinX, double dMaxX, bool bLogX, bool bLogY)
		{
			InitializeComponent();
			m_cDefaultX = cDefaultX;
			txtXStart.Text = dMinX.ToString();
			txtXLast.Text = dMaxX.ToString();
			ckbLogX.Checked = bLogX;
			ckbLogY.Checked = bLogY;
			// Surface is preselected each time; PlotMode yields Wire only when rdbWire is checked.
			rdbSurface.Checked = true;
			btnDefault.Click += new EventHandler(btnDefault_Click);
			btnImagePath.Click += new EventHandler(btnImagePath_Click);
			btnOK.Click += new EventHandler(btnOK_Click);
		}

		private void btnDefault_Click(object sender, EventArgs e)
		{
			// Only the text boxes are refilled here; the X range properties change when OK is
			// accepted.
			txtXStart.Text = m_cDefaultX.Min.ToString();
			txtXLast.Text = m_cDefaultX.Max.ToString();
		}

		private void btnImagePath_Click(object sender, EventArgs e)
		{
			string sPath = clsGuiUtil.getSaveFile("png file(*.png)|*.png", "png", "3D plot image");
			// An empty path leaves the current text as it was.
			if (sPath.Length > 0)
			{
				txtImagePath.Text = sPath;
			}
		}

		/// <summary>
		/// X範囲は数値で 開始 &lt; 終了
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			double dStart = 0;
			double dLast = 0;
			// Both fields must parse and start must be strictly below last, so "0.5" to "0.5" or a
			// non-number is rejected and the dialog stays open.
			if (!double.TryParse(txtXStart.Text, out dStart) || !double.TryParse(txtXLast.Text, out dLast) || dStart >= dLast)
			{
				clsCommonUtil.showMsg("Please enter the X range (start < last).");
				return;
			}
			XRangeStart = dStart;
			XRangeLast = dLast;
			// Setting DialogResult closes the modal dialog; until then XRangeStart and XRangeLast
			// keep their earlier values, 0 if OK never succeeded.
			DialogResult = DialogResult.OK;
		}
	}
}
