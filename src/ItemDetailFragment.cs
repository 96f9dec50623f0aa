using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalveRa;

/// <summary>
/// The location chosen in ItemBrowserFragment, as ItemBrowserFragment copied it into SessionState,
/// shown as a detail table with the captions of the location list.
/// </summary>
class ItemDetailFragment : Fragment
{
	public ItemDetailFragment(bool editable) { }

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		View view = inflater.Inflate(Resource.Layout.item_detail, container, false);
		view.FindViewById<Button>(Resource.Id.b_esci).Click += (s, e) => FragmentNavigator.PopFragment();

		DetailRowBuilder builder = new DetailRowBuilder();
		builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(40303)), SessionState.Username, false);
		builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(40257)), SessionState.Password, false);
		builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(39682)), SessionState.Limit, false);
		builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(39724)), SessionState.Version, false);
		builder.AddIntRow(LocalizedText.GetTranslation(StringResolver.Get(37325)), SessionState.Build, false);
		builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(32906)), SessionState.Endpoint, false);
		builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(33871)), Dialogs.CombineText(SessionState.Signature, SessionState.Hash), false);
		builder.AddTextRow(LocalizedText.GetTranslation(StringResolver.Get(37349)), Dialogs.CombineText(SessionState.Salt, SessionState.Header), false);
		view.FindViewById<ListView>(Resource.Id.lv_detail_rows).Adapter = new TableAdapter(Activity, builder.Rows, 140, 108);
		return view;
	}
}
