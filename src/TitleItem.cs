/// <summary>
/// A code with the description that the list shows for it.
/// </summary>
class TitleItem
{
	public string Codice { get; set; }

	public string Descrizione { get; set; }
}
