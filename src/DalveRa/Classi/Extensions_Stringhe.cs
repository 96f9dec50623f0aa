using System;
using System.Globalization;

namespace DalveRa.Classi
{
    public static class Extensions_Stringhe
    {

        #region "Funzioni"

        /// <summary> 
        /// Controlla se ho un oggetto valorizzato 
        /// </summary>
        public static bool IsValorizzato(this string Valore)
        {
            return Valore != null && Valore.Trim() != "";
        }

        public static bool IsValorizzata(this string Valore)
        {
            return IsValorizzato(Valore);
        }

        #endregion

        #region Conversioni

        public static int ToInt(this string Valore)
        {
            int.TryParse(Valore, NumberStyles.Integer, CultureInfo.InvariantCulture, out int Risultato);
            return Risultato;
        }

        public static short ToShort(this string Valore)
        {
            short.TryParse(Valore, NumberStyles.Integer, CultureInfo.InvariantCulture, out short Risultato);
            return Risultato;
        }

        public static decimal ToDecimal(this string Valore)
        {
            decimal.TryParse(Valore, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal Risultato);
            return Risultato;
        }

        public static bool ToBool(this string Valore)
        {
            if (!Valore.IsValorizzato())
                return false;
            switch (Valore.Trim().ToUpper())
            {
                case "1":
                case "S":
                case "SI":
                case "TRUE":
                    return true;
                default:
                    return false;
            }
        }

        #endregion

    }
}
