/*
 * Extension methods on DateTime that treat the default value as "not entered", give the first and
 * last second of a day, and format a value as date plus time. An unset value is formatted as empty
 * text.
 */
using System;

namespace DalveRa
{
    namespace Classi
    {
        #region Estensioni
        public static class DataOra
        {
            public static bool Immessa(this DateTime Valore)
            {
                if (Valore.Day == 0 && Valore.Month == 0 && Valore.Year == 0 && Valore.Hour == 0 && Valore.Minute == 0 && Valore.Second == 0)
                {
                    return false;
                }
                else
                {
                    // 1/1/0001 00:00:00 (default(DateTime), the same as Blank) counts as not
                    // entered; milliseconds are not compared. Any other value, including midnight
                    // on another day, counts as entered.
                    if (Valore.Day == 1 && Valore.Month == 1 && Valore.Year == 1 && Valore.Hour == 0 && Valore.Minute == 0 && Valore.Second == 0)
                        return false;
                    else
                        return true;
                }
            }

            public static System.DateTime Blank { get { return new DateTime(1, 1, 1, 0, 0, 0); } }
            public static System.DateTime OraInizio(this DateTime Valore) { return new DateTime(Valore.Year, Valore.Month, Valore.Day); }
            /// <summary>
            /// Seconds stop at 59 and milliseconds are zero, so 23:59:59.5 on the same day falls
            /// after OraFine.
            /// </summary>
            public static System.DateTime OraFine(this DateTime Valore) { return new DateTime(Valore.Year, Valore.Month, Valore.Day, 23, 59, 59); }
            public static string ToStringDateTime(this DateTime Valore)
            {
                if (!Valore.Immessa())
                    return "";

                // Both parts use the current culture's short formats, separated by two spaces.
                return Valore.ToShortDateString() + "  " + Valore.ToShortTimeString();
            }
        }
        #endregion
    }
}
