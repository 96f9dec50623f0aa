using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

public class RecordTests
{
	// Builds a reply in the layout RecordSetReader reads: row count, header length, "NAME#KIND#..." header,
	// then each row as its length followed by length-prefixed values.
	internal static byte[] Reply(string[] names, int[] kinds, params string[][] rows)
	{
		var header = new List<string>();
		for (int i = 0; i < names.Length; i++) { header.Add(names[i]); header.Add(kinds[i].ToString()); }
		var stream = new MemoryStream();
		var writer = new BinaryWriter(stream);
		byte[] headerBytes = Encoding.UTF8.GetBytes(string.Join("#", header));
		writer.Write(rows.Length);
		writer.Write(headerBytes.Length);
		writer.Write(headerBytes);
		foreach (string[] row in rows)
		{
			var body = new MemoryStream();
			var bodyWriter = new BinaryWriter(body);
			foreach (string value in row) { byte[] bytes = Encoding.UTF8.GetBytes(value); bodyWriter.Write(bytes.Length); bodyWriter.Write(bytes); }
			writer.Write((int)body.Length);
			writer.Write(body.ToArray());
		}
		return stream.ToArray();
	}

	// The writer's header: names and kinds, each pair and each name from its kind parted by the
	// hidden separator, every piece parted by TextBuilder's own separator.
	static string Header(params string[] namesAndKinds)
	{
		var pieces = new List<string>();
		for (int i = 0; i < namesAndKinds.Length; i++)
		{
			if (i != 0) pieces.Add(StringResolver.Get(55692));
			pieces.Add(namesAndKinds[i]);
		}
		return string.Join(StringResolver.Get(55785), pieces);
	}

	[Fact]
	public void WriterLaysOutHeaderAndLengthPrefixedRow()
	{
		var writer = new RecordWriter();
		writer.DeclareText("act", "Go");
		writer.DeclareInt32("num", 42);
		byte[] data = writer.ToFlagBytes(true);

		var reader = new BinaryReader(new MemoryStream(data));
		Assert.Equal(1, reader.ReadInt32());
		string header = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
		Assert.Equal(Header("ACT", "1", "NUM", "3"), header);
		int rowLength = reader.ReadInt32();
		Assert.Equal(4 + 2 + 4 + 2, rowLength);
		Assert.Equal("Go", Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32())));
		Assert.Equal("42", Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32())));
		Assert.Equal(data.Length, (int)reader.BaseStream.Position);
	}

	[Fact]
	public void WriterSerializedTwiceKeepsOneRow()
	{
		var writer = new RecordWriter("act", "Go");
		byte[] first = writer.Serialize();
		byte[] second = writer.Serialize();
		Assert.Equal(first, second);
		Assert.Equal(1, BitConverter.ToInt32(second, 0));
	}

	[Fact]
	public void WriterPacksSeveralRowsAndRejectsUnknownOrUnsetFields()
	{
		var writer = new RecordWriter();
		writer.Declare("code", RecordWriter.FieldKind.String);
		writer.SetText("code", "A");
		writer.Pack();
		writer.SetText("CODE", null);
		writer.Pack();
		Assert.Equal(2, writer.BlockCount);
		Assert.Equal(2, BitConverter.ToInt32(writer.Serialize(), 0));

		var ex = Assert.Throws<Exception>(() => writer.SetText("other", "x"));
		Assert.Equal(StringResolver.Get(56027) + "OTHER" + StringResolver.Get(56009), ex.Message);
		Assert.Throws<Exception>(() => writer.SetBytes("other", new byte[1]));

		var unset = new RecordWriter();
		unset.Declare("code", RecordWriter.FieldKind.String);
		Assert.Throws<NullReferenceException>(() => unset.Pack());
		Assert.Empty(new RecordWriter().ToFlagBytes(true));
	}

	[Fact]
	public void ReaderReadsRowsWithTypedGetters()
	{
		byte[] data = Reply(new[] { "CODE", "QTY", "SMALL", "PRICE", "WHEN", "SPAN", "BIG" }, new[] { 1, 3, 2, 5, 7, 9, 3 },
			new[] { "A1", "12", "3", "4.50", "2024;5;6;7;8;9", "1;2;3", "9000000000" },
			new[] { "B2", "x", "", "bad", "2024;5", "", "" });
		var reader = new RecordSetReader(data);

		Assert.True(reader.MoveNext());
		Assert.Equal("A1", reader.GetText("code"));
		Assert.Equal(12, reader.GetInt32("QTY"));
		Assert.Equal((short)3, reader.GetInt16("small"));
		Assert.Equal((byte)3, reader.GetByte("small"));
		Assert.Equal(4.50m, reader.GetDecimal("price"));
		Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), reader.GetDateTime("when"));
		Assert.Equal(new TimeSpan(1, 2, 3), reader.GetTimeSpan("span"));
		Assert.Equal(9000000000L, reader.GetInt64("big"));
		Assert.Equal(Encoding.UTF8.GetBytes("A1"), reader.GetBytes("code"));

		Assert.True(reader.MoveNext());
		Assert.Equal(0, reader.GetInt32("qty"));
		Assert.Equal(0m, reader.GetDecimal("price"));
		Assert.Equal(DalveRa.Classi.DataOra.Blank, reader.GetDateTime("when"));
		Assert.Equal(TimeSpan.Zero, reader.GetTimeSpan("span"));
		Assert.False(reader.MoveNext());
	}

	[Fact]
	public void ReaderAnswersUnknownNamesWithEmptyValues()
	{
		var reader = new RecordSetReader(Reply(new[] { "FLAG" }, new[] { 6 }, new[] { "1" }));
		Assert.True(reader.MoveNext());
		Assert.True(reader.GetFlag("flag"));
		Assert.Equal("", reader.GetText("missing"));
		Assert.Empty(reader.GetBytes("missing"));
		Assert.False(reader.GetFlag("missing"));
		Assert.False(new RecordSetReader(Reply(new[] { "FLAG" }, new[] { 6 })).MoveNext());
	}

	[Fact]
	public void ReaderRejectsBadLengths()
	{
		byte[] badHeader = Reply(new[] { "A" }, new[] { 1 }, new[] { "x" });
		BitConverter.GetBytes(badHeader.Length).CopyTo(badHeader, 4);
		Assert.Throws<FormatException>(() => new RecordSetReader(badHeader));

		byte[] badValue = Reply(new[] { "A" }, new[] { 1 }, new[] { "x" });
		BitConverter.GetBytes(1000).CopyTo(badValue, badValue.Length - 5);
		var reader = new RecordSetReader(badValue);
		Assert.Throws<FormatException>(() => reader.MoveNext());
	}
}
