using System.Collections.Generic;

/// <summary>
/// Deflate (RFC 1951) code tables and Huffman helpers used by DeflateCompression.
/// </summary>
internal static class DeflateTables
{
	/// <summary>Fixed literal/length codes; [256] is end of block.</summary>
	public static readonly IntPair[] FixedLiteralCodes;
	/// <summary>Fixed distance codes.</summary>
	public static readonly IntPair[] FixedDistanceCodes;
	/// <summary>Transmission order of the code-length code lengths.</summary>
	public static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

	private static readonly int[] lengthBase = new int[29];
	private static readonly int[] lengthExtra = new int[29];
	private static readonly int[] distanceBase = new int[30];
	private static readonly int[] distanceExtra = new int[30];

	static DeflateTables()
	{
		int[] fixedLengths = new int[288];
		for (int i = 0; i < 288; i++)
		{
			fixedLengths[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
		}
		FixedLiteralCodes = CanonicalCodes(fixedLengths);
		FixedDistanceCodes = new IntPair[30];
		for (int i = 0; i < 30; i++)
		{
			FixedDistanceCodes[i] = new IntPair { First = i, Second = 5 };
		}
		lengthBase[0] = 3;
		for (int i = 0; i < 29; i++)
		{
			lengthExtra[i] = i < 8 || i == 28 ? 0 : (i - 4) / 4;
			if (i > 0)
			{
				lengthBase[i] = lengthBase[i - 1] + (1 << lengthExtra[i - 1]);
			}
		}
		lengthBase[28] = 258;
		distanceBase[0] = 1;
		for (int i = 0; i < 30; i++)
		{
			distanceExtra[i] = i < 4 ? 0 : (i - 2) / 2;
			if (i > 0)
			{
				distanceBase[i] = distanceBase[i - 1] + (1 << distanceExtra[i - 1]);
			}
		}
	}

	/// <summary>Huffman code lengths of at most 15 bits for the given frequencies.</summary>
	public static int[] CodeLengths(int[] frequencies)
	{
		return CodeLengths(frequencies, 15);
	}

	/// <summary>Huffman code lengths of at most maxBits bits; unused symbols get 0.</summary>
	public static int[] CodeLengths(int[] frequencies, int maxBits)
	{
		int n = frequencies.Length;
		long[] weights = new long[2 * n];
		for (int i = 0; i < n; i++)
		{
			weights[i] = frequencies[i];
		}
		while (true)
		{
			int[] lengths = new int[n];
			int[] parent = new int[2 * n];
			PriorityQueue<int, long> queue = new PriorityQueue<int, long>();
			for (int i = 0; i < n; i++)
			{
				if (weights[i] > 0)
				{
					queue.Enqueue(i, weights[i] * 2 * n + i);
				}
			}
			if (queue.Count <= 1)
			{
				if (queue.Count == 1)
				{
					lengths[queue.Dequeue()] = 1;
				}
				return lengths;
			}
			int next = n;
			while (queue.Count > 1)
			{
				int left = queue.Dequeue();
				int right = queue.Dequeue();
				weights[next] = weights[left] + weights[right];
				parent[left] = next;
				parent[right] = next;
				queue.Enqueue(next, weights[next] * 2 * n + next);
				next++;
			}
			int[] depth = new int[2 * n];
			int longest = 0;
			for (int node = next - 2; node >= 0; node--)
			{
				if (node >= n || weights[node] > 0)
				{
					depth[node] = depth[parent[node]] + 1;
				}
				if (node < n && weights[node] > 0)
				{
					lengths[node] = depth[node];
					longest = System.Math.Max(longest, depth[node]);
				}
			}
			if (longest <= maxBits)
			{
				return lengths;
			}
			for (int i = 0; i < n; i++)
			{
				if (weights[i] > 0)
				{
					weights[i] = (weights[i] >> 1) | 1;
				}
			}
		}
	}

	/// <summary>Canonical codes for the given code lengths: First is the code, Second its length.</summary>
	public static IntPair[] CanonicalCodes(int[] lengths)
	{
		int[] lengthCount = new int[16];
		foreach (int length in lengths)
		{
			lengthCount[length]++;
		}
		lengthCount[0] = 0;
		int[] nextCode = new int[16];
		int code = 0;
		for (int bits = 1; bits < 16; bits++)
		{
			code = (code + lengthCount[bits - 1]) << 1;
			nextCode[bits] = code;
		}
		IntPair[] codes = new IntPair[lengths.Length];
		for (int i = 0; i < lengths.Length; i++)
		{
			if (lengths[i] > 0)
			{
				codes[i] = new IntPair { First = nextCode[lengths[i]]++, Second = lengths[i] };
			}
		}
		return codes;
	}

	/// <summary>Number of bits the symbols take with the given lengths and frequencies.</summary>
	public static int CodedBits(int[] lengths, int[] frequencies)
	{
		int total = 0;
		for (int i = 0; i < lengths.Length; i++)
		{
			total += lengths[i] * frequencies[i];
		}
		return total;
	}

	/// <summary>Number of bits the symbols take with the fixed codes.</summary>
	public static int FixedCodedBits(int[] literalFrequencies, int[] distanceFrequencies)
	{
		int total = 0;
		for (int i = 0; i < literalFrequencies.Length; i++)
		{
			total += FixedLiteralCodes[i].Second * literalFrequencies[i];
		}
		for (int i = 0; i < distanceFrequencies.Length; i++)
		{
			total += FixedDistanceCodes[i].Second * distanceFrequencies[i];
		}
		return total;
	}

	/// <summary>
	/// Run-length codes for count code lengths from start: 0-15 as they are, 16 (repeat the
	/// previous 3-6 times), 17 (3-10 zeros) and 18 (11-138 zeros), each of these three followed
	/// by its extra-bits value.
	/// </summary>
	public static int[] RunLengthEncode(int[] lengths, int start, int count)
	{
		List<int> encoded = new List<int>();
		int end = start + count;
		for (int i = start; i < end;)
		{
			int length = lengths[i];
			int run = 1;
			while (i + run < end && lengths[i + run] == length)
			{
				run++;
			}
			i += run;
			if (length != 0)
			{
				encoded.Add(length);
				run--;
			}
			while (run >= 3)
			{
				int take = System.Math.Min(run, length != 0 ? 6 : run >= 11 ? 138 : 10);
				int symbol = length != 0 ? 16 : take >= 11 ? 18 : 17;
				encoded.Add(symbol);
				encoded.Add(take - (symbol == 18 ? 11 : 3));
				run -= take;
			}
			for (; run > 0; run--)
			{
				encoded.Add(length);
			}
		}
		return encoded.ToArray();
	}

	/// <summary>Extra-bit count of the code-length symbols 16, 17 and 18.</summary>
	public static int RepeatExtraBits(int symbol)
	{
		return symbol == 16 ? 2 : symbol == 17 ? 3 : 7;
	}

	/// <summary>Length code (257-285), extra value and extra-bit count of a match length of 3-258.</summary>
	public static void LengthCode(int length, out int code, out int extra, out int extraBits)
	{
		int index = 28;
		while (lengthBase[index] > length)
		{
			index--;
		}
		code = 257 + index;
		extra = length - lengthBase[index];
		extraBits = lengthExtra[index];
	}

	/// <summary>Distance code (0-29), extra value and extra-bit count of a distance of 1-32768.</summary>
	public static void DistanceCode(int distance, out int code, out int extra, out int extraBits)
	{
		int index = 29;
		while (distanceBase[index] > distance)
		{
			index--;
		}
		code = index;
		extra = distance - distanceBase[index];
		extraBits = distanceExtra[index];
	}
}
