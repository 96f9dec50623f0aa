/*
 * Lists locations and, when one is tapped, copies that record's fields into SessionState and opens
 * ItemDetailFragment. Loading starts in OnCreate on a thread-pool thread through
 * LocationListLoader. On failure an error dialog is posted to the UI thread. On success the list
 * adapter is set on the UI thread and items is replaced with the loaded list. Taps are ignored
 * while items is still empty.
 */
using Android.App;
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using Android.Widget;
using DalveRa;

[System.Obsolete]
class ItemBrowserFragment : Fragment
{
    private const int LayoutBrowser = Resource.Layout.item_browser;
    private const int IdCancel = Resource.Id.b_esci;
    private const int IdList = Resource.Id.lv_locations;

    private MainActivity activity;
    private View rootView;
    /// <summary>
    /// Starts empty so that taps made before loading finishes hit the early return in the click
    /// handler. It stays empty if loading fails.
    /// </summary>
    private List<ShortRecord> items = new List<ShortRecord>() { };

    //FRAGMENT EVENTS
    [System.Obsolete]
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        activity = (MainActivity)Activity;
        // Loading runs off the UI thread, so __refresh posts all view work back through
        // RunOnUiThread.
        System.Threading.ThreadPool.QueueUserWorkItem(_getListViewData);
    }

    [System.Obsolete]
    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    [System.Obsolete]
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        rootView = inflater.Inflate(LayoutBrowser, container, false);
        Button btnReturn = rootView.FindViewById<Button>(IdCancel);
        ListView list_view = rootView.FindViewById<ListView>(IdList);

        btnReturn.Click += new System.EventHandler(this.Toolbar_Back);
        list_view.ItemClick += List_view_ItemClick;

        return rootView;
    }

    private void Toolbar_Back(object sender, System.EventArgs e) { FragmentNavigator.PopFragment(); }

    private void List_view_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
    {
        // Guards against taps made before a successful load.
        if (items.Count == 0) return;
        ShortRecord itm = items[e.Position];

        // Session state and the unit list are cleared first, so only the fields copied below carry
        // over from the selected record.
        SessionState.ResetState();
        AppFlow.Units.Clear();

        SessionState.Attempts = itm.LocationId;
        SessionState.Email = itm.Code;
        SessionState.Flags = itm.TypeId;
        SessionState.Server = itm.SecondLabel;
        SessionState.Port = itm.MatchLocationId;
        SessionState.Username = itm.ThirdLabel;
        SessionState.Password = itm.FourthLabel;
        SessionState.Endpoint = itm.FifthLabel;
        SessionState.Signature = itm.SixthLabel;
        SessionState.Hash = itm.SeventhLabel;
        SessionState.Salt = itm.EighthLabel;
        SessionState.Header = itm.NinthLabel;
        SessionState.Footer = itm.TenthLabel;
        SessionState.Version = itm.ThirdNumber;
        SessionState.Build = itm.FourthNumber;
        SessionState.Limit = itm.FifthNumber;

        // The detail screen opens with false as its constructor argument.
        FragmentNavigator.ShowFragment(new ItemDetailFragment(false));
    }

    //PRIVATE SUB
    private void __refresh()
    {
        LocationListLoader loader = new LocationListLoader();
        // On failure only the error dialog is shown, and items keeps its previous contents.
        if (!loader.LoadLocations()) activity.RunOnUiThread(() => { Dialogs.ShowError(activity); });
        else
        {
            // The adapter must be set on the UI thread because this method runs on the pool
            // thread.
            activity.RunOnUiThread(() => { rootView.FindViewById<ListView>(IdList).Adapter = new DetailItemAdapter(activity, loader.Locations); });
            items = loader.Locations;
        }
    }

    private void _getListViewData(object _)
    {
        // The unused object parameter makes this method match the WaitCallback signature that
        // QueueUserWorkItem expects.
        __refresh();
    }
}
