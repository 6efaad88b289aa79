/*
 * Subtracts background and, optionally, cell spectra from a sample spectrum. Each term is scaled
 * by its Multi and divided by its transmittance, and the background and cell terms are weighted by
 * m_dPhi. Callers load Background (and Cell when UseCell is set) through the base class and set
 * the transmittances before SubtractSample; that call loads the sample, computes every point and
 * replaces the base result list.
 */
using System;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// Subtract 2 function class.
	/// </summary>
	public class clsSubtract2Func : clsSubtractBaseFunc
	{
		/// <summary>
		/// When true, Cell must already be loaded with the same length as the sample, otherwise the
		/// length check fails.
		/// </summary>
		public bool		UseCell				{ get; set;}
		public double	TransmittanceCell	{ get; set;}
		/// <summary>
		/// Divides the background term; it must be set to a non-zero value, because the default 0
		/// turns the results into infinity or NaN instead of throwing.
		/// </summary>
		public double	TransmittanceBack	{ get; set;}
		public double	TransmittanceSample	{ get; set;}

		bool	m_bPsv	= false;	//P.S.V flg.
		double	m_dPsv	= 0;		//P.S.V
		/// <summary>
		/// Weight for the background term, and through (Φ − 1) for the cell term.
		/// </summary>
		double	m_dPhi	= 0;		//Φ

		public clsSubtract2Func( clsImgAggrPrj.emAbsBaseType emCfType, clsImgAggrPrj.emOutputType emOutput, double dConversionFactor, bool bPsvFlg, double dPsv, double dPhi )
			: base(emSubtractType.Subtract_2, emCfType, emOutput )
		{
			this.m_dConversionFactor	= dConversionFactor;
			this.m_bPsv					= bPsvFlg;
			this.m_dPsv					= dPsv;
			this.m_dPhi					= dPhi;

			this.UseCell				= false;
			this.TransmittanceCell		= 0;
			this.TransmittanceBack		= 0;
			this.TransmittanceSample	= 0;
		}

		/// <summary>
		/// Sample dat data subtract.
		/// </summary>
		/// <param name="sSampleFile">Sample dat file.</param>
		/// <param name="dConc">Conc.</param>
		/// <param name="dMulti">Multi.</param>
		/// <param name="dTransSample">Transmittance Sample.</param>
		/// <returns>False or True.</returns>
		public bool SubtractSample(string sSampleFile, double dConc, double dMulti, double dTransSample)
		{
			bool bRes = false;
			try
			{
				if (SetSampleInfo(sSampleFile, dConc, dMulti))
				{
					// The cell length is compared only when UseCell is set; with UseCell false,
					// Cell may be null.
					if (m_cBackground.Data.Length == m_cSample.Data.Length && (!this.UseCell || (this.UseCell && m_cCell.Data.Length == m_cSample.Data.Length)))
					{
                        // The sample transmittance is stored only once the lengths match.
                        this.TransmittanceSample = dTransSample;

						List<clsDatDataParam> arrVals = new List<clsDatDataParam>();
						arrVals.Clear();
						double dCalcCol2 = 0;
						double dCalcCol3 = 0;
						double dSpCol2 = 0;
						double dSpCol3 = 0;
						double dBgCol2 = 0;
						double dBgCol3 = 0;
						double dCelCol2 = 0;
						double dCelCol3 = 0;
						double dTmp1 = 0;
						double dTmp2 = 0;
						double dTmp3 = 0;
						double dConversionFactor = 1 / this.m_dConversionFactor;

						for (int i = 0; i < m_cSample.Data.Length; i++)
						{
							clsDatDataParam cPrm = new clsDatDataParam();
							cPrm.Col1 = m_cSample.Data[i].Col1;
							dSpCol2 = m_cSample.Data[i].Col2;
							dSpCol3 = m_cSample.Data[i].Col3;
							dBgCol2 = m_cBackground.Data[i].Col2;
							dBgCol3 = m_cBackground.Data[i].Col3;
							if( this.UseCell ) {
								dCelCol2 = m_cCell.Data[i].Col2;
								dCelCol3 = m_cCell.Data[i].Col3;
							}
							dTmp1 = 0;
							dTmp2 = 0;
							dTmp3 = 0;

							// Col2 = S/Ts − Φ·B/Tb + (Φ − 1)·C/Tc, then divided by the factor.
							// With Φ = 2, S = 10 at Ts = 0.5 (20), B = 4 at Tb = 0.8 (Φ·5 = 10),
							// no cell and factor 2, the result is (20 − 10) × 0.5 = 5.
							dTmp1 = dSpCol2 * m_cSample.Multi;
							dTmp1 /= TransmittanceSample;
							dTmp2 = m_dPhi * dBgCol2 * m_cBackground.Multi;
							dTmp2 /= TransmittanceBack;
							dTmp3 = 0;
							if (this.UseCell)
							{
								// With Φ = 1 the cell term drops out of Col2, though it still
								// enters Col3.
								dTmp3 = (m_dPhi-1) * dCelCol2 * this.m_cCell.Multi;
								dTmp3 /= this.TransmittanceCell;
							}
							//Calulate formula
							dCalcCol2 = dTmp1 - dTmp2 + dTmp3;
							dCalcCol2 = dConversionFactor * dCalcCol2;

							dTmp1 = dSpCol3 * m_cSample.Multi;
							dTmp1 /= TransmittanceSample;
							dTmp1 = Math.Pow(dTmp1, 2.0000);
							dTmp2 = dBgCol3 * m_cBackground.Multi;
							dTmp2 /= TransmittanceBack;
							dTmp2 = Math.Pow(dTmp2, 2.0000);
							dTmp3 = 0;
							if (this.UseCell)
							{
								dTmp3 = dCelCol3 * this.m_cCell.Multi;
								dTmp3 /= this.TransmittanceCell;
								dTmp3 = Math.Pow(dTmp3, 2.0000);
							}
							//Calulate formula
							double dPow_Φ = Math.Pow(m_dPhi, 2.0000);
							// Col3 = √(s² + Φ²·b² + (1 + Φ²)·c²) / factor, where s, b and c are
							// the scaled errors of the sample, background and cell.
							dCalcCol3 = dTmp1 + dPow_Φ * dTmp2 + (1 + dPow_Φ) * dTmp3;
							dCalcCol3 = Math.Sqrt(dCalcCol3);
							dCalcCol3 = dConversionFactor * dCalcCol3;

							cPrm.Col2 = dCalcCol2;
							cPrm.Col3 = dCalcCol3;

							//Parameter list.
							arrVals.Add(cPrm);
						}

						//List<clsDatDataParam> => clsDatDataParam[]
						m_arrDataParam = new List<clsDatDataParam>(arrVals);

						bRes = true;
					}
					else
					{
						// bRes stays false here, and a length mismatch is also reported through
						// ErrMsg.
						m_sErrMsg = "The number of data is different.";
					}
				}
			}
			catch (Exception e)
			{
				// Any exception, including a missing background, returns false with its message in
				// ErrMsg.
				m_sErrMsg = e.Message;
				bRes = false;
			}
			return bRes;
		}

	}
}
