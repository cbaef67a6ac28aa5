/*
 * Exposes the fields of a 700-character OPAE type 22 record as properties, each cutting text at a
 * fixed offset through OpaePart. Names and town names are trimmed on both sides and post codes
 * only at the end. The beneficiary account number and the amount text are taken unchanged.
 */
using Quanotra.Pain.Converter.Tools;
using System;
using System.Collections.Generic;

namespace Quanotra.Pain.Converter.OpaeToPain
{


	internal sealed class Opae22Part
		: OpaePart
	{


		public Opae22Part(string data)
			: base(data)
		{

		}


		public string Currency
		{
			get
			{
				return this.GetTextAt (50, 3);
			}
		}


		public decimal Amount
		{
			get
			{
				// The 13 characters at offsets 53 to 65 go untrimmed to ParseOpaeDecimal.
				return Tools.Converter.ParseOpaeDecimal (this.GetTextAt (53, 13));
			}
		}


		public string BeneficiaryAccountNumber
		{
			get
			{
				return this.GetTextAt (72, 9);
			}
		}


		public string EndBeneficiaryAccountNumber
		{
			get
			{
				return this.GetTextAt (87, 35).Trim ();
			}
		}


		public string BeneficiaryName
		{
			get
			{
				return this.GetTextAt (122, 35).Trim ();
			}
		}


		public string BeneficiaryPostCode
		{
			get
			{
				return this.GetTextAt (227, 10).TrimEnd ();
			}
		}


		public string BeneficiaryTownName
		{
			get
			{
				return this.GetTextAt (237, 25).Trim ();
			}
		}


		public string EndBeneficiaryName
		{
			get
			{
				return this.GetTextAt (262, 35).Trim ();
			}
		}


		public string EndBeneficiaryPostCode
		{
			get
			{
				return this.GetTextAt (367, 10).TrimEnd ();
			}
		}


		public string EndBeneficiaryTownName
		{
			get
			{
				return this.GetTextAt (377, 25).Trim ();
			}
		}


		public IEnumerable<string> CommunicationLines
		{
			get
			{
				// Four 35-character lines covering offsets 402 to 541. Blank lines are dropped, so
				// fewer than four may come back.
				return this.GetLinesAt (402, 4, 35);
			}
		}


		public string OrderingPartyName
		{
			get
			{
				return this.GetTextAt (546, 35).Trim ();
			}
		}


	}


}
