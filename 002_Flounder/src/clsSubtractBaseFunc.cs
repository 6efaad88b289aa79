using System;
using System.Collections.Generic;
using System.Linq;

using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// Subtract base function class.
	/// </summary>
	public class clsSubtractBaseFunc
	{
		/// <summary>
		/// Dat file class of Background.
		/// </summary>
		public clsSubtractFileInfo Background
		{
			get { return m_cBackground; }
			set
			{
				m_cBackground = value;
			}
		}
		/// <summary>
		/// Dat file class of Cell.
		/// </summary>
		public clsSubtractFileInfo Cell
		{
			get { return m_cCell; }
			set
			{
				m_cCell = value;
			}
		}
		/// <summary>
		/// Dat file class of Sample.
		/// </summary>
		public clsSubtractFileInfo Sample
		{
			get { return m_cSample; }
			set
			{
				m_cSample = value;
			}
		}
		
		/// <summary>
		/// Set Conversion factor.
		/// </summary>
		public double ConversionFactor
		{
			get { return m_dConversionFactor; }
			set
			{
				m_dConversionFactor = value;
			}
		}
		/// <summary>
		/// Subtract result Parameters.
		/// </summary>
		public clsDatDataParam[] Data
		{
			get 
            {
				return m_arrDataParam.ToArray(); 
			}
		}
		public string[] ErrFile
		{
			get
			{
				return m_arrErrFile.ToArray();
			}
		}
		/// <summary>
		/// Error message.
		/// </summary>
		public string ErrMsg
		{
			get { return m_sErrMsg; }
		}

		//***** protected member function *****
		protected emSubtractType			m_emType = emSubtractType.None;					//Subtract type.
		protected clsImgAggrPrj.emAbsBaseType	m_emCfType = emAbsBaseType.LiquidChromatography;//Conversion factor type.
		protected clsImgAggrPrj.emOutputType	m_emOutput = emOutputType.Unknown;				//Output type.
		protected clsSubtractFileInfo		m_cBackground = null;							//Background class.
		protected clsSubtractFileInfo		m_cCell = null;									//Cell class.
		protected clsSubtractFileInfo		m_cSample = null;								//Sample class.
		protected double					m_dConversionFactor = 1.0000;					//Conversion Factor.
		protected List<clsDatDataParam>		m_arrDataParam = new List<clsDatDataParam>();	//Store subtract data.
		protected List<string>				m_arrErrFile = new List<string>();				//Error file list.
		protected string					m_sErrMsg = "";									//Error message.


		/// <summary>
		/// Consuructor.
		/// </summary>
		public clsSubtractBaseFunc( emSubtractType emType, clsImgAggrPrj.emAbsBaseType emCfType, clsImgAggrPrj.emOutputType emOutput )
		{
			m_emType = emType;
			m_emCfType = emCfType;
			m_emOutput = emOutput;
		}
		/// <summary>
		/// The finalizer forces a full GC, which runs on the finalizer thread on every collection
		/// of this class.
		/// </summary>
		~clsSubtractBaseFunc()
		{
			m_cBackground = null;
			m_cCell = null;
			m_cSample = null;
			m_arrDataParam = null;
			GC.Collect();
		}

		/// <summary>
		/// Set background info.
		/// </summary>
		/// <param name="sFile">Background dat file.</param>
		/// <param name="dMulti">Multiple.</param>
		/// <returns>False or True.</returns>
		public bool SetBackgroundInfo(string sFile, double dMulti)
		{
			bool bRes = true;
			// Concentration -1 marks files that are not samples.
			m_cBackground = new clsSubtractFileInfo(sFile, -1.0000, dMulti);
			// A missing or unreadable file loads as empty data, so an empty result is taken as
			// failure and the field is cleared to null.
			if (m_cBackground.Data.Length == 0)
			{
				m_sErrMsg = m_cBackground.ErrMsg;
				bRes = false;
				m_cBackground = null;
			}
			return bRes;
		}
		/// <summary>
		/// Set cell info.
		/// </summary>
		/// <param name="sFile">Cell dat file.</param>
		/// <param name="dMulti">Multiple.</param>
		/// <returns>False or True.</returns>
		public bool SetCellInfo(string sFile, double dMulti)
		{
			bool bRes = true;
			m_cCell = new clsSubtractFileInfo(sFile, -1.0000, dMulti);
			// After a failure m_cCell is null, so a later subtract with UseCell set throws on Data
			// and lands in its catch block.
			if (m_cCell.Data.Length == 0)
			{
				m_sErrMsg = m_cCell.ErrMsg;
				bRes = false;
				m_cCell = null;
			}
			return bRes;
		}
		/// <summary>
		/// Set Sample info.
		/// </summary>
		/// <param name="sFile">Sample dat file.</param>
		/// <param name="dMulti">Multiple.</param>
		/// <returns>False or True.</returns>
		public bool SetSampleInfo(string sFile, double dConc, double dMulti)
		{
			bool bRes = true;
			m_cSample = new clsSubtractFileInfo(sFile,dConc,dMulti);
			if (m_cSample.Data.Length == 0)
			{
				m_sErrMsg = m_cSample.ErrMsg;
				bRes = false;
				m_cSample = null;
			}
			return bRes;
		}
	}


	/// <summary>
	/// Dat file class for subtract calculation.
	/// </summary>
	public class clsSubtractFileInfo : ICloneable
	{
		/// <summary>
		/// dat file.
		/// </summary>
		public string File
		{
			get { return m_cFile.FileName; }
		}
		/// <summary>
		/// Conc.
		/// </summary>
		public double Conc
		{
			get { return m_dConc; }
		}
		/// <summary>
		/// Multi.
		/// </summary>
		public double Multi
		{
			get { return m_dMulti; }
		}
		/// <summary>
		/// Unit.
		/// </summary>
		public emProcessUnit Unit
		{
			get { return m_emUnit; }
		}
		/// <summary>
		/// Dat data array.
		/// </summary>
		public clsDatDataParam[] Data
		{
			get {
					return m_cFile.Data.ToArray();
			}
		}
		/// <summary>
		/// Dat file Counter Ch.
		/// </summary>
		public clsCounterCh Ch
		{
			get { return m_cFile.Ch; }
		}
		/// <summary>
		/// Dat file Darck Counter Ch.
		/// </summary>
		public clsCounterCh DarkCh
		{
			get { return m_cFile.DarkCh; }
		}
		/// <summary>
		/// Dat file output type.
		/// </summary>
		public clsImgAggrPrj.emOutputType OutputType
		{
			get { return m_cFile.OutputType; }
		}
		/// <summary>
		/// Dat file image file path array.
		/// </summary>
		public string[] ImageFiles
		{
			get { return m_cFile.ImageFiles; }
		}
		/// <summary>
		/// Dat file counter file path.
		/// </summary>
		public string CounterFile
		{
			get { return m_cFile.CounterFile; }
		}
		/// <summary>
		/// Error message.
		/// </summary>
		public string ErrMsg
		{
			get { return m_sErrMsg; }
		}

		//member function.
		private clsDatFile		m_cFile		= null;
		private emProcessUnit	m_emUnit	= emProcessUnit.None;
		private double			m_dMulti	= 1.0000;
		private double			m_dConc		= 1.0000;
		private string			m_sErrMsg	= "";

		/// <summary>
		/// Constructor.
		/// </summary>
		public clsSubtractFileInfo()
		{
		}
		/// <summary>
		/// When the file is missing or fails to load, Conc and Multi keep their default 1 and Data
		/// is empty. ErrMsg is never set here.
		/// </summary>
		public clsSubtractFileInfo(string sFile, double dConc, double dMulti)
		{
			m_cFile = new clsDatFile();
			if (clsCommonUtil.chkFileExists(sFile))
			{
				if (m_cFile.LoadDatFile(sFile))
				{
					m_dConc = dConc;
					m_dMulti = dMulti;
					m_emUnit = m_cFile.Unit;
				}
			}
		}
		~clsSubtractFileInfo()
		{
			m_cFile = null;
		}

		public clsSubtractFileInfo Clone()
		{
			clsSubtractFileInfo cResult = new clsSubtractFileInfo();
			// m_emUnit is not copied, so a clone reports Unit None. Cloning an instance built with
			// no file throws on the null m_cFile.
			cResult.m_cFile = m_cFile.Clone();
			cResult.m_dConc = this.m_dConc;
			cResult.m_dMulti = this.m_dMulti;

			return cResult;
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}
	}
}
