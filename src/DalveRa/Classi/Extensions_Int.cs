namespace DalveRa.Classi
{
    public static class Extensions_Int
    {

        #region "Funzioni"

        /// <summary> 
        /// Controlla se ho un oggetto valorizzato 
        /// </summary>
        /// <param name="Valore"></param>
        /// <returns></returns>
        public static bool IsValorizzato(this int Valore)
        {
            if (Valore == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary> 
        /// Controlla se ho un oggetto valorizzato 
        /// </summary>
        /// <param name="Valore"></param>
        /// <returns></returns>
        public static bool IsValorizzata(this int Valore)
        {
            return IsValorizzato(Valore);
        }

        #endregion

    }
}
