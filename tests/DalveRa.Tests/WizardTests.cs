#pragma warning disable CS0612, CS0618
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidHost;
using DalveRa;
using DalveRa.Structs;
using Xunit;

/// <summary>
/// MainActivity with the app's content view and an empty first screen, without its start-up work.
/// </summary>
class WizardHostActivity : MainActivity
{
	public static WizardHostActivity Start()
	{
		Host.Reset();
		typeof(Host).GetField("appAssembly", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, typeof(Resource).Assembly);
		((List<Fragment>)typeof(FragmentNavigator).GetField("ListaStackFragment", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Host.Start(typeof(WizardHostActivity));
		return (WizardHostActivity)Host.CurrentActivity;
	}

	protected override void OnCreate(Bundle savedInstanceState)
	{
		SetContentView(Resource.Layout.main);
		Fragment first = new Fragment();
		FragmentManager.BeginTransaction().Add(Resource.Id.content, first).Commit();
		FragmentNavigator.Initialize(FragmentManager, first);
	}

	protected override void OnStart() { }
	protected override void OnResume() { }
	protected override void OnPause() { }
	protected override void OnStop() { }
	protected override void OnDestroy() { }
}

public class WizardTests : IDisposable
{
	private readonly List<string> results = new List<string>();
	private readonly string device = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dalvera-device-" + Guid.NewGuid().ToString("N"));

	public WizardTests()
	{
		WizardHostActivity.Start();
		Host.Settings.DataDir = device;
		SessionState.MenuEntries.Clear();
	}

	public void Dispose()
	{
		SessionState.MenuEntries.Clear();
		Host.Reset();
		System.IO.Directory.Delete(device, true);
	}

	private static void Menu(SessionState.Category kind, params string[] codes)
	{
		foreach (string code in codes)
			SessionState.MenuEntries.Add(new SessionState.MenuEntry { Kind = kind, Label = code, Hint = code + " text" });
	}

	private static void Open(Fragment page)
	{
		Host.Run(() => FragmentNavigator.ShowFragment(page));
	}

	// A message shows in OkMessageDialog, whose button closes it.
	internal static bool MessageShown(string end)
	{
		bool shown = Host.Describe().Contains(end + "\"");
		if (shown)
			Host.Tap(Resource.Id.prosegui_btn);
		return shown;
	}

	private static string Screen()
	{
		return Host.Describe();
	}

	[Fact]
	public void CodePickerOffersTheCategoryListAndHandsOnTheTappedCode()
	{
		Menu(SessionState.Category.Item, "A", "B");
		Menu(SessionState.Category.Header, "H");
		CodePickerFragment page = new CodePickerFragment("Stop 1", 2, 5, "", "B") { SelectionCallback = (back, code) => results.Add(back + " " + code) };
		Open(page);

		ListView list = page.View.FindViewById<ListView>(Resource.Id.wizard_list);
		Assert.Equal(new[] { "A text", "B text" }, Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<TextView>(Resource.Id.code_description).Text));
		Assert.True(list.GetChildAt(1).FindViewById<CheckBox>(Resource.Id.code_checked).Checked);

		Host.TapRow(Resource.Id.wizard_list, 0);
		Assert.True(list.GetChildAt(0).FindViewById<CheckBox>(Resource.Id.code_checked).Checked);
		Assert.False(list.GetChildAt(1).FindViewById<CheckBox>(Resource.Id.code_checked).Checked);
		Host.Tap(Resource.Id.wizard_select);
		Assert.Equal(new[] { "False A" }, results);
		Assert.False(page.IsAdded);
	}

	[Fact]
	public void CodeEntryRefusesAZeroQuantityAndSubmitsTheRowWithItsMarker()
	{
		Menu(SessionState.Category.Notes, "N1", "N2");
		CodeEntryFragment page = new CodeEntryFragment("Accessories", "Stop 1", 2, 5, false, StringResolver.Get(41168),
			"", "", 0, "", "", 0, "", "", 0, "", "", 0,
			"", "", "", "",
			"N1", "", 0, 0, "", "", 0, 0, "", "", 0, 0, "", "", 0, 0)
		{
			Submit = (partial, closed, n1, n2, n3, n4, c1, m1, q1, s1, c2, m2, q2, s2, c3, m3, q3, s3, c4, m4, q4, s4) => results.Add(partial + " " + c1 + " " + m1 + " " + q1 + " " + c2)
		};
		Open(page);

		Host.Tap(Resource.Id.wizard_select);
		Assert.True(MessageShown("NOT FOUND:" + StringResolver.Get(41215)));
		Assert.Empty(results);
		Assert.True(page.IsAdded);

		Host.TapRow(Resource.Id.code_spinner_1, 2);
		Host.TypeText(Resource.Id.code_quantity_1, "3");
		Host.Tap(Resource.Id.wizard_select);
		Assert.Equal(new[] { "False N2 " + StringResolver.Get(39568) + " 3 " }, results);
		Assert.False(page.IsAdded);
	}

	private SplitPaymentFragment OpenPayment()
	{
		SplitPaymentFragment page = new SplitPaymentFragment("Stop 1", 2, 5, "EUR", 100m, 5m, true, true, true, 0m, 0m, 0m) { Callback = (back, first, second, third) => results.Add(back + " " + first + " " + second + " " + third) };
		Open(page);
		return page;
	}

	private static void Pay(string first, string second, string third)
	{
		Host.TypeText(Resource.Id.AlreadyRideEditExtra, first);
		Host.TypeText(Resource.Id.ScotRideEditExtra, second);
		Host.TypeText(Resource.Id.CashRideExtra, third);
		Host.Tap(Resource.Id.RegistraRide);
	}

	[Fact]
	public void SplitPaymentRefusesPartsThatDoNotAddUpToTheAmount()
	{
		SplitPaymentFragment page = OpenPayment();

		Pay("50", "30", "10");
		Assert.True(MessageShown("NOT FOUND:Dorivevi_RegPayment"));
		Pay("50", "30", "30");
		Assert.True(MessageShown("NOT FOUND:Dorivevi_BackupPayment"));
		Assert.Empty(results);
		Assert.True(page.IsAdded);
	}

	[Fact]
	public void SplitPaymentHandsOnPartsWithinTheContribution()
	{
		SplitPaymentFragment page = OpenPayment();

		Pay("50", "30", "17");
		Assert.Equal(new[] { "False 50 30 17" }, results);
		Assert.False(page.IsAdded);
	}

	[Fact]
	public void PhotoStepTakesAndDropsPhotosAndNeedsOneWhenRequired()
	{
		List<Immagine> handed = null;
		ImageCaptureFragment page = new ImageCaptureFragment("Photo", "", "Stop 1", 2, 5, true, new List<Immagine>()) { ResultCallback = (back, images) => handed = images };
		Open(page);
		ListView list = page.View.FindViewById<ListView>(Resource.Id.lista_immagini_documenti);

		Host.Tap(Resource.Id.open_documento);
		Assert.Equal(1, list.ChildCount);
		Host.Tap(Resource.Id.image_remove);
		Assert.Equal(0, list.ChildCount);
		Host.Tap(Resource.Id.salva_button);
		Assert.True(MessageShown("NOT FOUND:" + StringResolver.Get(39170)));
		Assert.Null(handed);

		Host.Tap(Resource.Id.open_documento);
		Host.Tap(Resource.Id.salva_button);
		Assert.Single(handed);
		Assert.True(System.IO.File.Exists(handed[0].FileUri.Path));
		Assert.NotNull(handed[0].BmpThumbNail);
	}

	[Fact]
	public void PicturesAddedToTheWatchedFolderAreImportedOnceEach()
	{
		ImageCaptureFragment page = new ImageCaptureFragment("Photo", "", "Stop 1", 2, 5, true, new List<Immagine>());
		Open(page);
		ListView list = page.View.FindViewById<ListView>(Resource.Id.lista_immagini_documenti);
		string folder = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).Path, "DALVERA");
		System.IO.Directory.CreateDirectory(folder);
		void Picture(string name)
		{
			using System.IO.FileStream file = System.IO.File.Create(System.IO.Path.Combine(folder, name));
			Android.Graphics.Bitmap.CreateBitmap(8, 8, Android.Graphics.Bitmap.Config.Argb8888).Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, file);
		}
		void Tick()
		{
			typeof(ImageCaptureFragment).GetMethod("OnTimedEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, null });
			Host.WaitIdle();
		}

		// One picture replaces another between two ticks.
		Picture("a.jpg");
		Tick();
		System.IO.File.Delete(System.IO.Path.Combine(folder, "a.jpg"));
		Picture("b.jpg");
		Tick();
		Assert.Equal(2, list.ChildCount);

		// A file that is no picture stops the tick after a new picture was taken.
		Picture("c.jpg");
		System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "z.jpg"), "no picture");
		Tick();
		Tick();
		Assert.Equal(3, list.ChildCount);
	}

	[Fact]
	public void SignatureStepNeedsStrokesAndANameThenHandsOnTheDrawing()
	{
		string name = null;
		PointF[] points = null;
		Android.Graphics.Bitmap image = null;
		SignatureCaptureFragment page = new SignatureCaptureFragment("Stop 1", 2, 5, true, "", new PointF[0]) { SubmitCallback = (back, enteredName, enteredPoints, enteredImage) => { name = enteredName; points = enteredPoints; image = enteredImage; } };
		Open(page);

		Host.Tap(Resource.Id.salva_button);
		Assert.True(MessageShown("NOT FOUND:" + StringsMessage.firma_operatore_nofirma));
		Host.Draw(Resource.Id.firmaNominativo, new PointF(10, 10), new PointF(50, 40));
		Host.Tap(Resource.Id.salva_button);
		Assert.True(MessageShown("NOT FOUND:" + StringsMessage.inserisci_nominativo));
		Assert.Null(name);

		Host.TypeText(Resource.Id.nominativo, "Rossi");
		Host.Tap(Resource.Id.salva_button);
		Assert.Equal("Rossi", name);
		Assert.Equal(new[] { new PointF(10, 10), new PointF(50, 40) }, points);
		Assert.NotNull(image);
	}
}

public class WizardFlowTests : IDisposable
{
	private readonly ServerStandIn server = new ServerStandIn();
	private int finished;

	private readonly string device = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dalvera-device-" + Guid.NewGuid().ToString("N"));

	public WizardFlowTests()
	{
		WizardHostActivity.Start();
		Host.Settings.DataDir = device;
		SessionState.MenuEntries.Clear();
		SessionState.MenuEntries.Add(new SessionState.MenuEntry { Kind = SessionState.Category.Date, Label = "D1", Hint = "Delivered" });
		SessionState.MenuEntries.Add(new SessionState.MenuEntry { Kind = SessionState.Category.Notes, Label = "N1", Hint = "Pallet" });
		SessionState.Author = "OP";
		ConfigStore.Items = new List<ConfigStore.ConfigEntry> { new ConfigStore.ConfigEntry { Key = "OP", PaymentMode = ConfigStore.OptionLevel.Secondary, MaterialMode = ConfigStore.OptionLevel.Secondary, PackagingMode = ConfigStore.OptionLevel.Primary, FirstMode = ConfigStore.OptionLevel.Secondary } };
		AppFlow.ItemInfo unit = new AppFlow.ItemInfo { Number = 1, Code = "U1", Description = "Shop", OperationType = StringResolver.Get(53818), CashPayment = true, OtherPayment = true, DiscountPayment = true, Currency = "EUR", CashOnDelivery = 50m, Contribution = 5m, Code1 = "N1", Quantity1 = 2 };
		AppFlow.Units = new List<AppFlow.ItemInfo> { unit };
		AppFlow.Groups = new List<AppFlow.OrderGroup> { new AppFlow.OrderGroup { Key = "S1", Kind = StringResolver.Get(53766), Items = { unit } } };
	}

	public void Dispose()
	{
		SessionState.MenuEntries.Clear();
		ConfigStore.Items = new List<ConfigStore.ConfigEntry>();
		AppFlow.Reset();
		Host.Reset();
		server.Dispose();
		System.IO.Directory.Delete(device, true);
	}

	/// <summary>
	/// Every step of the normal flow for one unit: description, payment, two photo steps, the
	/// accessories, the signature, the code and the summary (eight steps).
	/// </summary>
	private void GoThroughTheWizard()
	{
		Host.Run(() => new PageEditor { Changed = () => finished++ }.BeginLoad(new List<short> { 1 }));
		Host.TapRow(Resource.Id.wizard_list, 0);
		Host.Tap(Resource.Id.wizard_select);
		Host.Tap(Resource.Id.CartaRide);
		Host.Tap(Resource.Id.open_documento);
		Host.Tap(Resource.Id.salva_button);
		Host.Tap(Resource.Id.salva_button);
		Host.Tap(Resource.Id.wizard_select);
		Host.Draw(Resource.Id.firmaNominativo, new PointF(10, 10), new PointF(50, 40));
		Host.TypeText(Resource.Id.nominativo, "Rossi");
		Host.Tap(Resource.Id.salva_button);
		Host.TypeText(Resource.Id.entry_value, "W7");
		Host.Tap(Resource.Id.wizard_select);
		Assert.Contains("Button #wizard_select", Host.Describe());
		Host.Tap(Resource.Id.wizard_select);
	}

	[Fact]
	public void TheWizardSubmitsTheDeliveryWithItsSignatureAndDocumentToTheServer()
	{
		GoThroughTheWizard();

		Assert.Equal(1, finished);
		Assert.True(AppFlow.GetItem(1).Checked);
		Assert.Single(server.RequestFiles, f => f.EndsWith("-" + StringResolver.Get(47681) + ".json"));
		ServerStandIn.Sent sent = server.LastRequest();
		Assert.Equal(new[] { "1", "D1", "50", "0", "W7", "Rossi", "0" }, new[] { 47170, 47231, 49584, 49603, 48185, 48178, 48175 }.Select(id => sent[id]));
		Assert.Equal(new[] { "0", "1" }, sent.Table(48580).EnumerateArray().Select(row => row.GetProperty("TIPO").ToString()));
	}

	[Fact]
	public void OfflineTheDeliveryIsStoredToAFile()
	{
		Host.Settings.Connected = false;
		GoThroughTheWizard();

		Assert.Equal(1, finished);
		Assert.True(AppFlow.GetItem(1).Checked);
		Assert.Empty(server.RequestFiles);
		string[] stored = System.IO.Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "*" + StringResolver.Get(49509));
		Assert.Single(stored);
		Assert.Equal("1", ServerStandIn.Decode(System.IO.File.ReadAllBytes(stored[0]))[0][StringResolver.Get(47170)].ToString());
	}
}
