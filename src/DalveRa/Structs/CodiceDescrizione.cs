/*
 * Pairs two strings in one value type; both are null by default.
 */
namespace DalveRa.Structs
{
    public struct CodiceDescrizione
    {
        public string Codice;
        public string Descrizione;
    }
}
