/*
 * Lets the user pick outputs and returns them as an emOutputItem bit mask. The point-pick boxes
 * are enabled only when point data exists. OutputItem skips a disabled box even when it is
 * checked.
 */
using System;
using System.Windows.Forms;

namespace PointPickViewer
{
	/// <summary>
	/// 出力項目の選択 (OutputItem: emOutputItem のビット和)
	/// </summary>
	public partial class fmOutputDialog : Form
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="bPointData">ポイントデータ有り (ポイントデータ・画像を選択可)</param>
		public fmOutputDialog(bool bPointData)
		{
			InitializeComponent();
			ckbPointPickText.Enabled = bPointData;
			ckbPointPickImage.Enabled = bPointData;
			ckbPointPickText.Checked = bPointData;
		}

		/// <summary>選択された出力項目</summary>
		public int OutputItem
		{
			get
			{
				emOutputItem emItem = emOutputItem.None;
				if (ckbAllText.Checked) { emItem |= emOutputItem.AllText; }
				if (ckbPointPickText.Checked && ckbPointPickText.Enabled) { emItem |= emOutputItem.PointPickText; }
				if (ckbPointPickImage.Checked && ckbPointPickImage.Enabled) { emItem |= emOutputItem.PointPickImage; }
				// E.g. all data plus point-pick image yields the int of AllText | PointPickImage.
				return (int)emItem;
			}
		}
	}
}
