/// <summary>
/// One entry of a code list with its checked state. The pickers use the Italian names and the
/// code entry screen the English ones; both name the same three values.
/// </summary>
class CodeItem
{
	public string Codice { get; set; } = "";
	public string Descrizione { get; set; } = "";
	public bool Ischeked { get; set; }

	public string Code { get { return Codice; } set { Codice = value; } }
	public string Description { get { return Descrizione; } set { Descrizione = value; } }
	public bool Selected { get { return Ischeked; } set { Ischeked = value; } }

	public override string ToString()
	{
		return Descrizione;
	}
}
