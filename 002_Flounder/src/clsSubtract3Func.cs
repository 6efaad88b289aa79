/*
 * Subtracts a background from a sample when both are first corrected by their transmittances and,
 * optionally, by a shared cell spectrum. Background, and Cell when UseCell is set, must be loaded
 * through the base class, and the transmittances set before SubtractSample is called. It then
 * loads the sample, computes every point and replaces the base result list; on failure ErrMsg
 * gives the reason.
 */
using System;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace Flounder
{
	/// <summary>
	/// Subtract 3 function class.
	/// </summary>
	public class clsSubtract3Func : clsSubtractBaseFunc
	{
		/// <summary>
		/// When true, the loaded Cell must match the sample length, and TransmittanceCell must be
		/// non-zero.
		/// </summary>
		public bool		UseCell				{ get; set;}
		public double	TransmittanceCell	{ get; set;}
		public double	TransmittanceBack	{ get; set;}
		public double	TransmittanceSample	{ get; set;}

		public clsSubtract3Func( clsImgAggrPrj.emAbsBaseType emCfType, clsImgAggrPrj.emOutputType emOutput, double dConversionFactor )
			: base(emSubtractType.Subtract_3, emCfType, emOutput )
		{
			this.m_dConversionFactor = dConversionFactor;

			this.UseCell			= false;
			this.TransmittanceCell	= 0;
			this.TransmittanceBack	= 0;
			this.TransmittanceSample= 0;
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
					// Stored before the length check, so it is updated even when the check then
					// fails.
					this.TransmittanceSample = dTransSample;

					// Cell is read only when UseCell is set, so with UseCell false, Cell may be
					// null.
					if (m_cBackground.Data.Length == m_cSample.Data.Length && (!this.UseCell || (this.UseCell && m_cCell.Data.Length == m_cSample.Data.Length)))
					{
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
							if (UseCell)
							{
								dCelCol2 = m_cCell.Data[i].Col2;
								dCelCol3 = m_cCell.Data[i].Col3;
							}
							dTmp1 = 0;
							dTmp2 = 0;
							dTmp3 = 0;

							// Col2 = (S/Ts − C/Tc) − (B/Tb − C/Tc); the cell term cancels, leaving
							// S/Ts − B/Tb, divided by the factor.
							dTmp1 = dSpCol2 * m_cSample.Multi;
							dTmp1 /= TransmittanceSample;
							dTmp2 = dBgCol2 * m_cBackground.Multi;
							dTmp2 /= TransmittanceBack;
							dTmp3 = 0;
							if (this.UseCell)
							{
								dTmp3 = dCelCol2 * this.m_cCell.Multi;
								dTmp3 /= this.TransmittanceCell;
							}
							//Calulate formula
							dCalcCol2 = dTmp1 - dTmp3 - (dTmp2 - dTmp3);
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
							// The cell error is added in quadrature to both the sample error and
							// the background error.
							dTmp1 = Math.Sqrt(dTmp1 + dTmp3);
							dTmp2 = Math.Sqrt(dTmp2 + dTmp3);
							//Calulate formula
							dCalcCol3 = Math.Pow(dTmp1, 2.0000) + Math.Pow(dTmp2, 2.0000);
							dCalcCol3 = Math.Sqrt(dCalcCol3);
							dCalcCol3 = dConversionFactor * dCalcCol3;

							cPrm.Col2 = dCalcCol2;
							cPrm.Col3 = dCalcCol3;

							arrVals.Add(cPrm);
						}

						//List<clsDatDataParam> => clsDatDataParam[]
						m_arrDataParam = new List<clsDatDataParam>(arrVals);

						bRes = true;
					}
					else
					{
						// bRes stays false here, and ErrMsg gives the reason. The same holds when
						// SetSampleInfo fails.
						m_sErrMsg = "The number of data is different.";
					}
				}
			}
			catch (Exception e)
			{
				// The exception message replaces ErrMsg, and the previous result list is left
				// unchanged.
				m_sErrMsg = e.Message;
				bRes = false;
			}
			return bRes;
		}
	}
}
