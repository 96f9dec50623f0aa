/*
 * Enumerates four row kinds numbered 0 to 3; default(TipoRigaDettaglio) is Normale.
 */
namespace DalveRa.TableItems
{
    public enum TipoRigaDettaglio { Normale = 0, Evidenziata = 1, Vuota = 2, Separazione = 3 };
}
