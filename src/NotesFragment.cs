using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

/// <summary>
/// Screen for a free-text note: it opens with the current note and hands the edited text back
/// through ResultCallback on Save; Back leaves without a change.
/// </summary>
internal class NotesFragment : Fragment
{
	public delegate void NotesChangedHandler(string nota);
	public NotesChangedHandler ResultCallback;

	private View view;
	private string nota;

	public NotesFragment(string nota)
	{
		this.nota = nota;
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		view = inflater.Inflate(Resource.Layout.notes_fragment, container, false);

		view.FindViewById<EditText>(Resource.Id.notes_text).Text = nota;
		view.FindViewById<Button>(Resource.Id.notes_save).Click += Salva_Click;
		view.FindViewById<Button>(Resource.Id.notes_back).Click += Indietro_Click;

		return view;
	}

	private void Salva_Click(object sender, EventArgs e)
	{
		string testo = view.FindViewById<EditText>(Resource.Id.notes_text).Text;

		FragmentNavigator.PopFragment();
		if (ResultCallback != null)
			ResultCallback(testo);
	}

	private void Indietro_Click(object sender, EventArgs e)
	{
		FragmentNavigator.PopFragment();
	}
}
