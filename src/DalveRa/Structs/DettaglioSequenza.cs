/*
 * Pairs a short Id with a string; copies don't share later edits.
 */
namespace DalveRa.Structs
{
    public struct DettaglioSequenza
    {
        public short Id;
        public string RitiroConsegna;
    }
}
