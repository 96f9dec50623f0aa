namespace DalveRa.Classi
{
    public static class Extensions_Bool
    {

        #region "Conversioni"

        public static string ToStringSiNo(this bool Valore)
        {
            if (Valore)
            {
                return "Sì";
            }
            else
            {
                return "No";
            }
        }


        #endregion

    }
}
