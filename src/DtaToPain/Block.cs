/*
 * Reads a Windows-1252 text file line by line and wraps each line as a Block of exactly 128 chars,
 * then serves bounds-checked substrings of it. ReadBlocks checks its argument at once and leaves
 * the reading to the ReadBlocksWorker iterator, so the file is opened only when enumeration starts
 * and is closed when it ends.
 */
using System;
using System.Collections.Generic;
using Quanotra.Common.Support.Extensions;
using System.IO;
using System.Text;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal sealed class Block
	{
		private static readonly int blockLength = 128;

        private readonly string data;

		/// <summary>
		/// Valid calls keep 0 &lt;= index &lt; 128 and index + length &lt;= 128. For example, index
		/// 102 with length 12 returns chars 102 to 113, while length 27 at index 102 is rejected.
		/// </summary>
		public string GetStringAt(int index, int length)
		{
            ExceptionThrower.ThrowIf(index, i => i < 0, "index is out of bounds");
            ExceptionThrower.ThrowIf(index, i => i >= Block.blockLength, "index is out of bounds");
            ExceptionThrower.ThrowIf(length, l => l < 0, "length is out of bounds");
            ExceptionThrower.ThrowIf(length, l => index + l > Block.blockLength, "length is out of bounds");
            
			return this.data.Substring(index, length);
		}

        /// <summary>
        /// This is kept apart from the iterator so that a null file throws here, at call time,
        /// rather than on the first MoveNext.
        /// </summary>
        public static IEnumerable<Block> ReadBlocks(FileInfo file)
        {
            ExceptionThrower.ThrowIfNull(file, "file");

            return Block.ReadBlocksWorker(file);
        }
        
        private Block(string data)
        {
            this.data = data;
        }
        
        private static IEnumerable<Block> ReadBlocksWorker(FileInfo file)
        {
            var fileName = file.FullName;
            var encoding = Encoding.GetEncoding("Windows-1252");

            using (var reader = new StreamReader(fileName, encoding))
            {
                var line = reader.ReadLine();

                while (line != null)
                {
                    // The length rule applies to each line, not to the file as a whole. Blocks
                    // before a bad line have already been yielded when the FormatException is
                    // thrown.
                    if (line.Length != Block.blockLength)
                    {
                        var message = "Invalid file length. It should be a multiple of 128 chars.";
                        throw new FormatException(message);
                    }

                    yield return new Block(line);
                    
                    line = reader.ReadLine();
                }
            }
        }
	}
}
