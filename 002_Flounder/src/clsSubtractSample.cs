using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    /// sample entry of subtraction 2/3
    public class clsSubtractSample
    {
        public double Conc;
        public string File;
        public int Id;
        public double Multi;
        public string Output;
        public emProcessUnit Unit;
    }
}
