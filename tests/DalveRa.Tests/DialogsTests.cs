using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidHost;
using DalveRa.Structs;
using Xunit;

public class DialogHostActivity : Activity
{
	/// <summary>
	/// Starts this activity with the app's resources (the host takes them from the first activity's assembly).
	/// </summary>
	public static Activity Start()
	{
		Host.Reset();
		typeof(Host).GetField("appAssembly", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, typeof(Resource).Assembly);
		Host.Start(typeof(DialogHostActivity));
		return Host.CurrentActivity;
	}
}

public class DialogsTests
{
	private static Activity Open(DialogFragment dialog)
	{
		return Show(DialogHostActivity.Start(), dialog);
	}

	private static Activity Show(Activity activity, DialogFragment dialog)
	{
		Host.Run(() => dialog.Show(activity.FragmentManager, "dialog"));
		return activity;
	}

	private static bool Told(string text)
	{
		return Host.Output.Any(line => line.Contains(text)) || Host.Describe().Contains(text);
	}

	private static string Text(DialogFragment dialog, int id)
	{
		return dialog.View.FindViewById<TextView>(id).Text;
	}

	[Fact]
	public void InfoDialogShowsTitleAndMessageAndClosesOnlyThroughItsButton()
	{
		int confirmed = 0;
		DalveRa.InfoDialog dialog = new DalveRa.InfoDialog(null, "Title", "Long message") { OnConfirm = () => confirmed++ };
		Activity activity = Open(dialog);

		Assert.Equal("Title", Text(dialog, Resource.Id.textMessage));
		Assert.Equal("Long message", Text(dialog, Resource.Id.textDocName));
		Host.Back();
		Assert.True(dialog.Dialog.IsShowing);

		Host.Tap(Resource.Id.button1);
		Assert.Equal(1, confirmed);
		Assert.False(dialog.IsAdded);
	}

	[Fact]
	public void CodeSelectionDialogListsDescriptionsAndReportsTheTappedCode()
	{
		List<CodiceDescrizione> codes = new List<CodiceDescrizione>
		{
			new CodiceDescrizione { Codice = "A1", Descrizione = "First" },
			new CodiceDescrizione { Codice = "B2", Descrizione = "Second" },
		};
		List<string> chosen = new List<string>();
		CodeSelectionDialog dialog = new CodeSelectionDialog(null, "Pick", codes) { ItemSelected = chosen.Add };
		Open(dialog);

		ListView list = dialog.View.FindViewById<ListView>(Resource.Id.listView);
		Assert.Equal("Pick", Text(dialog, Resource.Id.labelTitolo));
		Assert.Equal(new[] { "First", "Second" }, Enumerable.Range(0, list.ChildCount).Select(i => ((TextView)list.GetChildAt(i)).Text));

		Host.TapRow(Resource.Id.listView, 1);
		Assert.Equal(new[] { "B2" }, chosen);
		Assert.False(dialog.IsAdded);
	}

	[Fact]
	public void CodeSelectionDialogButtonClosesWithoutAChoice()
	{
		List<string> chosen = new List<string>();
		CodeSelectionDialog dialog = new CodeSelectionDialog(null, "Pick", new List<CodiceDescrizione>()) { ItemSelected = chosen.Add };
		Open(dialog);

		Host.Tap(Resource.Id.button);
		Assert.Empty(chosen);
		Assert.False(dialog.IsAdded);
	}

	[Fact]
	public void OkMessageDialogShowsTheMessageAndConfirmsOnce()
	{
		int confirmed = 0;
		DalveRa.OkMessageDialog dialog = new DalveRa.OkMessageDialog(null, "Body") { OnConfirm = () => confirmed++ };
		Open(dialog);

		Assert.Equal("Body", Text(dialog, Resource.Id.textView1));
		Assert.Equal(LocalizedText.GetTranslation(StringResolver.Get(42789)), Text(dialog, Resource.Id.textMessage));
		Host.Back();
		Assert.True(dialog.Dialog.IsShowing);

		Host.Tap(Resource.Id.prosegui_btn);
		Assert.Equal(1, confirmed);
		Assert.False(dialog.IsAdded);
	}

	[Fact]
	public void NoticeDialogShowsTheMessageAndItsButtonCloses()
	{
		NoticeDialog dialog = new NoticeDialog(null, "Body");
		Open(dialog);

		Assert.Equal("Body", Text(dialog, Resource.Id.labelMessaggio));
		Assert.Equal(LocalizedText.GetTranslation(StringResolver.Get(43742)), Text(dialog, Resource.Id.labelTitolo));
		Host.Back();
		Assert.True(dialog.Dialog.IsShowing);

		Host.Tap(Resource.Id.button_conferma);
		Assert.False(dialog.IsAdded);
	}

	[Fact]
	public void ConfirmDialogShowsTheTextAndRunsOnOk()
	{
		int confirmed = 0;
		ConfirmDialog dialog = new ConfirmDialog(null, "Body") { OnOk = () => confirmed++ };
		Open(dialog);

		Assert.Equal("Body", Text(dialog, Resource.Id.message_text));
		Host.Back();
		Assert.True(dialog.Dialog.IsShowing);

		Host.Tap(Resource.Id.close_button);
		Assert.Equal(1, confirmed);
		Assert.False(dialog.IsAdded);
	}

	[Fact]
	public void ConfirmationDialogForwardsEachButtonToItsHandler()
	{
		List<string> pressed = new List<string>();
		Activity activity = DialogHostActivity.Start();
		ConfirmationDialog confirmation = new ConfirmationDialog { onPositive = () => pressed.Add("yes"), onNegative = () => pressed.Add("no") };

		Host.Run(() => confirmation.ShowDialog(activity, "Sure?"));
		Assert.Contains("\"Sure?\"", Host.Describe());
		Host.Tap(Resource.Id.btn_dialog_yes);
		Host.Run(() => confirmation.ShowDialog(activity, "Sure?"));
		Host.Tap(Resource.Id.btn_dialog_no);

		Assert.Equal(new[] { "yes", "no" }, pressed);
		Assert.DoesNotContain("dialog", Host.Describe());
	}

	[Fact]
	public void VoiceInputDialogChecksTheNumberAndUploadsIt()
	{
		using ServerStandIn server = new ServerStandIn();
		SessionState.TextRecords.Clear();
		int results = 0;
		Activity activity = DialogHostActivity.Start();
		DalveRa.VoiceInputDialog dialog = new DalveRa.VoiceInputDialog(activity) { OnResult = () => results++ };
		Show(activity, dialog);
		Assert.DoesNotContain("btnLibrettoFoto", Host.Describe());

		Host.Tap(Resource.Id.button2);
		Assert.True(Told("Numero libretto non inserito"));
		Assert.Empty(server.RequestFiles);
		Assert.True(dialog.IsAdded);

		Host.TypeText(Resource.Id.edit_text_inserisci_ev, "LIB42");
		Host.Tap(Resource.Id.button2);
		Assert.Equal("LIB42", server.LastRequest()[49032]);
		Assert.Equal(1, results);
		Assert.False(dialog.IsAdded);
	}

	[Fact]
	public void VoiceInputDialogPicksANumberFromTheTextsOfTheLanguage()
	{
		SessionState.Prefix = "it";
		SessionState.TextRecords.Clear();
		SessionState.TextRecords.Add(new SessionState.TextRecord { Subtitle = "EN", Body = "other", Footer = "X" });
		SessionState.TextRecords.Add(new SessionState.TextRecord { Subtitle = "IT", Body = "Libretto 7", Footer = "L7" });
		Activity activity = DialogHostActivity.Start();
		DalveRa.VoiceInputDialog dialog = new DalveRa.VoiceInputDialog(activity);
		Show(activity, dialog);

		Host.Tap(Resource.Id.btnLibrettoFoto);
		Host.TapRow(Resource.Id.listView, 0);

		Assert.Equal("L7", Text(dialog, Resource.Id.edit_text_inserisci_ev));
		SessionState.TextRecords.Clear();
	}
}
