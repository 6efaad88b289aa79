namespace clsImgAggrPrj.Math
{
    // imported by Flounder (fmMain.9.cs); a namespace exists in an assembly only through a type
    internal static class clsMathNamespace
    {
    }
}
