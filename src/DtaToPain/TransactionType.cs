namespace Quanotra.Pain.Converter.DtaToPain
{
	/// <summary>
	/// The DTA transaction types that are converted.
	/// </summary>
	internal enum TransactionType
	{
		TA826,
		TA827,
		TA830,
		TA836,
	}
}
