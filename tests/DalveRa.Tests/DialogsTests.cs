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
		Activity activity = DialogHostActivity.Start();
		Host.Run(() => dialog.Show(activity.FragmentManager, "dialog"));
		return activity;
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
}
