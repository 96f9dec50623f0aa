/*
 * Compresses the bytes written to a write-only stream into deflate-style blocks and writes them to
 * an underlying stream. DeflateStreamWriter gathers small writes in an 8192-byte buffer and hands
 * full buffers, or large writes in pieces of at most MaxBlockSize, to
 * DeflateBlockEncoder.CompressChunk. The encoder has MatchFinder turn each chunk into a
 * BlockBuffer of literal and length/distance records. MatchFinder keeps earlier input in a
 * SlidingWindow and finds candidate positions through a HashChain, so matches can reach back into
 * previous chunks. The encoder then compares the estimated stored, fixed and dynamic costs and
 * emits the cheapest through BitWriter, which keeps a partial byte between blocks. Callers write,
 * may flush, and must dispose to emit the final block.
 */
using System;
using System.IO;

/// <summary>
/// Deflate style compression built from a buffering output stream,
/// a block encoder, a match finder and a bit writer.
/// </summary>
[Obsolete]
internal sealed class DeflateCompression
{
    #region Stream helper class DeflateStreamWriter

    /// <summary>
    /// Implements an output stream filter for compressing data in the
    /// deflate compression format.
    /// </summary>
    public sealed class DeflateStreamWriter : Stream, IDisposable
    {
        #region constructors
        ///	<summary>
        /// Creates a new output stream that closes the underlying stream when disposed.
        ///	</summary>
        public DeflateStreamWriter(Stream stream) : this(stream, false)
        {
        }

        ///	<summary>
        /// Creates a new output stream.
        ///	</summary>
        /// <param name="stream">the output stream for writing compressed data.</param>
        ///	<param name="leaveStreamOpen">
        ///	if true original stream stays open when this stream is disposed.
        ///	</param>
        public DeflateStreamWriter(Stream stream, bool leaveStreamOpen)
        {
            // The encoder writes to the same stream, so compressed output goes straight to the
            // caller's stream. The one-argument constructor passes false, so that form closes the
            // stream on dispose.
            this.stream = stream;
            this.leaveStreamOpen = leaveStreamOpen;
            isClosed = false;
            outputBuffer = new byte[outputBufferSize];
            encoder = new DeflateBlockEncoder(stream);
        }

        #endregion

        /// <summary>
        /// Gets the stream that receives the compressed data.
        /// </summary>
        public Stream BaseStream
        {
            get
            {
                return stream;
            }
        }

        #region Stream overrides
        /// <summary>
        /// Gets value indicating if this stream can seek;
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets value indicating if this stream can be reader.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets value indicating if this stream can be written to.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the length of the stream in bytes.
        /// The stream always has a zero length.
        /// </summary>
        public override long Length
        {
            get
            {
                return 0L;
            }
        }

        /// <summary>
        /// Gets or sets the position within the current stream.
        /// Always returns zero.  Attempts to set position are ignored.
        /// </summary>
        public override long Position
        {
            get
            {
                return 0L;
            }
            set
            {
            }
        }

        /// <summary>
        /// Sets the current position of this stream to the given value.
        /// Does nothing and returns zero!
        /// </summary>
        /// <param name='offset'>The point relative to origin to begin seeking from.</param>
        /// <param name='origin'>Specifies the beginning, the end or the current position as a reference point for offset, using a value of type SeekOrigin.</param>
        /// <returns>Returns zero!</returns>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            return 0L;
        }

        /// <summary>
        /// Sets the length of the this stream to the given value.
        /// Does nothing!
        /// </summary>
        /// <param name='value'>The new stream length.</param>
        public override void SetLength(long value)
        {
        }
        #endregion

        /// <summary>
        /// Write and Flush call this first. Dispose sets isClosed, so later calls throw instead of
        /// using the released buffer and encoder.
        /// </summary>
        private void CheckClosed()
        {
            if (isClosed)
            {
                throw new InvalidOperationException("Stream is closed.");
            }
        }

        #region Stream read/write methods
        /// <summary>
        /// This stream does not support read operations; nothing is read.
        /// </summary>
        /// <returns>Always zero.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return 0; // system requires that one overrides it
        }

        /// <summary>
        /// Writes a sequence of bytes to the stream and advances the current
        /// position by the same number of bytes.
        /// </summary>
        /// <param name="buffer">the data to be written.</param>
        /// <param name="offset">the start offset in the data.</param>
        /// <param name="count">the number of bytes that are written.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Order is kept by always compressing buffered bytes before any new bytes. Writes of
            // 8192 bytes or more skip the buffer. Smaller writes are copied in, and a buffer that
            // becomes full is compressed at once, so the buffer never stays full between calls. A
            // count of zero copies nothing.
            CheckClosed();
            // If the new bytes would not fit, the pending bytes are compressed first. For example,
            // 8000 buffered plus a 500-byte write compresses the 8000, then buffers the 500.
            if (outputBufferOccupiedSize + count > outputBufferSize)
            {
                InternalFlush();
            }
            // Large writes are cut into MaxBlockSize pieces, each compressed as a non-final block.
            // For example, count 70000 gives chunks of 32768, 32768 and 4464.
            if (count >= outputBufferSize)
            {
                int copiedBytes = 0;
                // The test is strictly greater, so a remainder of exactly MaxBlockSize goes
                // through the single call after the loop. A 32768-byte write therefore makes one
                // call.
                while (count - copiedBytes > DeflateBlockEncoder.MaxBlockSize)
                {
                    encoder.CompressChunk(buffer, offset + copiedBytes, DeflateBlockEncoder.MaxBlockSize, false);
                    copiedBytes += DeflateBlockEncoder.MaxBlockSize;
                }
                encoder.CompressChunk(buffer, offset + copiedBytes, count - copiedBytes, false);
                return;
            }
            // The copy always fits here: either the earlier flush emptied the buffer and count is
            // below 8192, or occupied plus count is at most 8192.
            Array.Copy(buffer, offset, outputBuffer, outputBufferOccupiedSize, count);
            outputBufferOccupiedSize += count;
            // For example, 8000 buffered plus 192 fills the buffer exactly and compresses it right
            // away.
            if (outputBufferOccupiedSize == outputBufferSize)
            {
                InternalFlush();
            }
        }

        private void InternalFlush()
        {
            // The buffered bytes become one non-final block. The base stream itself is not flushed
            // here.
            if (outputBufferOccupiedSize > 0)
            {
                encoder.CompressChunk(outputBuffer, 0, outputBufferOccupiedSize, false);
                outputBufferOccupiedSize = 0;
            }
        }

        /// <summary>
        /// Clears all buffers for this stream and causes any buffered data to be written.
        /// </summary>
        public override void Flush()
        {
            // After compressing pending bytes, Flush writes a non-final stored-type header
            // followed by the 16-bit StoredLengthMask value. This ends on a byte boundary, and
            // then the base stream is flushed. Every call adds this marker, even when nothing was
            // buffered.
            CheckClosed();
            if (outputBufferOccupiedSize > 0)
            {
                InternalFlush();
            }
            encoder.WriteBlockHeader(true, false);
            BaseStream.Flush();
        }

        private void Finish()
        {
            // Buffered bytes become the final block. With an empty buffer, a final fixed-code
            // block holding only the symbol-256 code is written instead, so the output always ends
            // with a block marked final.
            if (outputBufferOccupiedSize > 0)
            {
                encoder.CompressChunk(outputBuffer, 0, outputBufferOccupiedSize, true);
                return;
            }
            encoder.WriteBlockHeader(false, true);
        }

        /// <summary>
        /// Finish writing the stream and close it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Finishing runs when this is closed or disposed. isClosed makes a second call skip
            // it, and later Write or Flush calls throw InvalidOperationException.
            if (isClosed == false)
            {
                Finish();
                // Releasing these makes the object unusable after Finish. CheckClosed keeps later
                // calls from reaching the nulls.
                outputBuffer = null;
                encoder = null;
                // The stream is closed only when the writer owns it, meaning leaveStreamOpen was
                // false.
                if (!leaveStreamOpen)
                {
                    stream.Close();
                    stream = null;
                }
                isClosed = true;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Instance Fields
        /// <summary>
        /// Shared with the encoder. It is set to null after dispose when the writer owned it.
        /// </summary>
        Stream stream;

        /// <summary>
        /// <see langword="true"/> if underlying stream should be left open.
        /// </summary>
        bool leaveStreamOpen;

        bool isClosed;

        /// <summary>
        /// Holds the bit position and match history across all chunks, so one writer must use one
        /// encoder for its whole life.
        /// </summary>
        DeflateBlockEncoder encoder;

        byte[] outputBuffer;

        /// <summary>
        /// Number of valid bytes at the front of outputBuffer. Between calls it stays in the range
        /// 0 to 8191.
        /// </summary>
        int outputBufferOccupiedSize;

        const int outputBufferSize = 8192;
        #endregion
    }
    #endregion

    /// <summary>
    /// Encodes chunks of data as stored, fixed code or dynamic code blocks.
    /// </summary>
    public sealed class DeflateBlockEncoder
    {
        /// <summary>
        /// Largest piece DeflateStreamWriter.Write passes to CompressChunk in one call.
        /// MatchFinder's window sliding relies on chunks being no larger than this.
        /// </summary>
        public const int MaxBlockSize = 32768;

        /// <summary>
        /// Width of the block-type field that follows the one-bit final flag. StoredBlockHeader,
        /// FixedBlockHeader and DynamicBlockHeader are the values written into it.
        /// </summary>
        public const int HeaderBits = 3;
        /// <summary>
        /// XORed with a block's byte count to form the 16-bit field written after a stored header.
        /// </summary>
        public const int StoredLengthMask = 56119;
        public const int StoredBlockHeader = 3;
        public const int FixedBlockHeader = 6;
        public const int DynamicBlockHeader = 2;

        /// <summary>
        /// The BitWriter and WriteRaw both write to this stream, so pending bits must be flushed
        /// before any raw bytes are written.
        /// </summary>
        private Stream stream;
        private BitWriter writer;
        private MatchFinder finder;

        public Stream BaseStream
        {
            get
            {
                return stream;
            }
        }

        public DeflateBlockEncoder(Stream stream)
        {
            this.stream = stream;
            writer = new BitWriter(stream);
            finder = new MatchFinder();
        }

        /// <summary>
        /// The codes list holds two kinds of record. A literal or symbol 256 takes one entry. A
        /// match takes four entries: length code, length extra value, distance code and distance
        /// extra value. For each match, extras holds two entries, the bit counts of those extra
        /// values. Any entry above 256 is read as the start of a match record.
        /// </summary>
        internal void CountFrequencies(BlockBuffer block, out int[] literalFrequencies, out int[] distanceFrequencies, out int extraBits)
        {
            literalFrequencies = new int[286];
            distanceFrequencies = new int[30];
            extraBits = 0;
            int codeIndex = 0;
            int extraIndex = 0;
            while (codeIndex < block.codes.Count)
            {
                int code = block.codes[codeIndex];
                if (code > 256)
                {
                    literalFrequencies[code]++;
                    distanceFrequencies[block.codes[codeIndex + 2]]++;
                    codeIndex += 4;
                    // Adds the extra-bit counts of both halves of the match. For example, 1 length
                    // bit and 3 distance bits add 4 to extraBits.
                    extraBits = extraBits + (block.extras[extraIndex] + block.extras[extraIndex + 1]);
                    extraIndex += 2;
                }
                else
                {
                    literalFrequencies[code]++;
                    codeIndex++;
                }
            }
        }

        public void WriteBlockHeader(bool stored, bool isFinal)
        {
            // Writes an empty block. The stored form writes the 16-bit StoredLengthMask field and
            // no data. The fixed form writes only the code at FixedLiteralCodes[256].
            writer.Output(isFinal);
            if (stored)
            {
                // Stored headers are padded to a byte boundary before their 16-bit field, so that
                // field is always written as two whole bytes.
                writer.WriteBits(StoredBlockHeader, HeaderBits);
                writer.FlushBits();
                writer.WriteBits(StoredLengthMask, 16);
            }
            else
            {
                writer.WriteBits(FixedBlockHeader, HeaderBits);
                IntPair endOfBlock = DeflateTables.FixedLiteralCodes[256];
                writer.WriteReversedBits(endOfBlock.First, endOfBlock.Second);
            }
            // A final block pads the last partial byte with zero bits, so nothing is left in the
            // bit buffer.
            if (isFinal)
            {
                writer.FlushBits();
            }
        }

        public void WriteStoredBlock(byte[] buffer, int offset, int count, bool isFinal)
        {
            // Writes a whole stored block. After FlushBits, the 16 bits fill two bytes exactly, so
            // the bit buffer is empty when the raw bytes go straight to the stream.
            writer.Output(isFinal);
            writer.WriteBits(StoredBlockHeader, HeaderBits);
            writer.FlushBits();
            // count is at most 32768, so the XOR result fits in 16 bits. The ushort cast keeps the
            // low 16 bits.
            int storedLength = count ^ StoredLengthMask;
            writer.WriteBits((ushort)storedLength, 16);
            WriteRaw(buffer, offset, count);
        }

        public void CompressChunk(byte[] buffer, int offset, int count, bool isFinal)
        {
            // Tokenizing also adds the chunk to the match history. The history is kept even when a
            // stored block is chosen.
            BlockBuffer block = finder.Tokenize(buffer, offset, count);
            // Symbol 256 is added before counting, so its frequency is 1 and it receives a code in
            // every table.
            block.AddEndOfBlock();

            int[] literalFrequencies;
            int[] distanceFrequencies;
            int extraBits;
            CountFrequencies(block, out literalFrequencies, out distanceFrequencies, out extraBits);
            int[] literalLengths = DeflateTables.CodeLengths(literalFrequencies);
            int[] distanceLengths = DeflateTables.CodeLengths(distanceFrequencies);

            // Estimates a stored block as (4 + count) bytes, in bits, plus padding that depends on
            // the current bit position.
            int storedCost = (4 + count) * 8;
            // BitsToByteBoundary is the number of free bits in the current byte. For example,
            // bitCount 5 gives 3, which adds 0. bitCount 0 gives 0, which adds 5. bitCount 1 gives
            // 7, which adds 4.
            if (writer.BitsToByteBoundary >= 3)
            {
                storedCost += writer.BitsToByteBoundary - 3;
            }
            else
            {
                storedCost += 5 + writer.BitsToByteBoundary;
            }

            // The same extraBits total is added to both the dynamic and the fixed costs. The
            // dynamic cost here leaves out the tree description.
            int dynamicCost = DeflateTables.CodedBits(literalLengths, literalFrequencies) + DeflateTables.CodedBits(distanceLengths, distanceFrequencies) + extraBits;
            int fixedCost = DeflateTables.FixedCodedBits(literalFrequencies, distanceFrequencies) + extraBits;
            // If dynamic coding already loses without its tree cost, TreeCost is not computed at
            // all.
            bool skipDynamic = fixedCost <= dynamicCost || storedCost <= dynamicCost;
            if (!skipDynamic)
            {
                int dynamicTotal = dynamicCost + TreeCost(literalLengths, distanceLengths);
                // With the tree description added, dynamic coding must be strictly cheaper than
                // both other forms to be chosen.
                skipDynamic = fixedCost <= dynamicTotal || storedCost <= dynamicTotal;
            }
            // On a tie between stored and fixed cost, the fixed form wins.
            bool useStored = storedCost < fixedCost;

            writer.Output(isFinal);
            // Stored is used only when dynamic was rejected and stored beats fixed. Fixed is used
            // when dynamic was rejected otherwise. Dynamic is used when it won both comparisons.
            if (useStored && skipDynamic)
            {
                writer.WriteBits(StoredBlockHeader, HeaderBits);
                writer.FlushBits();
                int storedLength = count ^ StoredLengthMask;
                writer.WriteBits(storedLength, 16);
                writer.FlushBits();
                // The raw bytes come from the caller's buffer. Tokenize has copied the same bytes
                // into the window, so the output matches what later matches refer to.
                WriteRaw(buffer, offset, count);
            }
            else
            {
                IntPair[] literalCodes;
                IntPair[] distanceCodes;
                if (skipDynamic)
                {
                    // Fixed blocks use the predefined tables, so no tree description is written.
                    writer.WriteBits(FixedBlockHeader, HeaderBits);
                    literalCodes = DeflateTables.FixedLiteralCodes;
                    distanceCodes = DeflateTables.FixedDistanceCodes;
                }
                else
                {
                    // The tree description must come before the block's symbols, because the
                    // canonical codes built next are the codes that description implies.
                    writer.WriteBits(DynamicBlockHeader, HeaderBits);
                    WriteTrees(literalLengths, distanceLengths);
                    literalCodes = DeflateTables.CanonicalCodes(literalLengths);
                    distanceCodes = DeflateTables.CanonicalCodes(distanceLengths);
                }
                EncodeBlock(block, literalCodes, distanceCodes);
            }
            // Only the final block pads its last byte. Non-final blocks leave their partial byte
            // for the next block to continue.
            if (isFinal)
            {
                writer.FlushBits();
            }
        }

        public void Reset()
        {
            // Dropping the MatchFinder clears both window and chain, so later chunks cannot match
            // earlier data.
            finder = new MatchFinder();
        }

        private void EncodeBlock(BlockBuffer block, IntPair[] literalCodes, IntPair[] distanceCodes)
        {
            // Walks the same record layout CountFrequencies reads. codeIndex moves over codes, and
            // extraIndex moves over extras, advancing one step for each code-and-value pair of a
            // match.
            int codeIndex = 0;
            int extraIndex = 0;
            while (codeIndex < block.codes.Count)
            {
                int code = block.codes[codeIndex];
                // Literals and symbol 256 are single entries. Their codes are reversed because
                // BitWriter emits the least significant bit first, while extra values are written
                // unreversed.
                if (code <= 256)
                {
                    IntPair literal = literalCodes[code];
                    writer.WriteReversedBits(literal.First, literal.Second);
                    codeIndex++;
                    continue;
                }

                IntPair pair = literalCodes[code];
                writer.WriteReversedBits(pair.First, pair.Second);
                // An extra value is written only when its bit count is nonzero, so codes that need
                // no extra bits add nothing after the code.
                if (block.extras[extraIndex] > 0)
                {
                    writer.WriteBits(block.codes[codeIndex + 1], block.extras[extraIndex]);
                }
                codeIndex += 2;
                extraIndex++;

                pair = distanceCodes[block.codes[codeIndex]];
                writer.WriteReversedBits(pair.First, pair.Second);
                if (block.extras[extraIndex] > 0)
                {
                    writer.WriteBits(block.codes[codeIndex + 1], block.extras[extraIndex]);
                }
                codeIndex += 2;
                extraIndex++;
            }
        }

        private void WriteRaw(byte[] buffer, int offset, int count)
        {
            // Writes past the BitWriter. Every caller flushes the bit buffer first, so the bytes
            // land on a byte boundary.
            BaseStream.Write(buffer, offset, count);
        }

        private void WriteTrees(int[] literalLengths, int[] distanceLengths)
        {
            // Counts how often each of the 19 code-length symbols is used in the run-length form
            // of both tables.
            int[] codeLengthFrequencies = new int[19];

            int literalCount = 286;
            // Trailing zero lengths are trimmed, but at least 257 literal lengths and 1 distance
            // length are kept, matching the minimums the 5-bit count headers encode.
            while (literalCount > 257 && literalLengths[literalCount - 1] == 0)
            {
                literalCount--;
            }
            int distanceCount = 30;
            while (distanceCount > 1 && distanceLengths[distanceCount - 1] == 0)
            {
                distanceCount--;
            }

            int[] allLengths = new int[literalCount + distanceCount];
            Array.Copy(literalLengths, 0, allLengths, 0, literalCount);
            Array.Copy(distanceLengths, 0, allLengths, literalCount, distanceCount);
            // The two tables are joined before run-length encoding, so a run can continue across
            // their boundary. Symbols 16 and up are followed by one entry holding their repeat
            // value, which the loop skips.
            int[] encoded = DeflateTables.RunLengthEncode(allLengths, 0, allLengths.Length);
            for (int i = 0; i < encoded.Length; i++)
            {
                codeLengthFrequencies[encoded[i]]++;
                if (encoded[i] >= 16)
                {
                    i++;
                }
            }

            // A limit argument of 7 is passed because each code-length length is written in a
            // 3-bit field.
            int[] codeLengthLengths = DeflateTables.CodeLengths(codeLengthFrequencies, 7);
            int[] order = DeflateTables.CodeLengthOrder;
            int codeLengthCount = 19;
            // Lengths are stored in CodeLengthOrder, so trailing zeros in that order are dropped.
            // At least 4 are kept, since the 4-bit header stores the count minus 4.
            while (codeLengthCount > 4 && codeLengthLengths[order[codeLengthCount - 1]] == 0)
            {
                codeLengthCount--;
            }

            // Each count is written minus its minimum. For example, 270 literal lengths give a
            // header of 13, and 19 code-length lengths give 15.
            int literalHeader = literalCount - 257;
            int distanceHeader = distanceCount - 1;
            int codeLengthHeader = codeLengthCount - 4;
            IntPair[] codeLengthCodes = DeflateTables.CanonicalCodes(codeLengthLengths);
            writer.WriteBits(literalHeader, 5);
            writer.WriteBits(distanceHeader, 5);
            writer.WriteBits(codeLengthHeader, 4);
            for (int i = 0; i < codeLengthCount; i++)
            {
                writer.WriteBits(codeLengthLengths[order[i]], 3);
            }

            // Repeat symbols are followed by their repeat value, written with
            // RepeatExtraBits(symbol) bits.
            for (int i = 0; i < encoded.Length; i++)
            {
                int symbol = encoded[i];
                IntPair code = codeLengthCodes[symbol];
                writer.WriteReversedBits(code.First, code.Second);
                if (symbol >= 16)
                {
                    i++;
                    writer.WriteBits(encoded[i], DeflateTables.RepeatExtraBits(symbol));
                }
            }
        }

        private int TreeCost(int[] literalLengths, int[] distanceLengths)
        {
            // Estimates the bits of the tree description. Unlike WriteTrees, it run-length encodes
            // the literal and distance tables separately, so runs are not joined across them.
            int[] codeLengthFrequencies = new int[19];
            int repeatBits = 0;

            int literalCount = 286;
            while (literalCount > 257 && literalLengths[literalCount - 1] == 0)
            {
                literalCount--;
            }
            int[] literalEncoded = DeflateTables.RunLengthEncode(literalLengths, 0, literalCount);
            for (int i = 0; i < literalEncoded.Length; i++)
            {
                codeLengthFrequencies[literalEncoded[i]]++;
                if (literalEncoded[i] >= 16)
                {
                    repeatBits += DeflateTables.RepeatExtraBits(literalEncoded[i]);
                    i++;
                }
            }

            int distanceCount = 30;
            while (distanceCount > 1 && distanceLengths[distanceCount - 1] == 0)
            {
                distanceCount--;
            }
            int[] distanceEncoded = DeflateTables.RunLengthEncode(distanceLengths, 0, distanceCount);
            for (int i = 0; i < distanceEncoded.Length; i++)
            {
                codeLengthFrequencies[distanceEncoded[i]]++;
                if (distanceEncoded[i] >= 16)
                {
                    repeatBits += DeflateTables.RepeatExtraBits(distanceEncoded[i]);
                    i++;
                }
            }

            int[] codeLengthLengths = DeflateTables.CodeLengths(codeLengthFrequencies);
            int codeLengthCost = DeflateTables.CodedBits(codeLengthFrequencies, codeLengthLengths);
            int[] order = DeflateTables.CodeLengthOrder;
            int codeLengthCount = 19;
            while (codeLengthCount > 4 && codeLengthLengths[order[codeLengthCount - 1]] == 0)
            {
                codeLengthCount--;
            }
            int codeLengthHeader = codeLengthCount - 4;
            // 14 is the 5 + 5 + 4 header bits. (codeLengthHeader + 4) * 3 is three bits for each
            // code-length length kept. For example, 15 kept lengths add 45 bits.
            return 14 + (codeLengthHeader + 4) * 3 + codeLengthCost + repeatBits;
        }
    }

    private sealed class CompressionSettings
    {
        public static readonly CompressionSettings Default;

        public int GoodLength;
        public int MaxLazy;
        public int NiceLength;
        public int MaxChain;

        static CompressionSettings()
        {
            // GoodLength quarters the chain limit once a match this long is found. A match shorter
            // than MaxLazy is checked against a longer one starting a byte later. NiceLength stops
            // the search, and a value of 0 or less disables matching. MaxChain caps the candidates
            // visited.
            Default = new CompressionSettings { GoodLength = 8, MaxLazy = 32, NiceLength = 128, MaxChain = 256 };
        }
    }

    private sealed class MatchFinder
    {
        /// <summary>
        /// The window holds recent input that matches can refer to. The chain indexes the same
        /// bytes by position.
        /// </summary>
        private SlidingWindow window;
        private HashChain chain;
        private CompressionSettings settings;
        /// <summary>
        /// Window index of the first byte not yet inserted into or skipped in the chain. Bytes
        /// before it are already accounted for in chain positions.
        /// </summary>
        private int hashedCount;

        internal CompressionSettings Settings
        {
            get
            {
                return settings;
            }
        }

        internal MatchFinder() : this(CompressionSettings.Default)
        {
        }

        internal MatchFinder(CompressionSettings settings)
        {
            this.settings = settings;
            // The capacity is 65536 and sliding keeps 32768 bytes. Because chunks are at most
            // 32768 bytes, a slide always leaves room for the next chunk.
            window = new SlidingWindow(65536);
            chain = new HashChain(32768);
            hashedCount = 0;
        }

        public void Append(byte[] buffer, int offset, int count)
        {
            // Adds history without tokenizing, using the same sliding rule as Tokenize.
            if (window.Count + count > window.Capacity)
            {
                // Keeps the last 32768 bytes. For example, Count 40000 with a 30000-byte chunk
                // exceeds 65536, so shift is 7232.
                int shift = window.Count - 32768;
                window.Slide(shift);
                // Shifted-out bytes that were never hashed are skipped in the chain. This keeps
                // one chain position per window byte, so chain distances stay equal to window
                // distances.
                if (hashedCount < shift)
                {
                    chain.Skip(shift - hashedCount);
                    hashedCount = 0;
                }
                else
                {
                    hashedCount -= shift;
                }
            }
            window.Write(buffer, offset, count);
        }

        public BlockBuffer Tokenize(byte[] buffer, int offset, int count)
        {
            if (window.Count + count > window.Capacity)
            {
                int shift = window.Count - 32768;
                window.Slide(shift);
                if (hashedCount < shift)
                {
                    chain.Skip(shift - hashedCount);
                    hashedCount = 0;
                }
                else
                {
                    hashedCount -= shift;
                }
            }

            // start is the window index of the chunk's first byte. Match positions in the result
            // are relative to it.
            int start = window.Count;
            window.Write(buffer, offset, count);
            // Bytes left unhashed by the previous call, such as its last two bytes or appended
            // data, are inserted before new matching begins.
            if (hashedCount < start)
            {
                chain.InsertRange(window.Buffer, hashedCount, start - hashedCount);
            }

            BlockBuffer block;
            // FindMatches writes hashedCount through its out parameter. This records where hashing
            // stopped for the next call.
            if (Settings.NiceLength > 0)
            {
                block = FindMatches(chain, window.Buffer, start, count, out hashedCount);
            }
            else
            {
                block = LiteralsOnly(window.Buffer, start, count);
            }
            return block;
        }

        private BlockBuffer LiteralsOnly(byte[] data, int start, int length)
        {
            BlockBuffer block = new BlockBuffer();
            for (int i = 0; i < length; i++)
            {
                block.AddLiteral(data[start + i]);
            }
            return block;
        }

        private BlockBuffer FindMatches(HashChain hashChain, byte[] data, int start, int length, out int hashedTo)
        {
            // Greedy matching with a one-step lazy check. Each position is either coded as a
            // literal and inserted into the chain, or begins a match whose first byte is inserted
            // while the rest are skipped.
            BlockBuffer block = new BlockBuffer();
            MatchInfo? pending = null;
            int i = 0;
            // Hashing reads three bytes, so matching stops two bytes before the end. The remaining
            // bytes become literals after the loop.
            while (i < length - 2)
            {
                HashChain.MatchCursor cursor = hashChain.FindMatch(data, start + i);
                // A pending match from the lazy check is used even when no cursor is found at this
                // position.
                if (cursor != null || pending != null)
                {
                    MatchInfo match;
                    if (pending != null)
                    {
                        match = pending.Value;
                        pending = null;
                    }
                    else
                    {
                        match = FindLongest(data, start, length, i, cursor, 3);
                    }

                    bool take = match.Length >= 3;
                    // Checks one position ahead only if a 3-byte hash fits there and the match is
                    // shorter than MaxLazy. A longer match at i + 1 turns byte i into a literal
                    // and carries the match forward as pending.
                    if (take && i < length - 3 && match.Length < settings.MaxLazy)
                    {
                        HashChain.MatchCursor next = hashChain.FindMatch(data, start + i + 1);
                        if (next != null)
                        {
                            MatchInfo nextMatch = FindLongest(data, start, length, i + 1, next, match.Length + 1);
                            if (nextMatch.Length > match.Length)
                            {
                                pending = nextMatch;
                                take = false;
                            }
                        }
                    }

                    if (take)
                    {
                        // match.Position holds the candidate's start relative to the block, so i
                        // minus it gives the backward distance. For example, i = 10
                        // and a candidate at -5 (earlier window data) give 15.
                        block.AddMatch(i - match.Position, match.Length);
                        // Only the match's first byte is hashed. For example, a 5-byte match at i
                        // = 10 inserts position 10, moves i to 15 and skips 4 chain positions.
                        hashChain.Insert(data, start + i);
                        i += match.Length;
                        hashChain.Skip(match.Length - 1);
                        continue;
                    }
                }
                block.AddLiteral(data[start + i]);
                hashChain.Insert(data, start + i);
                i++;
            }

            // Points just past the last position inserted or skipped. If the chunk has fewer than
            // 3 bytes, it equals start.
            hashedTo = start + i;
            for (; i < length; i++)
            {
                block.AddLiteral(data[start + i]);
            }
            return block;
        }

        private MatchInfo FindLongest(byte[] data, int start, int length, int position, HashChain.MatchCursor cursor, int minLength)
        {
            // Walks chain candidates from nearest to farthest, up to MaxChain steps, and returns
            // the longest match found. Position is relative to start and is -1 when no candidate
            // was compared.
            int chainLimit = settings.MaxChain;
            int bestLength = 0;
            int bestPosition = -1;
            int steps = 0;
            // A candidate can only beat the current best if it matches at index probe, so that
            // single byte is tested first to reject most candidates quickly.
            int probe = minLength - 1;
            int current = start + position;

            while (cursor.MoveNext())
            {
                int matchLength = 0;
                // Negative values refer to earlier chunks still held in the window.
                int candidatePosition = position - cursor.Distance;
                // Stops once probe reaches the chunk's end, because no candidate could then be
                // long enough.
                if (position + probe >= length)
                {
                    break;
                }
                int candidate = start + candidatePosition;
                if (data[candidate + probe] == data[current + probe])
                {
                    // Matches are capped at 258 bytes and at the end of the chunk.
                    while (matchLength < 258 && position + matchLength < length
                        && data[candidate + matchLength] == data[current + matchLength])
                    {
                        matchLength++;
                    }
                    // On equal length, the farther candidate found later replaces the earlier one.
                    if (matchLength >= bestLength)
                    {
                        bestLength = matchLength;
                        probe = matchLength;
                        bestPosition = candidatePosition;
                        if (bestLength >= settings.NiceLength)
                        {
                            break;
                        }
                    }
                    // Each matching candidate quarters the limit while the best is at least
                    // GoodLength. For example, 256 becomes 64 and then 16.
                    if (bestLength >= settings.GoodLength)
                    {
                        chainLimit >>= 2;
                    }
                }
                // Every visited candidate counts toward the limit, including ones the probe
                // rejects.
                if (++steps >= chainLimit)
                {
                    break;
                }
            }
            return new MatchInfo { Length = bestLength, Position = bestPosition };
        }

        private struct MatchInfo
        {
            /// <summary>
            /// Start of the match source relative to the block start. It may be negative.
            /// </summary>
            public int Position;
            public int Length;
        }
    }

    private sealed class HashChain
    {
        /// <summary>
        /// Marks a head bucket that has no entry.
        /// </summary>
        private const int EmptySlot = 65535;

        private int size;
        /// <summary>
        /// Ring indexed by position modulo size. Each entry is the distance back to the previous
        /// position with the same hash, or 0 for none.
        /// </summary>
        private ushort[] links;
        /// <summary>
        /// Most recent absolute position for each of the 256 hash values.
        /// </summary>
        private int[] heads;
        /// <summary>
        /// Count of inserted and skipped bytes. It is the position the next Insert takes.
        /// </summary>
        private int position;

        internal HashChain(int size)
        {
            this.size = size;
            links = new ushort[this.size];
            heads = new int[256];
            for (int i = 0; i < 256; i++)
            {
                heads[i] = EmptySlot;
            }
        }

        internal void ResetHead()
        {
            // Clears heads and position. The links are left as they are.
            position = 0;
            for (int i = 0; i < 256; i++)
            {
                heads[i] = EmptySlot;
            }
        }

        internal MatchCursor FindMatch(byte[] data, int offset)
        {
            // Returns a cursor at the nearest earlier position with the same hash, or null if the
            // bucket is empty or too far back.
            int hash = Hash(data, offset);
            if (heads[hash] == EmptySlot)
            {
                return null;
            }
            if (position - heads[hash] > size)
            {
                return null;
            }
            return new MatchCursor(this, position - heads[hash]);
        }

        internal void Insert(byte[] data, int offset)
        {
            int hash = Hash(data, offset);
            // Records the link to the previous same-hash position, but only if it is within size.
            // Otherwise 0, which ends the chain.
            int slot = position % size;
            if (heads[hash] != EmptySlot && position - heads[hash] < size)
            {
                links[slot] = (ushort)(position - heads[hash]);
            }
            else
            {
                links[slot] = 0;
            }
            heads[hash] = position;

            position++;
            // Subtracting a multiple of size keeps position modulo size unchanged, so ring slots
            // still line up. For example, 16777216 with size 32768 rebases by 16744448 to 32768.
            // Heads older than rebase become 0.
            if (position >= 16777216)
            {
                int rebase = position - size;
                rebase -= rebase % size;
                for (int i = 0; i < heads.Length; i++)
                {
                    if (heads[i] >= rebase)
                    {
                        heads[i] -= rebase;
                    }
                    else
                    {
                        heads[i] = 0;
                    }
                }
                position -= rebase;
            }
        }

        internal void InsertRange(byte[] data, int offset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Insert(data, offset + i);
            }
        }

        internal void Skip(int count)
        {
            // Advances position without writing links or heads.
            position += count;
        }

        private static int Hash(byte[] data, int offset)
        {
            // Sums three bytes modulo 256. Different triples can share a hash, for example 97 + 98
            // + 99 = 294 gives 38, which is why FindLongest compares the actual bytes.
            return (byte)(data[offset] + data[offset + 1] + data[offset + 2]);
        }

        internal sealed class MatchCursor
        {
            private HashChain owner;
            private int distance;
            /// <summary>
            /// 0 before the first MoveNext, 1 while following links, 2 once exhausted.
            /// </summary>
            private int state;

            internal int Distance
            {
                get
                {
                    return distance;
                }
            }

            internal MatchCursor(HashChain owner, int distance)
            {
                this.owner = owner;
                this.distance = distance;
            }

            internal bool MoveNext()
            {
                // The first call yields the starting distance unchanged. Later calls add link
                // steps.
                if (state == 0)
                {
                    state = 1;
                    return true;
                }
                if (state == 1)
                {
                    // position - distance is the candidate's absolute position. Its slot holds the
                    // step to the next older candidate. The walk stops at 0 or beyond size.
                    ushort step = owner.links[(owner.position - distance) % owner.size];
                    if (step != 0)
                    {
                        distance += step;
                        if (distance <= owner.size)
                        {
                            return true;
                        }
                    }
                    state = 2;
                }
                return false;
            }
        }
    }

    private sealed class SlidingWindow
    {
        private int capacity;
        private byte[] buffer;
        private int count;

        public byte[] Buffer
        {
            get
            {
                return buffer;
            }
        }

        public int Capacity
        {
            get
            {
                return capacity;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
        }

        public SlidingWindow(int capacity)
        {
            this.capacity = capacity;
            buffer = new byte[capacity];
            count = 0;
        }

        public void Write(byte[] data, int offset, int length)
        {
            // There is no capacity check. MatchFinder slides the window first so the data fits.
            Array.Copy(data, offset, buffer, count, length);
            count += length;
        }

        public void Slide(int shift)
        {
            // Moves the last Count - shift bytes to the front, which drops the oldest shift bytes.
            Array.Copy(buffer, shift, buffer, 0, Count - shift);
            count -= shift;
        }

        public void Clear()
        {
            // Only resets the count. Old bytes stay in the buffer.
            count = 0;
        }
    }

    /// <summary>
    /// Holds the literal, length and distance codes of one block.
    /// </summary>
    public sealed class BlockBuffer
    {
        /// <summary>
        /// Number of input bytes the records cover: one per literal and length per match. Symbol
        /// 256 adds nothing.
        /// </summary>
        internal int count;
        internal IntList codes = new IntList();
        internal IntList extras = new IntList();

        public void AddLiteral(byte value)
        {
            codes.Add(value);
            count++;
        }

        /// <summary>
        /// Appends the four code entries and two bit counts that CountFrequencies and EncodeBlock
        /// read in this same order.
        /// </summary>
        public void AddMatch(int distance, int length)
        {
            int lengthCode, lengthExtra, lengthExtraBits;
            DeflateTables.LengthCode(length, out lengthCode, out lengthExtra, out lengthExtraBits);
            int distanceCode, distanceExtra, distanceExtraBits;
            DeflateTables.DistanceCode(distance, out distanceCode, out distanceExtra, out distanceExtraBits);
            codes.Add(lengthCode);
            codes.Add(lengthExtra);
            extras.Add(lengthExtraBits);
            codes.Add(distanceCode);
            codes.Add(distanceExtra);
            extras.Add(distanceExtraBits);
            count += length;
        }

        internal void AddEndOfBlock()
        {
            codes.Add(256);
        }
    }

    private sealed class BitWriter
    {
        /// <summary>
        /// Holds fewer than 8 pending bits between calls. The lowest bit is emitted first.
        /// </summary>
        private uint bitBuffer;
        private int bitCount;
        private Stream stream;

        internal Stream BaseStream
        {
            get
            {
                return stream;
            }
        }

        internal int BitsToByteBoundary
        {
            get
            {
                // bitCount 0 gives 0, otherwise 8 - bitCount. For example, bitCount 3 gives 29 % 8
                // = 5.
                return (32 - bitCount) % 8;
            }
        }

        internal BitWriter(Stream stream)
        {
            this.stream = stream;
        }

        internal void Output(bool bit)
        {
            WriteBits(bit ? 1 : 0, 1);
        }

        internal void WriteBits(int value, int length)
        {
            // value must fit in length bits, because extra high bits would leak into bitBuffer. A
            // negative value throws OverflowException from the checked cast. Since bitCount stays
            // below 8, lengths up to 16 fit in 32 bits.
            uint bits = bitBuffer | checked((uint)value) << bitCount;
            int total = bitCount + length;
            // Emits each complete byte. For example, 3 pending bits 101 plus value 6 in 6 bits
            // gives 110101, so 0x35 is written and 1 bit stays pending.
            for (; total >= 8; total -= 8)
            {
                BaseStream.WriteByte((byte)bits);
                bits >>= 8;
            }
            bitBuffer = bits;
            bitCount = total;
        }

        internal void WriteReversedBits(int value, int length)
        {
            // Reverses the low length bits. For example, value 1 with length 3 becomes 4, turning
            // 001 into 100.
            int reversed = 0;
            for (int i = length - 1; i >= 0; i--)
            {
                reversed <<= 1;
                reversed |= value & 1;
                value >>= 1;
            }
            WriteBits(reversed, length);
        }

        internal void FlushBits()
        {
            // Writes the partial byte with its unused high bits zero, as long as callers keep each
            // value within its length.
            if (bitCount > 0)
            {
                BaseStream.WriteByte((byte)bitBuffer);
                bitBuffer = 0u;
                bitCount = 0;
            }
        }
    }
}
