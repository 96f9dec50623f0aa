/*
 * Pairs the strings Azione and Indirizzo as one value, both null by default.
 */
namespace DalveRa.Structs
{
    public struct ModificaViaggio
    {
        public string Azione;
        public string Indirizzo;
    }
}
