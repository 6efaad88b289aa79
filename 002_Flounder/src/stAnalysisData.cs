using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// one analysis point (X, I, sigma and derived Log/Ln/Kratky/Guinier values)
    public struct stAnalysisData
    {
        public double dFirst;
        public double dFirstSq;
        public double dI;
        public double dIQ2;
        public double dIQ2Sigma;
        public double dLnI;
        public double dLnSigma;
        public double dLogFirst;
        public double dLogI;
        public double dLogSigma;
        public double dSigma;
    }
}
