using System.Collections.Generic;
using DalveRa.Classi;
using Xunit;

public class SessionRulesTests
{
	[Fact]
	public void BarcodeOfTheSessionsClientDecodes()
	{
		SessionState.Index = 12;
		Assert.True(DecodificaBarcodeViaggioSpedizioni.Decoder_IdCliente(3, " SP12.3.24.mi.70506 ", out short anno, out string filiale, out int numero));
		Assert.Equal(2024, anno);
		Assert.Equal("MI", filiale);
		Assert.Equal(705, numero);
	}

	[Theory]
	[InlineData("XP12.3.24.MI.70506")]
	[InlineData("SP12.3.24.MI.70507")]
	[InlineData("SP12.3.24.70506")]
	[InlineData("SP13.3.24.MI.70506")]
	[InlineData("SP12.4.24.MI.70506")]
	[InlineData("SP06")]
	public void BarcodeOfAnotherClientCompanyOrShapeIsRefused(string barcode)
	{
		SessionState.Index = 12;
		Assert.False(DecodificaBarcodeViaggioSpedizioni.Decoder_IdCliente(3, barcode, out short anno, out string filiale, out int numero));
		Assert.Equal(0, anno);
		Assert.Equal("", filiale);
		Assert.Equal(0, numero);
	}

	[Fact]
	public void OptionsAreLookedUpByUserByFilterOrFromTheFirstEntry()
	{
		List<ConfigStore.ConfigEntry> saved = ConfigStore.Items;
		try
		{
			ConfigStore.Items = new List<ConfigStore.ConfigEntry>();
			SessionState.Author = "U1";
			SessionState.Filter = "f1";
			Assert.Equal(ConfigStore.OptionLevel.None, ConfigStore.FindModeB());
			Assert.Equal(60, ConfigStore.FindShortV());
			Assert.Equal(90, ConfigStore.FindShortAa());
			Assert.Equal(1.0m, ConfigStore.FindDecimal());
			Assert.Equal(1L, ConfigStore.HasAnyEntry());

			ConfigStore.Items = new List<ConfigStore.ConfigEntry>
			{
				new ConfigStore.ConfigEntry { Key = "U0", FirstMode = ConfigStore.OptionLevel.Primary, IsVisible = true, ShortAa = 5 },
				new ConfigStore.ConfigEntry { Key = "U1", FirstMode = ConfigStore.OptionLevel.Secondary, ShortV = 15 },
				new ConfigStore.ConfigEntry { Key = "U1", FirstMode = ConfigStore.OptionLevel.Primary },
				new ConfigStore.ConfigEntry { Key = "F1", FlagW = true },
			};
			Assert.Equal(ConfigStore.OptionLevel.Secondary, ConfigStore.FindModeB());
			Assert.Equal(15, ConfigStore.FindShortV());
			Assert.True(ConfigStore.FindFlagW());
			Assert.True(ConfigStore.HasVisibleEntry());
			Assert.Equal(5, ConfigStore.FindShortAa());
			Assert.Equal(2L, ConfigStore.HasAnyEntry());

			SessionState.Author = "U9";
			Assert.Equal(ConfigStore.OptionLevel.None, ConfigStore.FindModeB());
			Assert.Equal(60, ConfigStore.FindShortV());
		}
		finally
		{
			ConfigStore.Items = saved;
		}
	}
}
