/*
 * Base for OPAE record parts: it holds one 700-character record and lets subclasses cut
 * fixed-position text and line groups from it.
 */
using Quanotra.Common.Support.Extensions;
using Quanotra.Pain.Converter.Tools;
using System;
using System.Collections.Generic;

namespace Quanotra.Pain.Converter.OpaeToPain
{


	internal abstract class OpaePart
	{


		private readonly string data;


		protected OpaePart(string data)
		{
			data.ThrowIfNull ("data");
			data.ThrowIf (d => d.Length != 700, "Invalid data");

			this.data = data;
			this.data = data;
		}


		protected string GetTextAt(int index, int length)
		{
			return this.data.Substring (index, length);
		}


		protected IEnumerable<string> GetLinesAt(int index, int nbLines, int length)
		{
			for (int i = 0; i < nbLines; i++)
			{
				// Line i starts i lengths after index, so index 402 with length 35 gives lines at
				// 402, 437, 472 and 507. The iterator runs lazily, so range errors only appear
				// when the lines are enumerated.
				int currentCharIndex = index + i * length;
				string currentLine = this.GetTextAt (currentCharIndex, length).TrimEnd ();

				if (!currentLine.IsNullOrWhiteSpace ())
				{
					yield return currentLine;
				}
			}
		}


	}


}
