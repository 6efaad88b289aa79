/*
 * Subtracts a scaled background spectrum from a scaled sample spectrum, point by point, with no
 * transmittance or cell terms. Background must be loaded first through the base class's
 * SetBackgroundInfo; SubtractSample then loads the sample and rebuilds the base's result list,
 * which Data returns. On failure ErrMsg gives the reason.
 */
using System;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// Subtract 1 function class.
	/// </summary>
	public class clsSubtract1Func : clsSubtractBaseFunc
	{
		/// <summary>
		/// The conversion factor divides every result, so it must be non-zero; a value of 0 makes
		/// the inverse infinite.
		/// </summary>
		public clsSubtract1Func( clsImgAggrPrj.emAbsBaseType emCfType, clsImgAggrPrj.emOutputType emOutput, double dConversionFactor )
			: base(emSubtractType.Subtract_1, emCfType, emOutput )
		{
			this.m_dConversionFactor = dConversionFactor;
		}

		/// <summary>
		/// Sample dat data subtract.
		/// </summary>
		/// <param name="sSample">Sample dat file.</param>
		/// <param name="dConc">Conc.</param>
		/// <param name="dMulti">Multi.</param>
		/// <returns>False or True.</returns>
		public bool SubtractSample(string sSample, double dConc, double dMulti)
		{
			// As in Subtract 2 and 3, this starts as false, so any failure returns false.
			bool bRes = false;
			try
			{
				// A missing or empty sample file makes this false, and the base class has already
				// set ErrMsg.
				if (SetSampleInfo(sSample, dConc, dMulti))
				{
					// Points are paired by index, so both files must have the same length. If no
					// background was loaded, this line throws, and the exception message becomes
					// ErrMsg.
					if (m_cBackground.Data.Length == m_cSample.Data.Length)
					{
						List<clsDatDataParam> arrVals = new List<clsDatDataParam>();
						arrVals.Clear();
						double dCalcCol2 = 0;
						double dCalcCol3 = 0;
						double dSpCol2 = 0;
						double dSpCol3 = 0;
						double dBgCol2 = 0;
						double dBgCol3 = 0;
						// The factor is inverted once outside the loop, so each point is
						// multiplied by its inverse.
						double dConversionFactor = 1 / this.m_dConversionFactor;
						double dTmp1 = 0;
						double dTmp2 = 0;
						double dTmp3 = 0;

						for (int i = 0; i < m_cSample.Data.Length; i++)
						{
							clsDatDataParam cPrm = new clsDatDataParam();
							cPrm.Col1 = m_cSample.Data[i].Col1;
							dSpCol2 = m_cSample.Data[i].Col2;
							dSpCol3 = m_cSample.Data[i].Col3;
							dBgCol2 = m_cBackground.Data[i].Col2;
							dBgCol3 = m_cBackground.Data[i].Col3;

							// Col2 = (sample·Multi − background·Multi) / factor. For example,
							// sample 10 with multi 2, background 5 with multi 1, and factor 2 give
							// (20 − 5) × 0.5 = 7.5.
							dTmp1 = dSpCol2 * m_cSample.Multi;
							dTmp2 = dBgCol2 * m_cBackground.Multi;
							dTmp3 = 0;
							//Calulate formula
							dCalcCol2 = dTmp1 - dTmp2 + dTmp3;
							dCalcCol2 = dConversionFactor * dCalcCol2;

							// Col3 combines the two scaled errors in quadrature. Sample 3 with
							// multi 2 gives 6 and background 8 gives 8, so √(36 + 64) = 10, and 10
							// × 0.5 = 5.
							dTmp1 = dSpCol3 * m_cSample.Multi;
							dTmp1 = Math.Pow(dTmp1, 2.0000);
							dTmp2 = dBgCol3 * m_cBackground.Multi;
							dTmp2 = Math.Pow(dTmp2, 2.0000);
							dTmp3 = 0;
							//Calulate formula
							dCalcCol3 = dTmp1 + dTmp2 + dTmp3;
							dCalcCol3 = Math.Sqrt(dCalcCol3);
							dCalcCol3 = dConversionFactor * dCalcCol3;

							cPrm.Col2 = dCalcCol2;
							cPrm.Col3 = dCalcCol3;

							arrVals.Add(cPrm);
						}

						//List<clsDatDataParam> => clsDatDataParam[]
						m_arrDataParam = new List<clsDatDataParam>(arrVals);

						// The earlier result list is replaced only on full success; on failure
						// Data still returns the previous run's values.
						bRes = true;
					}
					else
					{
						m_sErrMsg = "The number of data is different.";
					}
				}
			}
			catch (Exception e)
			{
				m_sErrMsg = e.Message;
				bRes = false;
			}
			return bRes;
		}

	}
}
