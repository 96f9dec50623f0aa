using System;
using Android.Views;
using Android.Widget;
using DalveRa.Classi;

static partial class Dialogs
{
	public static void SetViewText(View view, int id, string text)
	{
		TextView control = view.FindViewById<TextView>(id);
		if (control != null)
			control.Text = text;
	}

	public static void SetViewVisible(View view, int id, bool visible)
	{
		View control = view.FindViewById(id);
		if (control != null)
			control.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
	}

	/// <summary>
	/// Joins the two texts with a space, leaving out an empty one.
	/// </summary>
	public static string CombineText(string first, string second)
	{
		if (!first.IsValorizzato())
			return second ?? "";
		if (!second.IsValorizzato())
			return first;
		return first + " " + second;
	}

	public static string FormatDateTime(DateTime value)
	{
		return value.ToShortDateTimeString();
	}

	/// <summary>
	/// A date given as text is shown like FormatDateTime(DateTime); other text is shown as it is.
	/// </summary>
	public static string FormatDateTime(string value)
	{
		DateTime date;
		if (DateTime.TryParse(value, out date))
			return FormatDateTime(date);
		return value;
	}
}
