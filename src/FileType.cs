namespace Quanotra.Pain.Converter
{
    /// <summary>
    /// The kinds of input file the program converts.
    /// </summary>
    internal enum FileType
    {
        Dta,
        Opae,
    }
}
