using System;
using DalveRa.Structs;

/// <summary>
/// Texts of the trip screens: the title of one unit or of several, a time and the description of a
/// chosen code.
/// </summary>
static partial class Dialogs
{
	public static string FormatUnitTitle(AppFlow.ItemInfo unit)
	{
		return unit.Code + " " + unit.Description;
	}

	public static string FormatUnitsTitle(string label, int count)
	{
		return label + " (" + count + ")";
	}

	/// <summary>
	/// The description of a code of the category's list; the code itself when the list lacks it.
	/// </summary>
	public static string FormatCategoryValue(SessionState.Category category, string code)
	{
		foreach (CodiceDescrizione voce in GetCodeList(category))
			if (voce.Codice == code) return voce.Descrizione;
		return code;
	}

	public static string FormatTime(TimeSpan time)
	{
		return time.ToString(@"hh\:mm");
	}
}
