/*
 * Holds the fields shared by plotted series and picked points, plus the two-column sample record
 * they plot. The clsPlotBase copy constructor copies all six of Id, PlotFlg, FileName, OutputType,
 * PlotMode and SubType. clsData stores Col1, Col2 and Se and computes the base-10 logs of both
 * columns once, at construction.
 */
using clsImgAggrPrj;

namespace PointPickViewer
{
    public class clsPlotBase
    {
        public int Id { get; set; } = -1;
        public bool PlotFlg { get; set; }
        public string FileName { get; set; } = "";
        public clsImgAggrPrj.emOutputType OutputType { get; set; } = clsImgAggrPrj.emOutputType.UNKNOWN;

        public emPlotMode PlotMode { get; set; }
        public emSubtractType SubType { get; set; }

        public clsPlotBase()
        {
        }
        public clsPlotBase(clsPlotBase cSource)
        {
            Id = cSource.Id;
            PlotFlg = cSource.PlotFlg;
            FileName = cSource.FileName;
            OutputType = cSource.OutputType;

            PlotMode = cSource.PlotMode;
            SubType = cSource.SubType;
        }
    }

    public class clsData : System.ICloneable
    {
        public double Col1 { get; set; }
        public double Col2 { get; set; }
        public double Se { get; set; }

        public double LogCol1 { get; set; } = double.NaN;
        public double LogCol2 { get; set; } = double.NaN;

        public clsData()
        {
        }
        /// <summary>
        /// Logs are taken only for non-negative inputs, so a negative column keeps NaN and a zero
        /// column gets negative infinity; setting Col1 or Col2 later does not update the logs.
        /// </summary>
        public clsData(double dCol1, double dCol2, double dSe)
        {
            Col1 = dCol1;
            Col2 = dCol2;
            Se = dSe;

            if (Col1 >= 0)
            {
                LogCol1 = System.Math.Log10(Col1);
            }

            if (Col2 >= 0)
            {
                LogCol2 = System.Math.Log10(Col2);
            }
        }
        /// <summary>
        /// Copies the stored logs instead of recomputing them, so a clone keeps whatever log values
        /// the source holds.
        /// </summary>
        public clsData Clone()
        {
            return new clsData
            {
                Col1 = Col1,
                LogCol1 = LogCol1,
                Col2 = Col2,
                LogCol2 = LogCol2,
                Se = Se
            };
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
