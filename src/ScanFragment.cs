/*
 * Lets the user tick off an order item's expected barcodes by scanning them with the camera. The
 * constructor takes the item's index and a list of codes already scanned. The view builds a
 * checklist from the item's ScanCodes, and each valid scan adds to the shared list and rebuilds
 * that checklist. Finish passes the list to SelectionCallback and pops the fragment, while Back
 * only pops it.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZXing.Mobile;
using ZXing;
using DalveRa;

internal class ScanFragment : Android.App.Fragment
{
    public delegate void SelectionHandler(List<string> items);

    /// <summary>
    /// The caller must assign this before Finish is tapped, because OnFinishClick invokes it
    /// without a null check.
    /// </summary>
    public SelectionHandler SelectionCallback;
    MainActivity activity;
    View view;
    List<string> scannedItems = new List<string>();
    MobileBarcodeScanner scanner;
    short orderIndex;
    public ScanFragment(short index, List<string> scanned)
    {
        orderIndex = index;
        // Keeps the caller's list reference rather than a copy, so codes added by scans also
        // appear in the caller's list before Finish is ever pressed.
        scannedItems = scanned;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // The cast assumes the host activity is MainActivity and throws otherwise.
        activity = (MainActivity)Activity;
    }

    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.pod_taken, container, false);
        var title = view.FindViewById<TextView>(Resource.Id.view30);
        var list = view.FindViewById<ListView>(Resource.Id.ltItems);
        var backButton = view.FindViewById<Button>(Resource.Id.baninishhh);
        var finishButton = view.FindViewById<Button>(Resource.Id.wo_finish);
        var scanButton = view.FindViewById<Button>(Resource.Id.btDelete);

        title.Text = Dialogs.FormatUnitTitle(AppFlow.GetItem(orderIndex));
        backButton.Click += OnBackClick;
        finishButton.Click += OnFinishClick;
        list.ItemClick += OnItemClick;

        this.scanner = new MobileBarcodeScanner();
        // Builds one row per expected code and checks a row if that code is already scanned. For
        // example, ScanCodes ["A","B","C"] with scanned ["B"] gives rows A unchecked, B checked
        // and C unchecked.
        var items = new List<HeaderItem>();
        foreach (string code in AppFlow.GetItem(orderIndex).ScanCodes)
        {
            var item = new HeaderItem();
            item.Checked = false;
            item.Text = code;
            foreach (string scanned in this.scannedItems)
            {
                if (scanned == code)
                {
                    item.Checked = true;
                    break;
                }
            }
            items.Add(item);
        }
        activity.RunOnUiThread(() => list.Adapter = new HeaderedListAdapter(activity, items));
        scanButton.Click += OnScanClick;
        return view;
    }

    void OnFinishClick(object sender, EventArgs args)
    {
        // Hands back the same list instance that scans appended to.
        SelectionCallback(this.scannedItems);
        FragmentNavigator.PopFragment();
    }

    void OnBackClick(object sender, EventArgs args)
    {
        FragmentNavigator.PopFragment();
    }

    async void OnScanClick(object sender, EventArgs args)
    {
        this.scanner.UseCustomOverlay = false;
        this.scanner.TopText = LocalizedText.GetTranslation(StringResolver.Get(34919));
        this.scanner.BottomText = LocalizedText.GetTranslation(StringResolver.Get(34940));
        // The scan may come back null or with empty text, and HandleScanResult treats both as a
        // failed scan.
        Result result = await this.scanner.Scan();
        this.HandleScanResult(result);
    }

    void HandleScanResult(Result result)
    {
        String message = "";
        if (result != null && !String.IsNullOrEmpty(result.Text))
            message = LocalizedText.GetTranslation(StringResolver.Get(34817)) + StringResolver.Get(34869) + result.Text;
        else
            message = LocalizedText.GetTranslation(StringResolver.Get(34856));

        // The toast appears for any non-empty result before the code is checked against the item,
        // so unknown codes are still announced.
        activity.RunOnUiThread(() => Toast.MakeText(activity, message, ToastLength.Short).Show());

        if (result != null && !String.IsNullOrEmpty(result.Text))
        {
            // Codes that are not in the item's ScanCodes are dropped with no change to the list.
            Boolean known = false;
            foreach (String code in AppFlow.GetItem(orderIndex).ScanCodes)
            {
                if (code == result.Text)
                {
                    known = true;
                    break;
                }
            }
            if (!known)
                return;

            // A code that was already scanned returns early, so each code is stored at most once.
            foreach (String scanned in scannedItems)
            {
                if (scanned == result.Text)
                {
                    return;
                }
            }

            scannedItems.Add(result.Text);

            // Rebuilds the rows from scratch. For example, scanning "C" after ["B"] yields rows A
            // unchecked, B checked and C checked.
            var items = new List<HeaderItem>();
            foreach (String code in AppFlow.GetItem(orderIndex).ScanCodes)
            {
                var item = new HeaderItem();
                item.Text = code;
                item.Checked = false;
                foreach (String scanned in scannedItems)
                {
                    if (scanned == code)
                    {
                        item.Checked = true;
                        break;
                    }
                }
                items.Add(item);
            }
            // Finds the ListView again through the stored view and swaps in a fresh adapter on the
            // UI thread.
            activity.RunOnUiThread(() => view.FindViewById<ListView>(Resource.Id.ltItems).Adapter = new HeaderedListAdapter(activity, items));
        }
    }

    void OnItemClick(Object sender, AdapterView.ItemClickEventArgs args)
    {
    }
}
