/*
 * Plain record of one subtraction sample: id, file and output names, Conc, Multi and unit.
 */
namespace Flounder
{
    /// <summary>
    /// Subtraction sample entry.
    /// </summary>
    public class clsSubtractSample
    {
        public int Id;
        public string File;
        public string Output;
        public double Conc;
        public double Multi;
        public emProcessUnit Unit;
    }
}
