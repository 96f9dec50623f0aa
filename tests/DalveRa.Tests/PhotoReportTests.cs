#pragma warning disable CS0612, CS0618
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Android.Widget;
using AndroidHost;
using DalveRa;
using DalveRa.Classi;
using SkiaSharp;
using Xunit;

public class PhotoReportTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private readonly ImageAttachFragment page = new ImageAttachFragment(5);

	public PhotoReportTests()
	{
		WizardHostActivity.Start();
		SessionState.Author = "drv";
		SessionState.ScreenWidth = 1080;
		SessionState.ScreenHeight = 2340;
		ConfigStore.Items = new List<ConfigStore.ConfigEntry>();
		SessionState.MenuEntries.Clear();
		SessionState.MenuEntries.Add(new SessionState.MenuEntry { Kind = SessionState.Category.Other, Label = "U1", Hint = "Dock" });
		AppFlow.Units = new List<AppFlow.ItemInfo>
		{
			new AppFlow.ItemInfo
			{
				Number = 5, Code = "C5", Description = "Pallet",
				Codes = { new AppFlow.CodeInfo { Code = "B1", Description = "Bracket", Operator = "op", Date = new DateTime(2026, 3, 5, 14, 30, 0) } },
			},
		};
	}

	public void Dispose()
	{
		SessionState.MenuEntries.Clear();
		AppFlow.Units = new List<AppFlow.ItemInfo>();
		ConfigStore.Items = new List<ConfigStore.ConfigEntry>();
		Host.Reset();
		server.Dispose();
	}

	private static void Require(ConfigStore.OptionLevel level)
	{
		ConfigStore.Items = new List<ConfigStore.ConfigEntry> { new ConfigStore.ConfigEntry { Key = "drv", SignatureMode = level, PhotoMode = level } };
	}

	private void Open()
	{
		Host.Run(() => FragmentNavigator.ShowFragment(page));
	}

	private static void ChooseLocation()
	{
		Host.Tap(Resource.Id.btnUbicazioneStaffa);
		Host.TapRow(Resource.Id.listView, 0);
	}

	private static void Sign()
	{
		Host.Tap(Resource.Id.btnSign);
		Host.Draw(Resource.Id.firmaNominativo, new PointF(10, 10), new PointF(50, 40));
		Host.TypeText(Resource.Id.nominativo, "Rossi");
		Host.Tap(Resource.Id.salva_button);
	}


	[Fact]
	public void AFullReportReachesTheServerWithItsLocationReasonSignatureAndPhotos()
	{
		Require(ConfigStore.OptionLevel.Secondary);
		Open();

		ChooseLocation();
		Host.Tap(Resource.Id.btnMotivazioneStaffa);
		Host.TypeText(Resource.Id.notes_text, "bent bracket");
		Host.Tap(Resource.Id.notes_save);
		Sign();
		Host.Tap(Resource.Id.btnPhotoStaffa);
		Host.Tap(Resource.Id.btnPhotoStaffa);
		string[] photos = Host.Output.Where(line => line.StartsWith("[camera] photo -> ")).Select(line => line.Substring(18)).ToArray();
		Assert.Equal(2, photos.Length);
		Assert.Contains("U1", page.View.FindViewById<TextView>(Resource.Id.txtStaffe).Text);

		Host.Tap(Resource.Id.btnInviaStaffa);

		ServerStandIn.Sent sent = server.LastRequest();
		Assert.Equal(StringResolver.Get(43162), sent[43514]);
		Assert.Equal("5", sent[43482]);
		Assert.Equal("U1", sent[43150]);
		Assert.Equal("bent bracket", sent[43205]);
		Assert.Equal("Rossi", sent[43245]);
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, Convert.FromBase64String(sent[43579]).Take(2));
		string[] sentPhotos = sent[43038].Split(StringResolver.Get(43031));
		Assert.Equal(2, sentPhotos.Length);
		Assert.All(sentPhotos, photo => Assert.Equal(640, Android.Graphics.BitmapFactory.DecodeStream(new MemoryStream(Convert.FromBase64String(photo))).Width));
		Assert.False(page.IsAdded);
		foreach (string photo in photos) File.Delete(photo);
	}

	[Fact]
	public void EachMissingPieceIsRefusedWithItsMessage()
	{
		Require(ConfigStore.OptionLevel.Secondary);
		Open();

		Host.Tap(Resource.Id.btnInviaStaffa);
		Assert.True(WizardTests.MessageShown("NOT FOUND:ubicazione non valorizzata"));

		ChooseLocation();
		Host.Tap(Resource.Id.btnPhotoStaffa);
		Host.Tap(Resource.Id.image_remove);
		Host.Tap(Resource.Id.btnInviaStaffa);
		Assert.True(WizardTests.MessageShown("NOT FOUND:foto non valorizzate"));

		Host.Tap(Resource.Id.btnPhotoStaffa);
		Host.Tap(Resource.Id.btnInviaStaffa);
		Assert.True(WizardTests.MessageShown("NOT FOUND:firma non valorizzata"));

		Assert.Empty(server.RequestFiles);
		Assert.True(page.IsAdded);
	}

	[Fact]
	public void OfflineTheReportIsSavedToAFile()
	{
		Host.Settings.Connected = false;
		List<string> earlier = FileRW.GetFiles("*" + StringResolver.Get(43020));
		Open();
		ChooseLocation();

		Host.Tap(Resource.Id.btnInviaStaffa);

		Assert.Empty(server.RequestFiles);
		string saved = FileRW.GetFiles("*" + StringResolver.Get(43020)).Except(earlier).Single();
		Dictionary<string, JsonElement> row = ServerStandIn.Decode(File.ReadAllBytes(saved))[0];
		Assert.Equal("U1", row[StringResolver.Get(43150)].ToString());
		Assert.False(page.IsAdded);
		File.Delete(saved);
	}

	[Fact]
	public void TheCodesListShowsTheUnitsDatedCodes()
	{
		CodeListFragment codes = new CodeListFragment(5);
		Host.Run(() => FragmentNavigator.ShowFragment(codes));

		ListView list = codes.View.FindViewById<ListView>(Resource.Id.lstFotoStaffa);
		for (int i = 0; i < 100 && list.ChildCount == 0; i++)
		{
			Thread.Sleep(20);
			Host.WaitIdle();
		}

		Assert.Equal("C5 Pallet", codes.View.FindViewById<TextView>(Resource.Id.txtLocationName).Text);
		Assert.Equal(1, list.ChildCount);
		Assert.Equal(new[] { "B1", "Bracket", "op" + StringResolver.Get(37906) + "05-03-2026 14:30" },
			new[] { Resource.Id.two_line_code, Resource.Id.two_line_description, Resource.Id.two_line_detail }.Select(id => list.GetChildAt(0).FindViewById<TextView>(id).Text));
	}

	[Fact]
	public void ThumbnailsAreTurnedUprightByTheirExifOrientation()
	{
		SKBitmap picture = new SKBitmap(64, 32);
		using (SKCanvas canvas = new SKCanvas(picture))
		{
			canvas.Clear(SKColors.Blue);
			canvas.DrawRect(0, 0, 64, 16, new SKPaint { Color = SKColors.Red });
		}
		byte[] jpeg = picture.Encode(SKEncodedImageFormat.Jpeg, 95).ToArray();
		byte[] exif = { 0xFF, 0xE1, 0, 34, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0, (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8, 0, 1, 1, 18, 0, 3, 0, 0, 0, 1, 0, 6, 0, 0, 0, 0, 0, 0 };
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
		File.WriteAllBytes(path, jpeg.Take(2).Concat(exif).Concat(jpeg.Skip(2)).ToArray());

		MemoryStream png = new MemoryStream();
		path.GetThumbnail(96, 96).Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, png);
		SKBitmap pixels = SKBitmap.Decode(png.ToArray());
		Assert.Equal((96, 96), (pixels.Width, pixels.Height));
		Assert.True(pixels.GetPixel(10, 48).Blue > 200 && pixels.GetPixel(86, 48).Red > 200);
		File.Delete(path);
	}
}
