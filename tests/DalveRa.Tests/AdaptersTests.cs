using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidHost;
using Xunit;

public class AdaptersTests
{
	private static LinearLayout Row(Activity activity, int id, int buttons)
	{
		LinearLayout row = new LinearLayout(activity) { Id = id };
		for (int i = 0; i < buttons; i++)
			row.AddView(new Button(activity));
		return row;
	}

	[Fact]
	public void ButtonGridRefillsRowsPadsTheLastAndHidesTheEmptyOnes()
	{
		Activity activity = DialogHostActivity.Start();
		SessionState.ScreenHeight = 1000;
		SessionState.ScreenWidth = 1000;
		LinearLayout root = new LinearLayout(activity);
		List<LinearLayout> rows = new List<LinearLayout>
		{
			Row(activity, Resource.Id.linearH1, 2), Row(activity, Resource.Id.linear11, 2), Row(activity, Resource.Id.linear12, 1), Row(activity, Resource.Id.linear13, 0), Row(activity, Resource.Id.linear14, 0),
		};
		rows.ForEach(root.AddView);
		rows[2].GetChildAt(0).Enabled = false;

		GridLayoutHelper.LayoutButtonGrid(root);

		Assert.Equal(new[] { 3, 3, 0, 0, 0 }, rows.Select(r => r.ChildCount));
		Assert.IsType<ImageButton>(rows[1].GetChildAt(2));
		Assert.Equal(new[] { ViewStates.Visible, ViewStates.Visible, ViewStates.Gone, ViewStates.Gone, ViewStates.Gone }, rows.Select(r => r.Visibility));

		rows.ForEach(r => r.Visibility = ViewStates.Visible);
		GridLayoutHelper.LayoutButtonGridByWidth(root);
		Assert.Equal(new[] { 3, 3, 0, 0, 0 }, rows.Select(r => r.ChildCount));
		Assert.Equal(new[] { ViewStates.Visible, ViewStates.Visible, ViewStates.Gone, ViewStates.Gone, ViewStates.Gone }, rows.Select(r => r.Visibility));
	}

	[Fact]
	public void DistributedButtonsFillRowsAndTheLastOneSpansTheGap()
	{
		Activity activity = DialogHostActivity.Start();
		SessionState.ScreenHeight = 1000;
		SessionState.ScreenWidth = 1000;
		LinearLayout first = Row(activity, 1, 5), second = Row(activity, 2, 0), third = Row(activity, 3, 0);
		View last = first.GetChildAt(4);

		GridLayoutHelper.DistributeChildren(first, second, third);

		Assert.Equal(new[] { 3, 2, 0 }, new[] { first.ChildCount, second.ChildCount, third.ChildCount });
		Assert.Equal(GridLayoutHelper.DpToPixels(150), last.LayoutParameters.Width);
		Assert.Equal(new[] { ViewStates.Visible, ViewStates.Gone }, new[] { second.Visibility, third.Visibility });
	}

	[Fact]
	public void IndicatorImagesShowTheRuleCountAndTickTheCurrentStep()
	{
		Activity activity = DialogHostActivity.Start();
		LinearLayout root = new LinearLayout(activity);
		for (int id = Resource.Id.step_dot_1; id <= Resource.Id.step_dot_7; id++)
			root.AddView(new ImageView(activity) { Id = id });

		GridLayoutHelper.HideIndicatorImages(root, 2, 3);
		Host.Run(() => activity.SetContentView(root));

		Assert.Equal(new[] { ViewStates.Visible, ViewStates.Visible, ViewStates.Visible, ViewStates.Gone, ViewStates.Gone, ViewStates.Gone, ViewStates.Gone },
			Enumerable.Range(0, 7).Select(i => root.GetChildAt(i).Visibility));
		Assert.Contains("(2131296264) image tick", Host.Describe());
	}

	private static List<View> Rows(BaseAdapter adapter)
	{
		ListView list = new ListView(DialogHostActivity.Start(), null);
		Host.Run(() => list.Adapter = adapter);
		return Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).ToList();
	}

	private static string Text(View row, int id)
	{
		return row.FindViewById<TextView>(id).Text;
	}

	private static bool Shown(View row, int id)
	{
		return row.FindViewById(id).Visibility == ViewStates.Visible;
	}

	[Fact]
	public void DetailRowsShowLabelsAndNumbersAndHideEmptyGroups()
	{
		Activity activity = DialogHostActivity.Start();
		ShortRecord shortRecord = new ShortRecord { ThirdLabel = "third", FourthLabel = "", FifthLabel = "fifth", SixthLabel = "6", SeventhLabel = "7", EighthLabel = "", NinthLabel = "9", ThirdNumber = 3, FourthNumber = 0, FifthNumber = 5 };
		MappedRecord mappedRecord = new MappedRecord { ThirdLabel = "third", FourthLabel = "", FifthLabel = "fifth", SixthLabel = "6", SeventhLabel = "7", EighthLabel = "", NinthLabel = "9", ThirdNumber = 3, FourthNumber = 0, FifthNumber = 5 };

		foreach (View row in Rows(new DetailItemAdapter(activity, new List<ShortRecord> { shortRecord })).Concat(Rows(new DocumentAdapter(activity, new List<MappedRecord> { mappedRecord }))))
		{
			Assert.Equal(new[] { "third", "", "5", "3", "0", "fifth", "6 7", "9" },
				new[] { Resource.Id.value_546, Resource.Id.value_535, Resource.Id.value_545, Resource.Id.value_544, Resource.Id.value_534, Resource.Id.value_532, Resource.Id.value_539, Resource.Id.value_543 }.Select(id => Text(row, id)));
			Assert.Equal(new[] { false, true, false, true }, new[] { Resource.Id.group_484, Resource.Id.group_491, Resource.Id.group_482, Resource.Id.group_492 }.Select(id => Shown(row, id)));
		}
	}

	[Fact]
	public void MixedRowsPickFooterHeaderOrItemLayout()
	{
		Activity activity = DialogHostActivity.Start();
		List<TextRecord> records = new List<TextRecord>
		{
			new TextRecord { IsHeader = true, SeventhCount = 7, EighthText = "eighth", FourthCount = 0, FifthCount = 5, SixthCount = 6 },
			new TextRecord { SeventhCount = 1, NinthText = "ninth", FourthCount = 4 },
			new TextRecord { FirstText = "-1", IsHeader = true, SecondText = "second", FirstCount = 1, SecondCount = 0, ThirdCount = 3, ThirdText = "", FourthText = "fourth", FifthText = "", SixthText = "sixth" },
		};
		MixedItemAdapter adapter = new MixedItemAdapter(activity, records);
		List<View> rows = Rows(adapter);

		Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 3).Select(adapter.GetItemViewType));
		Assert.Equal(new[] { "7", "eighth", "5", "6" }, new[] { Resource.Id.value_542, Resource.Id.value_536, Resource.Id.value_544, Resource.Id.value_534 }.Select(id => Text(rows[0], id)));
		Assert.Equal(new[] { false, true, true }, new[] { Resource.Id.group_485, Resource.Id.group_491, Resource.Id.group_482 }.Select(id => Shown(rows[0], id)));
		Assert.Equal(new[] { "ninth", "4" }, new[] { Resource.Id.value_538, Resource.Id.value_537 }.Select(id => Text(rows[1], id)));
		Assert.Equal(new[] { true, false, false }, new[] { Resource.Id.group_485, Resource.Id.group_491, Resource.Id.group_482 }.Select(id => Shown(rows[1], id)));
		Assert.Equal(new[] { "second", "1", "0", "3", "fourth" }, new[] { Resource.Id.value_535, Resource.Id.value_545, Resource.Id.value_544, Resource.Id.value_534, Resource.Id.value_539 }.Select(id => Text(rows[2], id)));
		Assert.Equal(new[] { true, false, true, true, true, false, true, false },
			new[] { Resource.Id.group_484, Resource.Id.group_491, Resource.Id.group_482, Resource.Id.group_492, Resource.Id.group_488, Resource.Id.group_477, Resource.Id.group_487, Resource.Id.group_490 }.Select(id => Shown(rows[2], id)));
	}

	[Fact]
	public void TwoLineRowsShowCodeAndDescription()
	{
		Activity activity = DialogHostActivity.Start();
		List<NoteEntry> entries = new List<NoteEntry> { new NoteEntry { Codice = "C", Descrizione = "D" } };

		View contact = Rows(new ContactAdapter(activity, entries))[0];
		View title = Rows(new TitleAdapter(activity, entries))[0];

		Assert.Equal(new[] { "C", "D" }, new[] { Text(contact, Resource.Id.row_title), Text(contact, Resource.Id.row_subtitle) });
		Assert.Equal(new[] { "C", "D" }, new[] { Text(title, Resource.Id.menu_title), Text(title, Resource.Id.menu_description) });
	}

	[Fact]
	public void ParameterRowsHideEmptyParametersOnlyInDetailRows()
	{
		Activity activity = DialogHostActivity.Start();
		List<DetailItem> items = new List<DetailItem>
		{
			new DetailItem { Modo_Visualizzazione = StringResolver.Get(33246), g_tipo_dato_html = "type", Valore = "", Parametro = "p" },
			new DetailItem { Modo_Visualizzazione = "other", g_tipo_dato_html = "type", Valore = "v", Parametro = "", ParametroOpzionale = "o", Parametro_Lpn = null, Parametro_Aggiuntivo = "x" },
		};
		List<View> rows = Rows(new DetailRowAdapter(activity, items));

		Assert.Null(rows[0].FindViewById(Resource.Id.param_4));
		Assert.True(Shown(rows[0], Resource.Id.param_2));
		Assert.Equal(new[] { "type", "", "p" }, new[] { Resource.Id.param_1, Resource.Id.param_2, Resource.Id.param_3 }.Select(id => Text(rows[0], id)));
		Assert.Equal(new[] { true, false, true, false, true },
			new[] { Resource.Id.param_2, Resource.Id.param_3, Resource.Id.param_4, Resource.Id.param_5, Resource.Id.param_6 }.Select(id => Shown(rows[1], id)));
	}

	[Fact]
	public void TableRowsFillTextRowsAndSizeTheFirstColumnByScreen()
	{
		Activity activity = DialogHostActivity.Start();
		DetailRowBuilder builder = new DetailRowBuilder();
		builder.AddTextRow("Title", "Value", false);
		builder.AddSeparatorRow();
		builder.AddTextRow("Hot", "Red", true);
		builder.AddEmptyRow();
		builder.AddTextRow("Last", "End", false);

		SessionState.ScreenInches = 10;
		List<View> rows = Rows(new TableAdapter(activity, builder.Rows, 140, 108));
		Assert.Equal(5, rows.Count);
		Assert.Equal(new[] { "Title", "Value" }, new[] { Text(rows[0], Resource.Id.tv_addr), Text(rows[0], Resource.Id.dest_1) });
		Assert.Equal("Red", Text(rows[2], Resource.Id.dest_1));
		Assert.Null(rows[1].FindViewById(Resource.Id.dest_1));
		Assert.Equal("", Text(rows[3], Resource.Id.tv_addr));
		Assert.Equal(GridLayoutHelper.DpToPixels(140), rows[1].FindViewById(Resource.Id.tv_addr).LayoutParameters.Width);

		SessionState.ScreenInches = 5;
		Assert.Equal(GridLayoutHelper.DpToPixels(108), Rows(new TableAdapter(activity, builder.Rows, 140, 108))[0].FindViewById(Resource.Id.tv_addr).LayoutParameters.Width);
	}

	[Fact]
	public void SummaryRowsHideZeroNumbers()
	{
		Activity activity = DialogHostActivity.Start();
		View row = Rows(new SummaryAdapter(activity, new List<SummaryItem> { new SummaryItem { Testo1 = "t1", Testo2 = "t2", Testo3 = "t3", Numero1 = 4, Numero2 = 0, Numero3 = 9 } }))[0];

		Assert.Equal(new[] { "t1", "t2", "t3", "4", "9" }, new[] { Resource.Id.testo1, Resource.Id.testo2, Resource.Id.testo3, Resource.Id.numero1, Resource.Id.numero3 }.Select(id => Text(row, id)));
		Assert.Equal(new[] { true, false, true }, new[] { Resource.Id.layout_numero1, Resource.Id.layout_numero2, Resource.Id.layout_numero3 }.Select(id => Shown(row, id)));
	}

	private class ProgressProbe : CircleProgressView
	{
		public ProgressProbe(Android.Content.Context context) : base(context)
		{
		}

		public SkiaSharp.SKBitmap Draw()
		{
			Android.Graphics.Bitmap bitmap = Android.Graphics.Bitmap.CreateBitmap(200, 200, Android.Graphics.Bitmap.Config.Argb8888);
			OnDraw(new Android.Graphics.Canvas(bitmap));
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, png);
			return SkiaSharp.SKBitmap.Decode(png.ToArray());
		}
	}

	[Fact]
	public void ProgressRingFillsItsShareAndSpinsUntilStopped()
	{
		Activity activity = DialogHostActivity.Start();
		ProgressProbe ring = null;
		Host.Run(() => activity.SetContentView(ring = new ProgressProbe(activity) { LayoutParameters = new ViewGroup.LayoutParams(200, 200) }));

		Host.Run(() => ring.SetProgress(50));
		System.Threading.Thread.Sleep(300);
		Host.WaitIdle();
		SkiaSharp.SKBitmap half = ring.Draw();
		Assert.Equal(SkiaSharp.SKColors.White, half.GetPixel(175, 100));
		Assert.Equal(new SkiaSharp.SKColor(0x88, 0x88, 0x88), half.GetPixel(25, 100));

		ring.FrameDelay = 10;
		Host.Run(ring.StartSpinning);
		Assert.True(ring.IsSpinning);
		Host.Run(ring.Stop);
		Assert.False(ring.IsSpinning);
	}
}
