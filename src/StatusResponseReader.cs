/*
 * Sends localita, pass, a hex form of the uppercased sede and an identifier to the server. From
 * the reply it stores the user, company and session codes together with message, detail and token
 * text. No SessionState values are read or written here. The properties return the stored values,
 * which keep their defaults until a call succeeds with a non-empty reply.
 */
using System;

class StatusResponseReader
{
    /// <summary>
    /// Returns false only when the exchange fails. An empty reply still returns true and leaves
    /// previous values in place.
    /// </summary>
    public bool SendStatusRequest(string localita, string pass, string sede, string identifier)
    {
        RecordWriter writer = new RecordWriter();

        writer.DeclareText(StringResolver.Get(43745), StringResolver.Get(43542));
        writer.DeclareText(StringResolver.Get(43523), localita);
        writer.DeclareText(StringResolver.Get(43575), pass);
        // sede is uppercased before hex encoding, so inputs that differ only in letter case are
        // sent identically.
        writer.DeclareText(StringResolver.Get(43566), Dialogs.StringToHex(sede.ToUpper()));
        writer.DeclareText(StringResolver.Get(43641), identifier);

        byte[] reply = new byte[0];

        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref reply))
            return false;

        if (reply.Length > 0)
        {
            RecordSetReader reader = new RecordSetReader(reply);

            // Each row overwrites all six fields, so only the last row's values remain.
            while (reader.MoveNext())
            {
                codiceUtente = reader.GetInt32(StringResolver.Get(43626));
                codiceAzienda = reader.GetInt16(StringResolver.Get(43618));
                codiceSessione = reader.GetInt32(StringResolver.Get(43418));

                messaggio = reader.GetText(StringResolver.Get(43288));
                dettaglio = reader.GetText(StringResolver.Get(43506));
                token = reader.GetText(StringResolver.Get(43286));
            }
        }

        return true;
    }

    public int UserCode
    {
        get { return codiceUtente; }
    }
    public Int16 CompanyCode
    {
        get { return codiceAzienda; }
    }
    public int SessionCode
    {
        get { return codiceSessione; }
    }
    public String Message
    {
        get { return messaggio; }
    }
    public String Detail
    {
        get { return dettaglio; }
    }
    public String Token
    {
        get { return token; }
    }


    /// <summary>
    /// The numeric codes default to 0 and the texts to empty strings.
    /// </summary>
    private int codiceUtente;
    private Int16 codiceAzienda;
    private int codiceSessione;
    private string messaggio = "";
    private string dettaglio = "";
    private string token = "";
}
