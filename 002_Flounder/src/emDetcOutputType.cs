namespace Flounder
{
    /// <summary>
    /// Detector image output: average or sum of the images.
    /// </summary>
    public enum emDetcOutputType
    {
        None,
        Ave,
        Add,
    }
}
