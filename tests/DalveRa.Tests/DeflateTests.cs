#pragma warning disable CS0612
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;
using Encoder = DeflateCompression.DeflateBlockEncoder;

public class DeflateTests
{
	// DeflateCompression writes RFC 1951 Huffman data under its own block headers (BFINAL, then
	// three bits: 3 stored, 6 fixed, 2 dynamic; a stored length is one 16-bit count ^ 56119).
	// ToRfc1951 rewrites just those headers so that System.IO.Compression inflates the rest.
	static byte[] Compress(params byte[][] writes)
	{
		MemoryStream output = new MemoryStream();
		using (DeflateCompression.DeflateStreamWriter writer = new DeflateCompression.DeflateStreamWriter(output, true))
		{
			foreach (byte[] data in writes)
			{
				if (data == null)
				{
					writer.Flush();
				}
				else
				{
					writer.Write(data, 0, data.Length);
				}
			}
		}
		return output.ToArray();
	}

	static byte[] Inflate(byte[] compressed)
	{
		using DeflateStream inflater = new DeflateStream(new MemoryStream(ToRfc1951(compressed)), CompressionMode.Decompress);
		MemoryStream result = new MemoryStream();
		inflater.CopyTo(result);
		return result.ToArray();
	}

	static byte[] ToRfc1951(byte[] input)
	{
		int inBit = 0;
		List<bool> bits = new List<bool>();
		int Read(int n)
		{
			int value = 0;
			for (int i = 0; i < n; i++, inBit++)
			{
				value |= ((input[inBit >> 3] >> (inBit & 7)) & 1) << i;
			}
			return value;
		}
		void Put(int value, int n)
		{
			for (int i = 0; i < n; i++)
			{
				bits.Add(((value >> i) & 1) != 0);
			}
		}
		int Copy(int n)
		{
			int value = Read(n);
			Put(value, n);
			return value;
		}
		Dictionary<(int, int), int> Table(int[] lengths)
		{
			Dictionary<(int, int), int> table = new Dictionary<(int, int), int>();
			for (int length = 1, code = 0; length < 16; length++, code <<= 1)
			{
				for (int symbol = 0; symbol < lengths.Length; symbol++)
				{
					if (lengths[symbol] == length)
					{
						table[(length, code++)] = symbol;
					}
				}
			}
			return table;
		}
		int Decode(Dictionary<(int, int), int> table)
		{
			int code = 0;
			for (int length = 1; ; length++)
			{
				code = code << 1 | Copy(1);
				if (table.TryGetValue((length, code), out int symbol))
				{
					return symbol;
				}
				Assert.True(length < 15, "bad Huffman code");
			}
		}
		bool final;
		do
		{
			final = Copy(1) == 1;
			int type = Read(3);
			Dictionary<(int, int), int> literals, distances;
			if (type == Encoder.StoredBlockHeader)
			{
				Put(0, 2);
				inBit = (inBit + 7) & ~7;
				Put(0, (8 - bits.Count % 8) % 8);
				int count = Read(16) ^ Encoder.StoredLengthMask;
				Put(count, 16);
				Put(~count, 16);
				for (int i = 0; i < count; i++)
				{
					Copy(8);
				}
				continue;
			}
			if (type == Encoder.FixedBlockHeader)
			{
				Put(1, 2);
				literals = Table(Enumerable.Range(0, 288).Select(s => s < 144 ? 8 : s < 256 ? 9 : s < 280 ? 7 : 8).ToArray());
				distances = Table(Enumerable.Repeat(5, 30).ToArray());
			}
			else
			{
				Assert.Equal(Encoder.DynamicBlockHeader, type);
				Put(2, 2);
				int literalCount = Copy(5) + 257, distanceCount = Copy(5) + 1, codeLengthCount = Copy(4) + 4;
				int[] codeLengthLengths = new int[19];
				int[] order = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };
				for (int i = 0; i < codeLengthCount; i++)
				{
					codeLengthLengths[order[i]] = Copy(3);
				}
				Dictionary<(int, int), int> codeLengths = Table(codeLengthLengths);
				int[] lengths = new int[literalCount + distanceCount];
				for (int i = 0; i < lengths.Length;)
				{
					int symbol = Decode(codeLengths);
					int repeat = symbol < 16 ? 1 : symbol == 16 ? 3 + Copy(2) : symbol == 17 ? 3 + Copy(3) : 11 + Copy(7);
					int value = symbol < 16 ? symbol : symbol == 16 ? lengths[i - 1] : 0;
					for (int r = 0; r < repeat; r++)
					{
						lengths[i++] = value;
					}
				}
				literals = Table(lengths.Take(literalCount).ToArray());
				distances = Table(lengths.Skip(literalCount).ToArray());
			}
			for (int symbol = Decode(literals); symbol != 256; symbol = Decode(literals))
			{
				if (symbol > 256)
				{
					int code = symbol - 257;
					Copy(code < 8 || code == 28 ? 0 : (code - 4) / 4);
					int distance = Decode(distances);
					Copy(distance < 4 ? 0 : (distance - 2) / 2);
				}
			}
		}
		while (!final);
		byte[] output = new byte[(bits.Count + 7) / 8];
		for (int i = 0; i < bits.Count; i++)
		{
			output[i >> 3] |= (byte)((bits[i] ? 1 : 0) << (i & 7));
		}
		return output;
	}

	static byte[] Letters(int count, string alphabet, int seed)
	{
		Random random = new Random(seed);
		return Enumerable.Range(0, count).Select(_ => (byte)alphabet[random.Next(alphabet.Length)]).ToArray();
	}

	[Theory]
	[InlineData("random", Encoder.StoredBlockHeader)]
	[InlineData("short", Encoder.FixedBlockHeader)]
	[InlineData("skewed", Encoder.DynamicBlockHeader)]
	public void ChoosesTheCheapestBlockAndInflatesBack(string kind, int header)
	{
		byte[] data = kind == "random" ? new byte[2000] : kind == "short" ? Encoding.ASCII.GetBytes("Consegna effettuata") : Letters(6000, "aaaabbbccd e", 1);
		if (kind == "random")
		{
			new Random(2).NextBytes(data);
		}
		byte[] compressed = Compress(data);
		Assert.Equal(1, compressed[0] & 1);
		Assert.Equal(header, (compressed[0] >> 1) & 7);
		Assert.Equal(data, Inflate(compressed));
		if (kind == "skewed")
		{
			Assert.True(compressed.Length < data.Length / 2);
		}
	}

	[Fact]
	public void ClosingTheWriterWritesTheLastBlockAndClosesTheBaseStream()
	{
		byte[] data = Encoding.ASCII.GetBytes("Consegna effettuata");
		MemoryStream output = new MemoryStream();
		DeflateCompression.DeflateStreamWriter writer = new DeflateCompression.DeflateStreamWriter(output);
		writer.Write(data, 0, data.Length);
		writer.Close();
		Assert.False(output.CanWrite);
		Assert.Equal(data, Inflate(output.ToArray()));
	}

	[Fact]
	public void EmptyInputInflatesToNothing()
	{
		Assert.Empty(Inflate(Compress()));
	}

	[Fact]
	public void LongInputWithFlushSpansBlocksAndWindow()
	{
		byte[] text = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 4000).Select(i => "stop " + (i * 7919 % 1000) + " collo " + (i % 13) + "; ")));
		byte[] noise = new byte[40000];
		new Random(3).NextBytes(noise);
		byte[] data = text.Concat(noise).Concat(text).ToArray();
		int half = data.Length / 2;
		List<byte[]> writes = new List<byte[]>();
		for (int offset = 0; offset < half; offset += 3000)
		{
			writes.Add(data.Skip(offset).Take(Math.Min(3000, half - offset)).ToArray());
		}
		writes.Add(null);
		writes.Add(data.Skip(half).ToArray());
		byte[] compressed = Compress(writes.ToArray());
		Assert.Equal(data, Inflate(compressed));
		Assert.True(compressed.Length < data.Length - text.Length);
	}

	[Fact]
	public void DeferredMatchWhoseCandidateLeavesTheWindowIsStillUsedAtItsPlace()
	{
		// The match deferred from 'Q' to the '0' after it starts exactly 32768 bytes after the
		// second "2012...", so the next pass finds no chain head there.
		string alphabet = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOP";
		StringBuilder text = new StringBuilder("2" + alphabet + new string('z', 100));
		int head = text.Length;
		text.Append("2" + alphabet + new string('y', 800) + "Q01R");
		text.Append('y', head + 32768 - text.Length).Append("Q" + alphabet + "!!!!!!");
		byte[] data = Encoding.ASCII.GetBytes(text.ToString());
		Assert.Equal(data, Inflate(Compress(data)));
	}
}
