using System;
using DalveRa.Classi;
using Xunit;

public class HelperTests
{
	[Fact]
	public void DatesTellEnteredFromBlank()
	{
		Assert.False(DataOra.Blank.Immessa());
		Assert.False(DateTime.MinValue.IsValorizzata());
		Assert.Equal("", DataOra.Blank.ToStringDateTime());
		Assert.Equal("", DateTime.MinValue.ToShortDateTimeString());
		var when = new DateTime(2024, 2, 29, 13, 45, 10);
		Assert.True(when.Immessa());
		Assert.Equal(new DateTime(2024, 2, 29), when.OraInizio());
		Assert.Equal(new DateTime(2024, 2, 29), when.SoloData());
		Assert.Equal(new DateTime(2024, 2, 29, 23, 59, 59), when.OraFine());
		Assert.NotEqual("", when.ToStringDateTime());
	}

	[Fact]
	public void NumbersAndTextsParseOrFallBack()
	{
		Assert.Equal(-12, "-12".ToInt());
		Assert.Equal(0, "12x".ToInt());
		Assert.Equal(0, ((string)null).ToInt());
		Assert.Equal((short)0, "70000".ToShort());
		Assert.Equal(7, " 7".ToInt());
		Assert.Equal((byte)0, Dialogs.ParseByte("256"));
		Assert.Equal(1L << 40, Dialogs.ParseLong((1L << 40).ToString()));
		Assert.Equal(2.5m, 2.5m.ToString().ToDecimal());
		Assert.True("S".ToBool());
		Assert.True(" 1 ".ToBool());
		Assert.False("0".ToBool());
		Assert.False(((string)null).ToBool());
		Assert.False("  ".IsValorizzato());
		Assert.True("a".IsValorizzata());
		Assert.False(0.IsValorizzato());
		Assert.True((-1).IsValorizzata());
		Assert.Equal("No", false.ToStringSiNo());
	}

	[Fact]
	public void TextBuilderSeparatesOnlyNonEmptyPieces()
	{
		string sep = StringResolver.Get(55785);
		var text = new TextBuilder();
		text.Append("a");
		text.Append("");
		text.Append(null);
		text.AppendOptional("b", true);
		text.AppendText("c");
		Assert.Equal("ab" + sep + "c", text.Text);
		text.AppendLine("d");
		text.Append("e");
		Assert.Equal("ab" + sep + "c" + sep + "d" + Environment.NewLine + sep + "e", text.Text);
		text.Clear();
		text.AppendEscaped(null);
		Assert.Equal(StringResolver.Get(55356), text.Text);
	}
}
