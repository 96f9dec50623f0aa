using DalveRa.TableItems;

/// <summary>
/// One row of a detail table: its caption, its value and its kind.
/// </summary>
class DetailRow
{
	public string Titolo { get; set; }
	public string Valore { get; set; }
	public TipoRigaDettaglio Tipo { get; set; }
}
