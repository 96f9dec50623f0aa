/// <summary>
/// One entry of a code list with its checked state.
/// </summary>
class CodeItem
{
	public string Codice { get; set; } = "";
	public string Descrizione { get; set; } = "";
	public bool Ischeked { get; set; }

	public override string ToString()
	{
		return Descrizione;
	}
}
