namespace Quanotra.Pain.Converter
{
    /// <summary>
    /// The languages the program reports in.
    /// </summary>
    internal enum Language
    {
        French,
        German,
    }
}
