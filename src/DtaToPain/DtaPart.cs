/*
 * Holds the blocks of one record in slots indexed by their two-digit block number and offers
 * substring reads by slot. Subclasses supply MinBlockNumber and MaxBlockNumber. The constructor
 * sizes the slot list to the maximum and requires the first minimum-count slots to be filled.
 */
using System;
using Quanotra.Common.Support.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Quanotra.Pain.Converter.Tools;

namespace Quanotra.Pain.Converter.DtaToPain
{
	internal abstract class DtaPart
	{
        private readonly ReadOnlyCollection<Block> blocks;
        
        /// <summary>
        /// This constructor calls the abstract properties before the derived constructor has run,
        /// so overrides must not depend on derived-class fields.
        /// </summary>
        protected DtaPart(IEnumerable<Block> blocks)
        {
            var def = new List<Block>();

            while (def.Count < this.MaxBlockNumber)
            {
                def.Add(null);
            }

            foreach (var block in blocks)
            {
                if (block == null)
                {
                    throw new ArgumentException("Blocks cannot be null");
                }

                var blockIndexString = block.GetStringAt(0, 2);
                
                // The one-based number becomes a zero-based slot, so 03 lands in slot 2. A
                // repeated number overwrites the earlier block, and 00 gives -1, which the list
                // indexer rejects with ArgumentOutOfRangeException.
                var blockIndex = int.Parse(blockIndexString, CultureInfo.InvariantCulture) - 1;

                if (blockIndex >= def.Count)
                {
                    throw new ArgumentException("Block + " + blockIndex + " is out of range");
                }
                
                def[blockIndex] = block;
            }

            // With a minimum of 3 and a maximum of 5, slots 0 to 2 must be filled and slots 3 and
            // 4 may stay null.
            for (var i = 0; i < this.MinBlockNumber; i++)
            {
                if (def[i] == null)
                {
                    throw new ArgumentException("Block " + i + " is missing");
                }
            }

            this.blocks = def.AsReadOnly();
        }

        protected abstract int MinBlockNumber
        {
            get;
        }

        protected abstract int MaxBlockNumber
        {
            get;
        }
        
        protected string GetStringAt(int blockIndex, int index, int length)
        {
            var block = this.blocks[blockIndex];
            
            // An optional block that was never supplied reads as null instead of throwing.
            if (block == null)
            {
                return null;
            }
            
            return block.GetStringAt(index, length);
        }

        /// <summary>
        /// Lines are consecutive fixed-width runs: index 2, length 24 and four lines read from
        /// chars 2, 26, 50 and 74. Being an iterator, this reads nothing until it is enumerated;
        /// lines that Tools.Converter.IsNullOrWhiteSpace accepts are skipped, and the others are
        /// right-trimmed.
        /// </summary>
        protected IEnumerable<string> GetStringsAt(int blockIndex, int index, int nbLines, int length)
        {
            var block = this.blocks[blockIndex];
            
            if (block == null)
            {
                yield break;
            }

            for (var i = 0; i < nbLines; i++)
            {
                var currentCharIndex = index + i * length;
                
                var line = this.GetStringAt(blockIndex, currentCharIndex, length);
                
                if (!Tools.Converter.IsNullOrWhiteSpace(line))
                {
                    yield return line.TrimEnd();
                }
            }
        }
	}
}
