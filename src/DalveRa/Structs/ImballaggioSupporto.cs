/*
 * Groups six strings with a short Quantita (range -32768 to 32767); by default the strings are
 * null and Quantita is 0.
 */
namespace DalveRa.Structs
{
    public struct ImballaggioSupporto
    {
        public string Key;
        public string ConsegnatiRitirati;
        public string Buono;
        public string Codice;
        public string Stato;
        public string Descrizione;
        public short Quantita;
    };
}
