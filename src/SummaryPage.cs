using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalveRa.Structs;

using PointF = System.Drawing.PointF;

/// <summary>
/// Last wizard step: shows what was entered as the units' report and, on confirm, submits the
/// delivery of every unit (to the server, or to a file when offline). Only a submitted delivery
/// pops the page and hands false to ResultCallback; previous hands true, close pops without a result.
/// </summary>
class SummaryPage : Fragment
{
	public delegate void SummaryClosedHandler(bool back);
	public SummaryClosedHandler ResultCallback;

	private Activity activity;
	private string caption;
	private int position;
	private int count;
	private List<short> codes;
	private PageEditor.SelectionMode mode;
	private string weightCode;
	private decimal firstAmount;
	private decimal secondAmount;
	private decimal thirdAmount;
	private string signatureName;
	private PointF[] signaturePoints;
	private Bitmap signatureImage;
	private int copies;
	private List<Immagine> packagingImages;
	private List<Immagine> materialImages;
	private string descriptionValue;
	private string titleValue;
	private string labelValue;
	private List<ImballaggioSupporto> supports;
	private string[] rowCodes;
	private short[] rowQuantities;
	private string[] rowNotes;

	public SummaryPage(string caption, int position, int count, List<short> codes, PageEditor.SelectionMode mode, string category, string weightCode, decimal firstAmount, decimal secondAmount, decimal thirdAmount, string signatureName, PointF[] signaturePoints, Bitmap signatureImage, int copies, List<Immagine> packagingImages, List<Immagine> materialImages, string descriptionValue, string titleValue, string labelValue, List<ImballaggioSupporto> supports, string itemCode1, string itemCode2, string itemCode3, string itemCode4, string firstCode, string secondCode, string thirdCode, string fourthCode, short firstCountA, short secondCountA, short thirdCountA, short fourthCountA, short firstCountB, short secondCountB, short thirdCountB, short fourthCountB, string firstNote, string secondNote, string thirdNote, string fourthNote)
	{
		this.caption = caption;
		this.position = position;
		this.count = count;
		this.codes = codes;
		this.mode = mode;
		this.weightCode = weightCode;
		this.firstAmount = firstAmount;
		this.secondAmount = secondAmount;
		this.thirdAmount = thirdAmount;
		this.signatureName = signatureName;
		this.signaturePoints = signaturePoints;
		this.signatureImage = signatureImage;
		this.copies = copies;
		this.packagingImages = packagingImages;
		this.materialImages = materialImages;
		this.descriptionValue = descriptionValue;
		this.titleValue = titleValue;
		this.labelValue = labelValue;
		this.supports = supports;
		rowCodes = new[] { firstCode, secondCode, thirdCode, fourthCode };
		rowQuantities = new[] { firstCountA, secondCountA, thirdCountA, fourthCountA };
		rowNotes = new[] { firstNote, secondNote, thirdNote, fourthNote };
	}

	public override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);
		activity = Activity;
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		View view = inflater.Inflate(Resource.Layout.wizard_summary, container, false);
		view.FindViewById<TextView>(Resource.Id.wizard_title).Text = caption;
		LabelReportBuilder.ReportKind kind = mode == PageEditor.SelectionMode.Extended ? LabelReportBuilder.ReportKind.Transfer : mode == PageEditor.SelectionMode.Alternate ? LabelReportBuilder.ReportKind.Complete : LabelReportBuilder.ReportKind.Detailed;
		if (codes.Count == 1)
			view.FindViewById<ListView>(Resource.Id.wizard_list).Adapter = new TableAdapter(activity, LabelReportBuilder.BuildOrderLines(codes[0], kind, supports, labelValue, titleValue, packagingImages.Count, materialImages.Count, signatureName, copies, descriptionValue, rowCodes[0], rowQuantities[0], rowNotes[0], rowCodes[1], rowQuantities[1], rowNotes[1], rowCodes[2], rowQuantities[2], rowNotes[2], rowCodes[3], rowQuantities[3], rowNotes[3]), 140, 108);
		else
			view.FindViewById<ListView>(Resource.Id.wizard_list).Adapter = new TableAdapter(activity, LabelReportBuilder.BuildPickLines(codes, kind, labelValue, titleValue, signatureName, descriptionValue), 140, 108);
		if (position == 1)
			view.FindViewById<Button>(Resource.Id.wizard_previous).Visibility = ViewStates.Gone;
		view.FindViewById<Button>(Resource.Id.b_esci).Click += (sender, e) => FragmentNavigator.PopFragment();
		view.FindViewById<Button>(Resource.Id.wizard_previous).Click += (sender, e) =>
		{
			FragmentNavigator.PopFragment();
			ResultCallback(true);
		};
		view.FindViewById<Button>(Resource.Id.wizard_select).Click += Confirm_Click;
		GridLayoutHelper.HideIndicatorImages(view, position, count);
		return view;
	}

	private void Confirm_Click(object sender, EventArgs e)
	{
		List<string> pointRows = new List<string>();
		foreach (PointF point in signaturePoints)
			pointRows.Add(point.X.ToString(CultureInfo.InvariantCulture) + ";" + point.Y.ToString(CultureInfo.InvariantCulture));
		foreach (short code in codes)
		{
			if (!new DeliverySubmitter().SubmitDelivery(activity, code, descriptionValue, titleValue, labelValue, firstAmount, secondAmount, thirdAmount, signaturePoints.Length > 0, weightCode, signaturePoints, signatureImage, materialImages, packagingImages, supports, pointRows, copies, signatureName))
			{
				Dialogs.ShowError(activity);
				return;
			}
		}
		FragmentNavigator.PopFragment();
		ResultCallback(false);
	}
}
