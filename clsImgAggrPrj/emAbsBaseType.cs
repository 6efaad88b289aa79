using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// absolute-intensity / conversion-factor base (water, glassy carbon, thickness, ...)
    /// VALUES: persisted as int CONFIG_INFO.ConversionFactorType (FL:fmMain.8.cs:347); default(emAbsBaseType) used as "unset"; both None and none are used
    public enum emAbsBaseType
    {
        absorbance,
        Calc,
        EXP_TIME,
        GlassyCarbon,
        LiquidChromatography,
        none,
        None,
        Thickness,
        Verification,
        Water,
    }
}
