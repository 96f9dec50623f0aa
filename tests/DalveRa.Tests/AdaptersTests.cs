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
		SessionState.Count = 1000;
		SessionState.Quantity = 1000;
		LinearLayout root = new LinearLayout(activity);
		List<LinearLayout> rows = new List<LinearLayout>
		{
			Row(activity, 2131296588, 2), Row(activity, 2131296589, 2), Row(activity, 2131296590, 1), Row(activity, 2131296591, 0), Row(activity, 2131296592, 0),
		};
		rows.ForEach(root.AddView);
		rows[2].GetChildAt(0).Enabled = false;

		GridLayoutHelper.LayoutButtonGrid(root);

		Assert.Equal(new[] { 3, 3, 0, 0, 0 }, rows.Select(r => r.ChildCount));
		Assert.IsType<ImageButton>(rows[1].GetChildAt(2));
		Assert.Equal(new[] { ViewStates.Visible, ViewStates.Visible, ViewStates.Gone, ViewStates.Gone, ViewStates.Gone }, rows.Select(r => r.Visibility));
	}

	[Fact]
	public void IndicatorImagesShowTheRuleCountAndTickTheCurrentStep()
	{
		Activity activity = DialogHostActivity.Start();
		LinearLayout root = new LinearLayout(activity);
		for (int id = 2131296263; id <= 2131296269; id++)
			root.AddView(new ImageView(activity) { Id = id });

		GridLayoutHelper.HideIndicatorImages(root, 2, 3);
		Host.Run(() => activity.SetContentView(root));

		Assert.Equal(new[] { ViewStates.Visible, ViewStates.Visible, ViewStates.Visible, ViewStates.Gone, ViewStates.Gone, ViewStates.Gone, ViewStates.Gone },
			Enumerable.Range(0, 7).Select(i => root.GetChildAt(i).Visibility));
		Assert.Contains("(2131296264) image tick", Host.Describe());
	}
}
