/*
 * Holds the file and parameter settings for three subtraction types. The base class keeps the
 * output name, the Background, Cell and Air file entries, the conversion factor and the sample
 * list, and each derived class passes its own emSubtractType to the base constructor.
 * clsSubtractCondition2Info and clsSubtractCondition3Info add a facility, two counter slots and a
 * counter file list, and those setters store clones rather than the given objects. The second type
 * also derives Phi from the first sample and Psv.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// 無添加計算ファイルサンプル情報を格納
	/// 表示している画像にていないファイルパスを格納
	/// </summary>
	public class clsSubtractCondition3Info : clsSubtractConditionBaseInfo
	{
		#region プロパティ群

		public String SampleCounterNo { get; set; }
		/// <summary>
		/// Stores a clone of the given facility, or null, so later changes to the caller's object
		/// are not seen here.
		/// </summary>
		public clsFacility Facility
		{
			get {
				return m_cFacility;
			}
			set {
				if (value == null) {
					m_cFacility = null;
				} else {
					m_cFacility = value.Clone();
				}
			}
		}
		/// <summary>
		/// ColCounter0 and ColCounter1 are slots 0 and 1 of the two-element m_arrColCounter; each
		/// setter stores either a clone or null.
		/// </summary>
		public clsCounterFile ColCounter0
		{
			get {
				return m_arrColCounter[0];
			}
			set {
				if (value == null) {
					m_arrColCounter[0] = null;
				} else {
					m_arrColCounter[0] = value.Clone();
				}
			}
		}
		public clsCounterFile ColCounter1
		{
			get {
				return m_arrColCounter[1];
			}
			set {
				if (value == null) {
					m_arrColCounter[1] = null;
				} else {
					m_arrColCounter[1] = value.Clone();
				}
			}
		}
		/// <summary>
		/// Returns a new array on each call, so changing it does not alter the stored list; use
		/// SetCounterFiles to replace the list.
		/// </summary>
		public String[] CounterFile
		{
			get {
				return m_arrCounterFile.ToArray();
			}
		}
		#endregion プロパティ群

		private List<String> m_arrCounterFile = new List<String>();
		private clsFacility m_cFacility = null; 
		private clsCounterFile[] m_arrColCounter = new clsCounterFile[2];

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public clsSubtractCondition3Info()
			: base(emSubtractType.Subtract_3)
		{
			this.SampleCounterNo = "";
		}
		/// <summary>
		/// 破棄するタイミングで呼ばれる
		/// </summary>
		~clsSubtractCondition3Info()
		{
		}
		/// <summary>
		/// カウンタファイル情報を格納
		/// </summary>
		/// <param name="arrFile">情報</param>
		public void SetCounterFiles(String[] arrFile)
		{
			// Null empties the current list; any other array is copied into a new list.
			if (arrFile == null) {
				m_arrCounterFile.Clear();
			} else {
				m_arrCounterFile = new List<string>(arrFile);
			}
		}
	}

	/// <summary>
	/// 無添加計算ファイルサンプル情報を格納
	/// </summary>
	public class clsSubtractCondition2Info : clsSubtractConditionBaseInfo
	{
		#region プロパティ群

		public Boolean PsvFlg { get; set; }
		public Double Psv { get; set; }
		public Double Phi { get; set; }
		public clsFacility Facility
		{
			get
			{
				return m_cFacility;
			}
			set
			{
				if (value == null)
				{
					m_cFacility = null;
				}
				else
				{
					m_cFacility = value.Clone();
				}
			}
		}
		public clsCounterFile ColCounter0
		{
			get
			{
				return m_arrColCounter[0];
			}
			set
			{
				if (value == null)
				{
					m_arrColCounter[0] = null;
				}
				else
				{
					m_arrColCounter[0] = value.Clone();
				}
			}
		}
		public clsCounterFile ColCounter1
		{
			get
			{
				return m_arrColCounter[1];
			}
			set
			{
				if (value == null) {
					m_arrColCounter[1] = null;
				} else {
					m_arrColCounter[1] = value.Clone();
				}
			}
		}
		public String[] CounterFile
		{
			get {
				return m_arrCounterFile.ToArray();
			}
		}
		#endregion プロパティ群

		private List<String> m_arrCounterFile = new List<String>();
		private clsFacility m_cFacility = null;
		private clsCounterFile[] m_arrColCounter = new clsCounterFile[2];

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public clsSubtractCondition2Info()
			: base(emSubtractType.Subtract_2)
		{
			// Psv and Phi start at 0, so SetPhi has to run after Psv and Samples are set for Phi
			// to reflect them.
			this.PsvFlg = false;
			this.Psv = 0;
			this.Phi = 0;
		}
		/// <summary>
		/// 破棄するタイミングで呼ばれる
		/// </summary>
		~clsSubtractCondition2Info()
		{
		}
		public void SetPhi()
		{
			// Samples builds an array from the list, so an empty sample list makes index 0 throw
			// IndexOutOfRangeException. Only the first sample's Conc is used; for example, Conc 10
			// with Psv 0.73 gives Phi = 1 - 7.3/1000 = 0.9927.
			double dConc = base.Samples[0].Conc;
			//Φ 試料体積分率 = 1-試料ML濃度（g/L）×比容（mL/g） / 1000
			//比容とは、物質の密度の逆数（つまり、Vs、部分比体積）
			this.Phi = 1d - (dConc * this.Psv / 1000d);
		}
		/// <summary>
		/// カウンタファイル情報を格納
		/// </summary>
		/// <param name="arrFile">情報</param>
		public void SetCounterFiles(String[] arrFile)
		{
			if (arrFile == null) {
				m_arrCounterFile.Clear();
			} else {
				m_arrCounterFile = new List<string>(arrFile);
			}
		}
	}

	/// <summary>
	/// 無添加計算ファイルサンプル情報を格納
	/// </summary>
	public class clsSubtractCondition1Info : clsSubtractConditionBaseInfo
	{

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public clsSubtractCondition1Info()
			: base(emSubtractType.Subtract_1)
		{
		}
	}

	/// <summary>
	/// 無添加計算ファイルサンプル情報を格納
	/// 表示している画像にていないファイルパスを格納
	/// </summary>
	public class clsSubtractConditionBaseInfo
	{
		#region プロパティ群

		public String Output { get; set; }
		public clsSubtractFileInfo Background
		{
			get {
				return m_cBackground;
			}
			set
			{
				// Unlike the facility and counter setters, Background, Cell and Air store the
				// given object itself.
				m_cBackground = value;
			}
		}
		public clsSubtractFileInfo Cell
		{
			get {
				return m_cCell;
			}
			set {
				m_cCell = value;
			}
		}
		public clsSubtractFileInfo Air
		{
			get
			{
				return m_cAir;
			}
			set
			{
				m_cAir = value;
			}
		}
		public Double ConversionFactor { get; set; }
		public emAbsBaseType ConversionFactorType { get; set; }
		public clsSubtractSample[] Samples
		{
			get {
				return m_arrSample.ToArray();
			}
			// Null empties the list, and any other array is copied. The getter returns a fresh
			// array on each call, so editing that array does not change the stored samples.
			set {
				if (value == null) {
					m_arrSample.Clear();
				} else {
					m_arrSample = new List<clsSubtractSample>(value);
				}
			}
		}

		#endregion プロパティ群

		#region 内部変数

		/// <summary>
		/// 対象情報
		/// </summary>
		protected clsSubtractFileInfo m_cBackground = null;
		/// <summary>
		/// 対象情報
		/// </summary>
		protected clsSubtractFileInfo m_cCell = null;
		/// <summary>
		/// 対象情報
		/// </summary>
		protected clsSubtractFileInfo m_cAir = null;
		/// <summary>
		/// 減算種別
		/// </summary>
		protected emSubtractType m_emSubType = emSubtractType.None;
		/// <summary>
		/// Sampleパラメータ（濃度）
		/// </summary>
		protected List<clsSubtractSample> m_arrSample = new List<clsSubtractSample>();

		#endregion 内部変数

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public clsSubtractConditionBaseInfo(emSubtractType emSubType)
		{
			// The subtraction type is fixed here at construction; the other settings start empty
			// or at zero.
			this.m_emSubType = emSubType;
			this.Output = "";
			this.ConversionFactor = 0;
			this.ConversionFactorType = default(emAbsBaseType);
		}
		/// <summary>
		/// 破棄するタイミングで呼ばれる
		/// </summary>
		~clsSubtractConditionBaseInfo()
		{
			m_cAir = null;
			m_cCell = null;
			m_cBackground = null;
			m_arrSample = null;
		}
		/// <summary>
		/// AIR情報を格納
		/// </summary>
		/// <param name="sFile">情報</param>
		/// <param name="dMulti">×</param>
		public void SetAir(String sFile, Double dMulti)
		{
			// Air, Cell and Background entries are all created with -1 as the concentration; only
			// the file and the multiplier come from the caller.
			SetSubtractFile(sFile, -1, dMulti, ref m_cAir);
		}
		/// <summary>
		/// Cell情報を格納
		/// </summary>
		/// <param name="sFile">情報</param>
		/// <param name="dMulti">×</param>
		public void SetCell(String sFile, Double dMulti)
		{
			SetSubtractFile(sFile, -1, dMulti, ref m_cCell);
		}
		/// <summary>
		/// Background情報を格納
		/// </summary>
		/// <param name="sFile">情報</param>
		/// <param name="dMulti">×</param>
		public void SetBackground(String sFile, Double dMulti)
		{
			SetSubtractFile(sFile, -1, dMulti, ref m_cBackground);
		}
		/// <summary>
		/// 情報を格納
		/// </summary>
		/// <param name="sFile">情報</param>
		/// <param name="dConc">濃度</param>
		/// <param name="dMulti">×</param>
		/// <param name="retSubtract">格納先</param>
		private void SetSubtractFile(String sFile, double dConc, double dMulti, ref clsSubtractFileInfo retSubtract)
		{
			// The ref parameter makes the field point to a new object, so any reference obtained
			// earlier from the property still holds the old entry.
			retSubtract = new clsSubtractFileInfo(sFile, dConc, dMulti);
		}
	}
}
