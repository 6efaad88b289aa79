/*
 * Checks the intensity and standard error that clsSubtract2Func and clsSubtract3Func compute,
 * using small two-row .dat files whose rows all carry the same values. Each test sets the
 * background and, in the cell cases, the cell, each with its multiplier and transmittance. It then
 * subtracts one sample and compares a result row with the formula worked by hand.
 */
using System;
using System.IO;
using clsImgAggrPrj;
using Flounder;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The intensity and SE formulas of clsSubtract2Func / clsSubtract3Func over .dat inputs (Subtract_1's: Sub1ControlTests).
    /// </summary>
    public class SubtractTests : IDisposable
    {
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), "SubtractTests_" + Guid.NewGuid().ToString("N"));

        public SubtractTests() { Directory.CreateDirectory(m_sDir); }

        public void Dispose() { Directory.Delete(m_sDir, true); }

        // averaged .dat: rows x = 0.01, 0.02 ... with intensity dI and SE dSe
        private string Dat(string sName, double dI, double dSe)
        {
            string sFile = Path.Combine(m_sDir, sName);
            using (var sw = new StreamWriter(sFile))
            {
                sw.WriteLine("# Type: ImgAverage");
                sw.WriteLine("# Image: " + sName + ".tif");
                // Both rows get the same intensity and SE, so any row index gives the same
                // expected values.
                for (int i = 1; i <= 2; i++) sw.WriteLine((0.01 * i) + "\t" + dI + "\t" + dSe);
            }
            return sFile;
        }

        // I = [S*mS/Ts - Phi*B*mB/Tb + (Phi-1)*C*mC/Tc] / CF,
        // SE = [(SE_S*mS/Ts)^2 + Phi^2*(SE_B*mB/Tb)^2 + (1+Phi^2)*(SE_C*mC/Tc)^2]^(1/2) / CF
        [Theory]
        [InlineData(false, 177.5, 7.5)]                                // (400 - 0.9*50) / 2, (12^2 + 0.81*10^2)^(1/2) / 2
        [InlineData(true, 176.875, 7.6862295698)]                      // cell 12.5 / SE 2.5: - 0.1*12.5, + 1.81*2.5^2
        public void Subtract2_PhiWeightsBackgroundAndCell(bool bCell, double dI, double dSe)
        {
            // 2.0 is the divisor CF and 0.9 is Phi, as the worked values in the InlineData
            // comments show.
            var sub = new clsSubtract2Func(emAbsBaseType.Water, emOutputType.Q_nm, 2.0, false, 0, 0.9);
            Assert.True(sub.SetBackgroundInfo(Dat("b.dat", 20, 4), 1.5));
            sub.TransmittanceBack = 0.6;
            if (bCell)
            {
                Assert.True(sub.SetCellInfo(Dat("c.dat", 10, 2), 1.0));
                sub.UseCell = true;
                sub.TransmittanceCell = 0.8;
            }

            // Sample 100 with multiplier 2 and transmittance 0.5 gives 400 with SE 3*2/0.5 = 12,
            // and background 20*1.5/0.6 gives 50 with SE 4*1.5/0.6 = 10.
            Assert.True(sub.SubtractSample(Dat("s.dat", 100, 3), 1.0, 2.0, 0.5));
            // The last argument of SubtractSample becomes the sample transmittance.
            Assert.Equal(0.5, sub.TransmittanceSample);
            Assert.Equal(dI, sub.Data[1].Col2, 9);
            Assert.Equal(dSe, sub.Data[1].Col3, 9);
        }

        // with a cell: I = [(S*mS/Ts - C') - (B*mB/Tb - C')] / CF, the cell's SE counted in both terms
        [Fact]
        public void Subtract3_CellCancelsInIntensityButAddsToSe()
        {
            var sub = new clsSubtract3Func(emAbsBaseType.Water, emOutputType.Q_nm, 2.0);
            Assert.True(sub.SetBackgroundInfo(Dat("b.dat", 20, 4), 1.5));
            Assert.True(sub.SetCellInfo(Dat("c.dat", 10, 2), 1.0));
            sub.UseCell = true;
            sub.TransmittanceBack = 0.6;
            sub.TransmittanceCell = 0.8;

            Assert.True(sub.SubtractSample(Dat("s.dat", 100, 3), 1.0, 2.0, 0.5));
            Assert.Equal(175, sub.Data[0].Col2, 9);                         // (400 - 50) / 2
            // Cell SE 2/0.8 = 2.5 enters twice, once for each term: sqrt(144 + 100 + 12.5)/2,
            // about 8.008.
            Assert.Equal(Math.Sqrt(144 + 100 + 2 * 6.25) / 2, sub.Data[0].Col3, 9);
        }
    }
}
