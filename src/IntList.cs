using System;

/// <summary>
/// Growable list of ints that holds the codes and extra-bit counts of a deflate block.
/// </summary>
internal sealed class IntList
{
	private int[] items = new int[256];

	public int Count { get; private set; }

	public int this[int index]
	{
		get
		{
			return items[index];
		}
	}

	public void Add(int value)
	{
		if (Count == items.Length)
		{
			Array.Resize(ref items, items.Length * 2);
		}
		items[Count++] = value;
	}
}
