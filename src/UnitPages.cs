using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalveRa;
using DalveRa.Structs;

/// <summary>
/// The page ItemActionsFragment opens for an action on the chosen units when the action does not
/// go through the wizard: the units' title and lines, Back, and Confirm, which does the action.
/// </summary>
abstract class UnitPageFragment : Fragment
{
	protected MainActivity activity;
	protected View view;
	protected List<short> unitIds;

	protected UnitPageFragment(List<short> ids) { unitIds = ids; }

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		activity = (MainActivity)Activity;
		view = inflater.Inflate(Resource.Layout.unit_page, container, false);
		AppFlow.ItemInfo first = AppFlow.GetItem(unitIds[0]);
		view.FindViewById<TextView>(Resource.Id.tv_unit_title).Text = unitIds.Count == 1 ? Dialogs.FormatUnitTitle(first) : Dialogs.FormatUnitsTitle(first.OperationType, unitIds.Count);
		view.FindViewById<EditText>(Resource.Id.et_unit_status).Visibility = ViewStates.Gone;
		view.FindViewById<Button>(Resource.Id.b_esci).Click += (s, e) => FragmentNavigator.PopFragment();
		view.FindViewById<Button>(Resource.Id.btn_unit_confirm).Click += (s, e) => Confirm();
		ShowRows();
		return view;
	}

	protected virtual void ShowRows()
	{
		List<DetailRow> rows = unitIds.Count == 1
			? LabelReportBuilder.BuildOrderLines(unitIds[0], LabelReportBuilder.ReportKind.None, null, "", "", 0, 0, "", 0, "", "", 0, "", "", 0, "", "", 0, "", "", 0, "")
			: LabelReportBuilder.BuildPickLines(unitIds, LabelReportBuilder.ReportKind.None, "", "", "", "");
		view.FindViewById<ListView>(Resource.Id.lv_unit_rows).Adapter = new TableAdapter(activity, rows, 140, 108);
	}

	protected abstract void Confirm();

	/// <summary>
	/// Marks the units done, saves the trip's progress and goes back.
	/// </summary>
	protected void CloseUnits(List<short> ids)
	{
		foreach (short id in ids) AppFlow.Close(id);
		AppFlow.Save();
		AppFlow.Refresh();
		FragmentNavigator.PopFragment();
	}
}

/// <summary>
/// Returns the chosen units: Confirm marks them done.
/// </summary>
class UnitReturnFragment : UnitPageFragment
{
	public UnitReturnFragment(List<short> ids) : base(ids) { }

	protected override void Confirm() { CloseUnits(unitIds); }
}

/// <summary>
/// Loads the chosen units: one row per unit with its scanned and expected codes; a tap opens the
/// unit's scan check-off, and Confirm marks done the units whose codes are all scanned.
/// </summary>
class UnitLoadFragment : UnitPageFragment
{
	Dictionary<short, List<string>> scanned = new Dictionary<short, List<string>>();

	public UnitLoadFragment(List<short> ids) : base(ids)
	{
		foreach (short id in ids) scanned[id] = new List<string>();
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		View root = base.OnCreateView(inflater, container, savedInstanceState);
		root.FindViewById<ListView>(Resource.Id.lv_unit_rows).ItemClick += (s, e) =>
			FragmentNavigator.ShowFragment(new ScanFragment(unitIds[e.Position], scanned[unitIds[e.Position]]) { SelectionCallback = codes => ShowRows() });
		return root;
	}

	protected override void ShowRows()
	{
		List<string> rows = new List<string>();
		foreach (short id in unitIds) rows.Add(Dialogs.FormatUnitTitle(AppFlow.GetItem(id)) + " " + scanned[id].Count + "/" + AppFlow.GetItem(id).ScanCodes.Count);
		view.FindViewById<ListView>(Resource.Id.lv_unit_rows).Adapter = new ArrayAdapter<string>(activity, Android.Resource.Layout.SimpleSpinnerItem, rows);
	}

	protected override void Confirm() { CloseUnits(unitIds.FindAll(id => scanned[id].Count == AppFlow.GetItem(id).ScanCodes.Count)); }
}

/// <summary>
/// Changes the chosen units' status to the text entered; the trip's progress keeps it.
/// </summary>
class UnitStatusFragment : UnitPageFragment
{
	public UnitStatusFragment(List<short> ids) : base(ids) { }

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		View root = base.OnCreateView(inflater, container, savedInstanceState);
		root.FindViewById<EditText>(Resource.Id.et_unit_status).Visibility = ViewStates.Visible;
		return root;
	}

	protected override void Confirm()
	{
		string status = view.FindViewById<EditText>(Resource.Id.et_unit_status).Text;
		foreach (short id in unitIds) AppFlow.GetItem(id).Status = status;
		AppFlow.Save();
		FragmentNavigator.PopFragment();
	}
}

/// <summary>
/// The exit page, open when the menu holds a fuel entry: the fuel codes with their descriptions.
/// </summary>
class UnitExitFragment : Fragment
{
	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		View view = inflater.Inflate(Resource.Layout.item_detail, container, false);
		view.FindViewById<Button>(Resource.Id.b_esci).Click += (s, e) => FragmentNavigator.PopFragment();
		DetailRowBuilder builder = new DetailRowBuilder();
		foreach (CodiceDescrizione voce in Dialogs.GetCodeList(SessionState.Category.Fuel)) builder.AddTextRow(voce.Codice, voce.Descrizione, false);
		view.FindViewById<ListView>(Resource.Id.lv_detail_rows).Adapter = new TableAdapter(Activity, builder.Rows, 140, 108);
		return view;
	}
}
