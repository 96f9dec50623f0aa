/// <summary>
/// Translation keys of the photo and signature screens, and the separator between a message and
/// its request type.
/// </summary>
static class StringsMessage
{
	public const string endchar = "\n";
	public const string doc_obbligatoro = "doc_obbligatoro";
	public const string cartella_inesistente = "cartella_inesistente";
	public const string annulla = "annulla";
	public const string accetta = "accetta";
	public const string menu_usa_galleria = "menu_usa_galleria";
	public const string menu_usa_galleria_disabilitata = "menu_usa_galleria_disabilitata";
	public const string scatta_un_foto = "scatta_un_foto";
	public const string firma_operatore_title = "firma_operatore_title";
	public const string firma_operatore_nofirma = "firma_operatore_nofirma";
	public const string inserisci_nominativo = "inserisci_nominativo";
}
