/// <summary>
/// One row of a unit's code list: the code, its description and the line under them.
/// </summary>
class CodeListItem
{
	public string Codice { get; set; }
	public string Descrizione { get; set; }
	public string Dettaglio { get; set; }
}
