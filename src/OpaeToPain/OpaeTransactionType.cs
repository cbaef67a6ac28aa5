namespace Quanotra.Pain.Converter.OpaeToPain
{
	/// <summary>
	/// The OPAE record types, read from the two characters at offset 35 of a record.
	/// </summary>
	internal enum OpaeTransactionType
	{
		Header,
		Opae22,
		Opae24,
		Opae27,
		Opae28,
		Opae32,
		Opae34,
		Opae37,
		Opae38,
		Footer,
	}
}
