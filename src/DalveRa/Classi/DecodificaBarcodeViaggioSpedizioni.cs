/*
 * Parses shipment-trip barcodes made of the prefix "SP", dot-separated fields and the suffix "06".
 * Decoder_IdCliente hands the barcode to Test_IdCliente. Test_IdCliente checks the prefix and
 * suffix with the length-clamping substring helpers, strips them, splits the middle on dots and
 * checks the field count. It then matches field 0 against SessionState.Index and field 1 against
 * the company code, and only after that does the decoder convert year, branch and number.
 */
using System;
using System.Text;

namespace DalveRa.Classi
{
    public static class DecodificaBarcodeViaggioSpedizioni
    {
        public const string Prefisso = "SP";
        public const string Suffisso_Viaggio = "06";

        #region Decoder Viaggio Cliente

        public static bool Decoder_IdCliente(Int16 InSocieta, string InBarcode,
            out Int16 Anno, out string Filiale, out Int32 Numero)
        {
            // Outputs are set before validation, so a false return leaves zero and empty values.
            Anno = 0;
            Filiale = "";
            Numero = 0;
            if (!Test_IdCliente(InSocieta, InBarcode, Prefisso, Suffisso_Viaggio, 5, out string[] Elementi))
                return false;

            // The year is stored as two digits: element "24" becomes 2024.
            Anno = GetAnno(Elementi[2]);
            Filiale = GetStringa(Elementi[3]);
            Numero = GetInt(Elementi[4]);
            return true;
        }
        #endregion

        private static string Get_SubStringa(string InStringa, int InPosizione, int InSizeSottoStringa)
        {
            if (!Estensione(InStringa))
                return "";
            // A start past the end yields an empty string, and an overlong length is clamped to
            // the remaining characters.
            if (InPosizione > InStringa.Length - 1)
                return "";
            if (InPosizione + InSizeSottoStringa > InStringa.Length)
                return InStringa.Substring(InPosizione, InStringa.Length - InPosizione);
            return InStringa.Substring(InPosizione, InSizeSottoStringa);
        }
        private static string Get_InizioStringa(string InStringa, int InSizeStringa)
        {
            if (!Estensione(InStringa))
                return "";
            if (InSizeStringa >= InStringa.Length)
                return InStringa;
            return InStringa.Substring(0, InSizeStringa);
        }
        private static string Get_FineStringa(string InStringa, int InSizeStringa)
        {
            if (!Estensione(InStringa))
                return "";
            if (InSizeStringa >= InStringa.Length)
                return InStringa;
            return Get_SubStringa(InStringa, InStringa.Length - InSizeStringa, InSizeStringa);
        }
        /// <summary>
        /// False for null, empty or whitespace-only input, so the helpers return an empty string
        /// instead of throwing.
        /// </summary>
        private static bool Estensione(string InStringa)
        {
            if (InStringa == null)
                return false;
            if (InStringa.Trim() == "")
                return false;
            return true;
        }
        private static bool Test_IdCliente(Int16 InSocieta, string InBarcode, string InPrefisso, string InSuffisso,
            Int16 InNumeroElementi, out string[] out_Elementi)
        {
            out_Elementi = new string[0];
            InBarcode = InBarcode.Trim();

            if (Get_InizioStringa(InBarcode, InPrefisso.Length) != InPrefisso)
                return false;
            if (Get_FineStringa(InBarcode, InSuffisso.Length) != InSuffisso)
                return false;

            // For "SP3.1.24.MI.123406" this leaves "3.1.24.MI.1234". The length can't go negative:
            // any code shorter than four characters has already failed the prefix or suffix check.
            string Barcode = InBarcode.Substring(InPrefisso.Length, InBarcode.Length - InPrefisso.Length - InSuffisso.Length);

            out_Elementi = Barcode.Split('.');
            // Passing -1 skips the count check; the decoder requires exactly five fields.
            if (InNumeroElementi != -1 && out_Elementi.Length != InNumeroElementi)
                return false;

            if (out_Elementi[0].ToInt() != SessionState.Index)
                return false;
            if (out_Elementi[1].ToShort() != InSocieta)
                return false;
            return true;
        }

        public static Int16 GetAnno(string Elemento) { return (Int16)(Elemento.ToShort() + 2000); }
        public static string GetStringa(string Elemento) { return Elemento.ToUpper(); }
        public static Int16 GetShort(string Elemento) { return Elemento.ToShort(); }
        public static Int32 GetInt(string Elemento) { return Elemento.ToInt(); }

    }
}
