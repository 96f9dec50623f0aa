using System;

namespace DalveRa.Classi
{
    public static class Extensions_DateTime
    {

        #region "Funzioni"

        /// <summary> 
        /// Controlla se ho un oggetto valorizzato 
        /// </summary>
        /// <param name="Valore"></param>
        /// <returns></returns>
        public static bool IsValorizzata(this DateTime Valore)
        {
            if (Valore.Day == 0 && Valore.Month == 0 && Valore.Year == 0 && Valore.Hour == 0 && Valore.Minute == 0 && Valore.Second == 0)
                return false;

            if (Valore.Day == 1 && Valore.Month == 1 && Valore.Year == 1 && Valore.Hour == 0 && Valore.Minute == 0 && Valore.Second == 0)
                return false;

            return true;
        }

        #endregion

        #region Conversioni

        public static string ToShortDateTimeString(this DateTime Valore)
        {
            if (!Valore.IsValorizzata())
            {
                return "";
            }
            else
            {
                return Valore.ToShortDateString() + " " + Valore.ToShortTimeString();
            }
        }

        #endregion

        #region Funzioni

        /// <summary>
        /// Restituisce la data rimuovendo l'orario
        /// </summary>
        /// <param name="Valore"></param>
        /// <returns></returns>
        public static DateTime SoloData(this DateTime Valore)
        {
            return new DateTime(Valore.Year, Valore.Month, Valore.Day, 0, 0, 0);
        }

        #endregion

    }
}
