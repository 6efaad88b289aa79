/*
 * Writes the result of averaging several .dat files as a text file. The header holds the date,
 * application, type, the X axis output type and the source file list. After a '##' line come the
 * data count and one row per point. SetData must be called before OutputData, which reads the
 * stored object's Output, Files and Datas.
 */
using System;
using System.Linq;

namespace Flounder
{
	/// <summary>
	/// Dat-平均値算出結果出力クラス
	/// </summary>
	public class clsOutputDatAverage : clsOutputBase
	{
		/// <summary>
		/// 結果情報を格納したクラス
		/// </summary>
		private clsDatAverageFunc m_cData = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sApplication">アプリケーション名</param>
		/// <param name="sVersion">バージョン番号</param>
		public clsOutputDatAverage(string sApplication, string sVersion)
			: base(emOutputDataType.DatAverage, sApplication, sVersion)
		{ }

		/// <summary>
		/// デストラクタ
		/// </summary>
		~clsOutputDatAverage()
		{}

		/// <summary>
		/// 結果情報を格納したクラスをセットする
		/// </summary>
		/// <param name="cData">結果情報を格納したクラス</param>
		public void SetData(clsDatAverageFunc cData)
		{
			// Keeps the object that Clone returns instead of the caller's reference.
			m_cData = cData.Clone();
		}

		/// <summary>
		/// 結果出力処理
		/// </summary>
		/// <returns></returns>
		public bool OutputData()
		{
			bool bResult = false;

			this.m_arrLines.Clear();

			string sLine = "";
			this.m_sDate = clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");
			sLine = "# Date: " + m_sDate;
			m_arrLines.Add(sLine);

			sLine = "# " + m_sApplication + " Version: " + m_sVersion;
			m_arrLines.Add(sLine);

			sLine = "# Type: " + m_emType.ToString();
			m_arrLines.Add(sLine);

			//アグリゲート前のOutputTypeを基に、outputtype表示
			this.OutputType = m_cData.Output;
			sLine = "# X axis OutputType: " + GetOutputString();
			m_arrLines.Add(sLine);

			for (int ii = 0; ii < m_cData.Files.Length; ii++)
			{
				sLine = "# File: " + m_cData.Files[ii];
				m_arrLines.Add(sLine);
			}

			m_arrLines.Add("##");

			sLine = "# Number of DATA: " + m_cData.Datas.Length.ToString();
			m_arrLines.Add(sLine);
			for (int ii = 0; ii < m_cData.Datas.Length; ii++)
			{
				clsDatDataParamEx cDat = m_cData.Datas[ii];
				// Col2 and Col3 hold sums over the files, so each is divided by Count: Col2 30
				// with Count 3 prints 10, and Col3 36 prints sqrt(36) / 3 = 2.
				sLine = cDat.DatData.Col1 + "\t" + (cDat.DatData.Col2 / cDat.Count) + "\t"
						+ (Math.Sqrt(cDat.DatData.Col3) / cDat.Count);
				m_arrLines.Add(sLine);
			}
			bResult = WriteLines(m_sOutputFile, this.m_arrLines.ToArray());

			return bResult;
		}
	}
}
