/*
 * Each class here sends one kind of request to the server through Dialogs.SendReceiveData. Every
 * request is built in a RecordWriter that opens with the Action code and the session values
 * IDSessione, Utente and Password taken from SessionState. The reader classes parse the reply with
 * RecordSetReader into a list or fields that a property then exposes. The exporters and uploaders
 * check Dialogs.CheckConnection first. When there is no connection, or in some classes when the
 * send fails, they write the request bytes to a GUID-named ".sydalor" file instead. After a
 * successful export, the current AppFlow step is closed, saved and refreshed.
 */
using System;

/// <summary>
/// Fetches the item rows for one terminal and keeps them in a list that the Items property exposes.
/// </summary>
internal class ItemSyncService
{
    /// <summary>
    /// One row of the Hnd120 reply. Its fields are filled from columns whose names do not match the
    /// field names, so the mapping in SyncItems is the only guide to what each field holds.
    /// </summary>
    public struct ItemRecord
    {
        public string Code;
        public string Label;
        public string Name;
        public string Reference;
        public int Quantity;
        public int Position;
        public decimal Price;
        public decimal Total;
        public bool IsMatched;
    }
    /// <summary>
    /// Replaced on each successful SyncItems call. Items returns this same instance, so a caller
    /// that keeps the list sees the contents of later refreshes.
    /// </summary>
    private System.Collections.Generic.List<ItemSyncService.ItemRecord> items = new System.Collections.Generic.List<ItemSyncService.ItemRecord>();
    public ItemSyncService()
    {
    }
    /// <summary>
    /// Returns false when the exchange fails, and in that case the previous items stay in place.
    /// Returns true on success, even when the reply is empty, which leaves the list empty.
    /// </summary>
    public bool SyncItems(int terminal)
    {
        var writer = new RecordWriter();
        writer.DeclareText("Action", "Hnd120");
        writer.DeclareInt32("IDSessione", SessionState.Index);
        writer.DeclareInt32("Utente", SessionState.Offset);
        writer.DeclareText("Password", SessionState.Code);
        writer.DeclareInt32("Terminale", terminal);
        // Starts as an empty array; SendReceiveData fills it through the ref parameter.
        var response = new byte[0];
        if (!Dialogs.SendReceiveData(writer.ToFlagBytes(true), ref response))
        {
            return false;
        }
        // The list is cleared only after a successful exchange, so a failed call never wipes
        // earlier data.
        this.items.Clear();
        // An empty reply counts as success with zero rows, and no RecordSetReader is created for
        // it.
        if (response.Length != 0)
        {
            var dataReader = new RecordSetReader(response);
            while (dataReader.MoveNext())
            {
                ItemSyncService.ItemRecord item = default(ItemSyncService.ItemRecord);
                // Column-to-field mapping as read: Total comes from Altitudine, Quantity from
                // CodiceOggetto, Code from Descrizione and Name from CodiceRicerca. Change each
                // pairing on its own, because the column names are what the reply carries.
                item.Total = dataReader.GetDecimal("Altitudine");
                item.Name = dataReader.GetText("CodiceRicerca");
                item.Quantity = dataReader.GetInt32("CodiceOggetto");
                item.Code = dataReader.GetText("Descrizione");
                item.IsMatched = false;
                // IsMatched is true only when Evento, CodiceOggetto and LocazioneDipOrig2 all hold
                // the same value. For example, 5, 5 and 5 gives true, while 5, 5 and 6 gives
                // false. Quantity and Position hold CodiceOggetto and Evento, so a matched item
                // always has Quantity equal to Position.
                if (dataReader.GetInt32("Evento") == dataReader.GetInt32("CodiceOggetto")
                    && dataReader.GetInt32("LocazioneDipOrig2") == dataReader.GetInt32("Evento"))
                {
                    item.IsMatched = true;
                }
                item.Reference = dataReader.GetText("CodiceRicerca2");
                item.Position = dataReader.GetInt32("Evento");
                item.Label = dataReader.GetText("DescEvento");
                item.Price = dataReader.GetDecimal("Latitudine");
                this.items.Add(item);
            }
        }
        return true;
    }
    /// <summary>
    /// Returns the live list rather than a copy.
    /// </summary>
    public System.Collections.Generic.List<ItemSyncService.ItemRecord> Items
    {
        get
        {
            return this.items;
        }
    }
}
/// <summary>
/// Sends a job report with its images, or queues it to a file when the device is offline.
/// </summary>
internal class JobReportExporter
{
    /// <summary>
    /// Returns true after the report is either sent or written to a file, and in both cases closes
    /// stepId through AppFlow. Returns false when the file write or the send fails, and then
    /// AppFlow is not touched.
    /// </summary>
    public bool ExportReport(Android.App.Activity activity, short stepId, string jobCode, string finishedCode, string notes, string reel, System.Collections.Generic.List<DalveRa.Structs.Immagine> frontImages, System.Collections.Generic.List<DalveRa.Structs.Immagine> backImages)
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd283");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareInt32("InviaSempreIMEI", SessionState.Revision);
        bytesWriter.DeclareInt16("PalmareAttivita", stepId);
        bytesWriter.DeclareDecimal("Latitudine", SessionState.Latitude);
        bytesWriter.DeclareDecimal("Longitudine", SessionState.Longitude);
        // DateTime.Now is taken when the request is built. A queued file therefore carries the
        // creation time, not the time it is later sent.
        bytesWriter.DeclareDateTime("TimeStamp", DateTime.Now);
        bytesWriter.DeclareText("CodiceLavoro", jobCode);
        bytesWriter.DeclareText("CodiceFinito", finishedCode);
        bytesWriter.DeclareText("Note", notes);
        bytesWriter.DeclareText("Bobina", reel);
        // Passing false and null packs only the front and back images into a text value, with no
        // signature.
        bytesWriter.DeclareText("DirImmagini", Dialogs.PackAttachmentsText(false, null, frontImages, backImages));
        // Offline path. The request is kept on disk instead of being sent.
        if (!Dialogs.CheckConnection(activity))
        {
            // A fresh GUID makes the file name unique for each call. This path stores
            // ToFlagBytes(true), while the online path sends Serialize().
            if (!DalveRa.Classi.FileRW.WriteAllBytes(Guid.NewGuid().ToString() + "_SpostaLavoro.sydalor", bytesWriter.ToFlagBytes(true)))
            {
                return false;
            }
            else
            {
                // The step is closed, saved and refreshed in that order, the same sequence the
                // online branch uses.
                AppFlow.Close(stepId);
                AppFlow.Save();
                AppFlow.Refresh();
                return true;
            }
        }
        var response = new byte[0];
        if (!Dialogs.SendReceiveData(bytesWriter.Serialize(), ref response))
        {
            return false;
        }
        AppFlow.Close(stepId);
        AppFlow.Save();
        AppFlow.Refresh();
        return true;
    }
}
internal class ShipmentExporter
{
    /// <summary>
    /// Spreads the packaging entries into four delivered slots and four returned slots, builds a
    /// nested record set of signature rows, and then sends the whole request or writes it to a
    /// file. The image files are deleted only after one of those succeeds.
    /// </summary>
    public bool ExportShipment(Android.App.Activity activity, short stepId, string code, string reference, decimal firstValue, decimal secondValue, decimal thirdValue, bool includeSignature, string additionalInfo, System.Drawing.PointF[] signaturePoints, Android.Graphics.Bitmap signature, System.Collections.Generic.List<DalveRa.Structs.Immagine> frontImages, System.Collections.Generic.List<DalveRa.Structs.Immagine> backImages, System.Collections.Generic.List<DalveRa.Structs.ImballaggioSupporto> packaging, System.Collections.Generic.List<string> signatureRows, int counter, string signer)
    {
        // Unused slots keep these empty strings and zero quantities, and they are still declared
        // in the request.
        string deliveredCode1 = "";
        string deliveredState1 = "";
        short deliveredQuantity1 = 0;
        string deliveredCode2 = "";
        string deliveredState2 = "";
        short deliveredQuantity2 = 0;
        string deliveredCode3 = "";
        string deliveredState3 = "";
        short deliveredQuantity3 = 0;
        string deliveredCode4 = "";
        string deliveredState4 = "";
        short deliveredQuantity4 = 0;
        string returnedCode1 = "";
        string returnedState1 = "";
        string returnedVoucher1 = "";
        short returnedQuantity1 = 0;
        string returnedCode2 = "";
        string returnedState2 = "";
        string returnedVoucher2 = "";
        short returnedQuantity2 = 0;
        string returnedCode3 = "";
        string returnedState3 = "";
        string returnedVoucher3 = "";
        short returnedQuantity3 = 0;
        string returnedCode4 = "";
        string returnedState4 = "";
        string returnedVoucher4 = "";
        short returnedQuantity4 = 0;
        // The counters number the entries of each kind. Only the first four of each kind fill a
        // slot. With six "C" entries, the fifth and sixth raise deliveredCount to 5 and 6, match
        // no case, and are not sent.
        int deliveredCount = 0;
        int returnedCount = 0;
        foreach (var item in packaging)
        {
            // Only the exact value "C" counts as delivered. Any other value, including lowercase
            // "c", goes to the returned slots.
            if (item.ConsegnatiRitirati == "C")
            {
                deliveredCount++;
                switch (deliveredCount)
                {
                    case 1:
                        deliveredCode1 = item.Codice;
                        deliveredState1 = item.Stato;
                        deliveredQuantity1 = item.Quantita;
                        break;
                    case 2:
                        deliveredCode2 = item.Codice;
                        deliveredState2 = item.Stato;
                        deliveredQuantity2 = item.Quantita;
                        break;
                    case 3:
                        deliveredCode3 = item.Codice;
                        deliveredState3 = item.Stato;
                        deliveredQuantity3 = item.Quantita;
                        break;
                    case 4:
                        deliveredCode4 = item.Codice;
                        deliveredState4 = item.Stato;
                        deliveredQuantity4 = item.Quantita;
                        break;
                }
            }
            else
            {
                // Returned entries also carry Buono, which delivered entries do not.
                returnedCount++;
                switch (returnedCount)
                {
                    case 1:
                        returnedCode1 = item.Codice;
                        returnedState1 = item.Stato;
                        returnedQuantity1 = item.Quantita;
                        returnedVoucher1 = item.Buono;
                        break;
                    case 2:
                        returnedCode2 = item.Codice;
                        returnedState2 = item.Stato;
                        returnedQuantity2 = item.Quantita;
                        returnedVoucher2 = item.Buono;
                        break;
                    case 3:
                        returnedCode3 = item.Codice;
                        returnedState3 = item.Stato;
                        returnedQuantity3 = item.Quantita;
                        returnedVoucher3 = item.Buono;
                        break;
                    case 4:
                        returnedCode4 = item.Codice;
                        returnedState4 = item.Stato;
                        returnedQuantity4 = item.Quantita;
                        returnedVoucher4 = item.Buono;
                        break;
                }
            }
        }
        // A separate writer with one string column, PuntiFirma, holds one packed row per entry of
        // signatureRows. Its bytes go into ListaPuntiFirma further down.
        var signatureWriter = new RecordWriter();
        signatureWriter.Declare("PuntiFirma", RecordWriter.FieldKind.String);
        foreach (var row in signatureRows)
        {
            // Each row is built with ClearValues, then SetText, then Pack, in that order. An empty
            // signatureRows means no Pack call is made.
            signatureWriter.ClearValues();
            signatureWriter.SetText("PuntiFirma", row);
            signatureWriter.Pack();
        }
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd24");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareInt32("InviaSempreIMEI", SessionState.Revision);
        // Some field names come from StringResolver.Get by number rather than from literals.
        bytesWriter.DeclareInt16(StringResolver.Get(47434), stepId);
        // SessionState.Latitude and SessionState.Longitude are declared under TipoBolla and
        // Soggetto here, not under the names used in the other requests.
        bytesWriter.DeclareDecimal("TipoBolla", SessionState.Latitude);
        bytesWriter.DeclareDecimal("Soggetto", SessionState.Longitude);
        bytesWriter.DeclareDateTime("TimeStamp", DateTime.Now);
        bytesWriter.DeclareText(StringResolver.Get(51877), code);
        bytesWriter.DeclareText(StringResolver.Get(46485), reference);
        // thirdValue is declared before secondValue. Each value is tied to the resolved name next
        // to it, so keep those pairings if you reorder these lines.
        bytesWriter.DeclareDecimal(StringResolver.Get(46173), firstValue);
        bytesWriter.DeclareDecimal(StringResolver.Get(49317), thirdValue);
        bytesWriter.DeclareDecimal(StringResolver.Get(49347), secondValue);
        bytesWriter.DeclareText("DescriIAddizionali", additionalInfo);
        bytesWriter.DeclareText("IstifFirmatario", signer);
        bytesWriter.DeclareInt32(StringResolver.Get(46796), counter);
        // Each slot value goes under the field name on its own line. For example, deliveredCode2
        // goes under "Qta" and returnedCode2 under "Buono2". The request carries only the names,
        // so moving a variable to another line changes what the receiver gets.
        bytesWriter.DeclareText("CodProdOgg", deliveredCode1);
        bytesWriter.DeclareText("CodStatoOgg", deliveredState1);
        bytesWriter.DeclareInt16("Proprieta1", deliveredQuantity1);
        bytesWriter.DeclareText("Qta", deliveredCode2);
        bytesWriter.DeclareText("DescStatoOgg2", deliveredState2);
        bytesWriter.DeclareInt16("CodProd2", deliveredQuantity2);
        bytesWriter.DeclareText("Commessa", deliveredCode3);
        bytesWriter.DeclareText("DescStatoOgg3", deliveredState3);
        bytesWriter.DeclareInt16("CodProd3", deliveredQuantity3);
        bytesWriter.DeclareText("Proprieta2", deliveredCode4);
        bytesWriter.DeclareText("Proprieta3", deliveredState4);
        bytesWriter.DeclareInt16("Proprieta4", deliveredQuantity4);
        bytesWriter.DeclareText("SegnaPosto", returnedCode1);
        bytesWriter.DeclareText("CodTipoVoceBolla", returnedState1);
        bytesWriter.DeclareInt16("CodTipoVoceBolla2", returnedQuantity1);
        bytesWriter.DeclareText("Buono", returnedVoucher1);
        bytesWriter.DeclareText("Buono2", returnedCode2);
        bytesWriter.DeclareText("CodTipoVoceBolla3", returnedState2);
        bytesWriter.DeclareInt16("Qta2", returnedQuantity2);
        bytesWriter.DeclareText("Buono3", returnedVoucher2);
        bytesWriter.DeclareText("CodTipoVoceBolla4", returnedCode3);
        bytesWriter.DeclareText("Qta3", returnedState3);
        bytesWriter.DeclareInt16("Qta4", returnedQuantity3);
        bytesWriter.DeclareText("DescBuono", returnedVoucher3);
        bytesWriter.DeclareText("DescBuono3", returnedCode4);
        bytesWriter.DeclareText(StringResolver.Get(54188), returnedState4);
        bytesWriter.DeclareInt16(StringResolver.Get(54220), returnedQuantity4);
        bytesWriter.DeclareText(StringResolver.Get(46618), returnedVoucher4);
        // Unlike the job report, the signature bitmap is packed together with the images when
        // includeSignature is set.
        bytesWriter.DeclareText("DescBuono2", Dialogs.PackAttachmentsText(includeSignature, signature, frontImages, backImages));
        // The nested signature record set is embedded as raw bytes from ToFlagBytes(true).
        bytesWriter.DeclareBytes("ListaPuntiFirma", signatureWriter.ToFlagBytes(true));
        if (!Dialogs.CheckConnection(activity))
        {
            // This offline file stores Serialize(), the same form the online branch sends.
            if (!DalveRa.Classi.FileRW.WriteAllBytes(Guid.NewGuid().ToString() + "_IstifLavoroFineRm.sydalor", bytesWriter.Serialize()))
            {
                return false;
            }
            // The images are deleted only after the file write succeeded. On failure they stay on
            // disk and the step stays open.
            DalveRa.Classi.FileRW.Delete(frontImages);
            DalveRa.Classi.FileRW.Delete(backImages);
            AppFlow.Close(stepId);
            AppFlow.Save();
            AppFlow.Refresh();
            return true;
        }
        else
        {
            var response = new byte[0];
            if (!Dialogs.SendReceiveData(bytesWriter.Serialize(), ref response))
            {
                return false;
            }
            // Same cleanup and AppFlow sequence as the offline branch, run only after the send
            // succeeded.
            DalveRa.Classi.FileRW.Delete(frontImages);
            DalveRa.Classi.FileRW.Delete(backImages);
            AppFlow.Close(stepId);
            AppFlow.Save();
            AppFlow.Refresh();
            return true;
        }
    }
}
/// <summary>
/// Reads the Hnd63 rows into a list of DatedRecord exposed by Products.
/// </summary>
internal class ProductListReader
{
    private System.Collections.Generic.List<DatedRecord> products = new System.Collections.Generic.List<DatedRecord>();
    public ProductListReader()
    {
    }
    /// <summary>
    /// Same pattern as SyncItems: false on a failed exchange with the old list kept, true
    /// otherwise, with an empty reply giving an empty list.
    /// </summary>
    public bool ReadProducts()
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd63");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        var response = new byte[0];
        if (!Dialogs.SendReceiveData(bytesWriter.ToFlagBytes(true), ref response))
        {
            return false;
        }
        this.products.Clear();
        if (response.Length != 0)
        {
            var dataReader = new RecordSetReader(response);
            while (dataReader.MoveNext())
            {
                string note = dataReader.GetText("Note");
                string shortNote = note;
                // Long notes are cut for the list view. A 150-character note gives a 103-character
                // ShortNote (100 characters plus "..."), while Note keeps the full text.
                if (note.Length > 100)
                {
                    shortNote = note.Substring(0, 100) + "...";
                }

                // Latitudine is stored only as a null flag through IsNullText, while Longitudine
                // is read as text.
                var item = new DatedRecord();
                item.ScannedValue = dataReader.GetText(StringResolver.Get(53571));
                item.PalmareCenario = dataReader.GetInt32("PalmareCenario");
                item.CreatedAt = dataReader.GetDateTime("TimeStamp");
                item.DigitatoDa = dataReader.GetText("DigitatoDa");
                item.Note = note;
                item.IsLatitudineNull = dataReader.IsNullText("Latitudine");
                item.AccuracyTimeStamp = dataReader.GetDateTime(StringResolver.Get(53608));
                item.ShortNote = shortNote;
                item.Longitudine = dataReader.GetText("Longitudine");
                products.Add(item);
            }
        }
        return true;
    }
    public System.Collections.Generic.List<DatedRecord> Products
    {
        get
        {
            return this.products;
        }
    }
}
/// <summary>
/// Sends the same Hnd63 action as ProductListReader but reads a different set of columns into
/// ValueRecord entries.
/// </summary>
internal class ActivityListReader
{
    private System.Collections.Generic.List<ValueRecord> activities = new System.Collections.Generic.List<ValueRecord>();
    public ActivityListReader()
    {
    }
    /// <summary>
    /// The list is cleared only after a successful exchange, and an empty reply leaves it empty.
    /// </summary>
    public bool ReadActivities()
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd63");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        var response = new byte[0];
        if (!Dialogs.SendReceiveData(bytesWriter.ToFlagBytes(true), ref response))
        {
            return false;
        }
        this.activities.Clear();
        if (response.Length != 0)
        {
            var dataReader = new RecordSetReader(response);
            while (dataReader.MoveNext())
            {
                var item = new ValueRecord();
                item.Istruzioni = dataReader.GetText("Istruzioni");
                // Both dates are turned into display strings with ToShortDateTimeString at read
                // time, so ValueRecord holds text rather than DateTime values.
                item.DataAssegnazione = DalveRa.Classi.Extensions_DateTime.ToShortDateTimeString(dataReader.GetDateTime("DataAssegnazione"));
                item.CodiceScioperante = dataReader.GetText("CodiceScioperante");
                item.Scioperante = dataReader.GetText("Scioperante");
                item.DataCompletamento = DalveRa.Classi.Extensions_DateTime.ToShortDateTimeString(dataReader.GetDateTime("DataCompletamento"));
                this.activities.Add(item);
            }
        }
        return true;
    }
    public System.Collections.Generic.List<ValueRecord> Activities
    {
        get
        {
            return this.activities;
        }
    }
}
/// <summary>
/// Tries to send the photo text online first and queues it to a file if that does not work.
/// </summary>
internal class PhotoUploader
{
    /// <summary>
    /// Falls back to the file both when there is no connection and when the send fails. It returns
    /// false only when that file write also fails.
    /// </summary>
    public bool UploadPhoto(Android.App.Activity activity, string photo)
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd311");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareDateTime("TimeStamp", DateTime.Now);
        bytesWriter.DeclareText(StringResolver.Get(49032), photo);
        bytesWriter.DeclareDecimal("Latitudine", SessionState.Latitude);
        bytesWriter.DeclareDecimal("Longitudine", SessionState.Longitude);
        if (Dialogs.CheckConnection(activity))
        {
            var response = new byte[0];
            if (Dialogs.SendReceiveData(bytesWriter.Serialize(), ref response))
            {
                return true;
            }
        }
        // This fallback file stores ToFlagBytes(true), while the online attempt used Serialize().
        return DalveRa.Classi.FileRW.WriteAllBytes(Guid.NewGuid().ToString() + "_SpedisciPosizioneGps.sydalor", bytesWriter.ToFlagBytes(true));
    }
}
/// <summary>
/// Reads the Hnd87 messages into VisibleRecord entries exposed by Notes.
/// </summary>
internal class NoteListReader
{
    private System.Collections.Generic.List<VisibleRecord> notes = new System.Collections.Generic.List<VisibleRecord>();
    public NoteListReader()
    {
    }
    public bool ReadNotes()
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd87");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        var response = new byte[0];
        if (!Dialogs.SendReceiveData(bytesWriter.ToFlagBytes(true), ref response))
        {
            return false;
        }
        this.notes.Clear();
        if (response.Length != 0)
        {
            var dataReader = new RecordSetReader(response);
            while (dataReader.MoveNext())
            {
                // The full message goes to Message, and a cut version goes to ShortMessage.
                string message = dataReader.GetText("SaiMessaggio");
                string shortMessage = message;
                // A message over 100 characters is shortened for ShortMessage. For example, 250
                // characters become 100 plus "...", while Message keeps the whole text.
                if (message.Length > 100)
                {
                    shortMessage = message.Substring(0, 100) + "...";
                }

                var item = new VisibleRecord();
                item.PalmareOperazione = dataReader.GetInt32("PalmareOperazione");
                // GetDateTime is read twice, and the date and time parts are joined with a space.
                // Both parts use the current culture's short formats.
                item.DataOraMessaggio = dataReader.GetDateTime("DataOraMessaggio").ToShortDateString() + " " + dataReader.GetDateTime("DataOraMessaggio").ToShortTimeString();
                // The translated label is followed by ", " and the Username. For example, a user
                // "op1" gives the translation of "Terminale: " followed by ", op1".
                item.Description = LocalizedText.GetTranslation("Terminale: ") + ", " + dataReader.GetText("Username");
                item.IsIstifMessaggioNull = dataReader.IsNullText("IstifMessaggio");
                item.CreatedTime = dataReader.GetDateTime(StringResolver.Get(50821));
                item.Message = message;
                item.ShortMessage = shortMessage;
                this.notes.Add(item);
            }
        }
        return true;
    }
    public System.Collections.Generic.List<VisibleRecord> Notes
    {
        get
        {
            return this.notes;
        }
    }
}
/// <summary>
/// Sends one value and a time in a single exchange, with no offline fallback. The reply is ignored
/// and only the success flag is returned.
/// </summary>
internal class TimestampSender
{
    public bool SendTimestamp(int value, DateTime time)
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd169");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareInt32("Proprieta1", value);
        bytesWriter.DeclareDateTime("CodCenarioInst", time);
        var response = new byte[0];
        return Dialogs.SendReceiveData(bytesWriter.ToFlagBytes(true), ref response);
    }
}
/// <summary>
/// Holds the fields of the Hnd100 reply. Until a successful parse, they keep their defaults: 0,
/// empty strings and DataOra.Blank.
/// </summary>
internal class ResultInfo
{
    private int number;
    private string detail = "";
    private string area = "";
    private DateTime date = DalveRa.Classi.DataOra.Blank;
    /// <summary>
    /// Each row overwrites all four fields, so with three rows the values of the third remain. The
    /// fields are never reset, so an empty reply or a failed call leaves the values from the
    /// previous call in place.
    /// </summary>
    public bool ParseResult()
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd100");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        var response = new byte[0];
        if (!Dialogs.SendReceiveData(bytesWriter.ToFlagBytes(true), ref response))
        {
            return false;
        }
        if (response.Length != 0)
        {
            var dataReader = new RecordSetReader(response);
            while (dataReader.MoveNext())
            {
                this.number = dataReader.GetInt32("Cenario");
                this.date = dataReader.GetDateTime("DataCenario");
                this.area = dataReader.GetText("Area");
                this.detail = dataReader.GetText("Attività");
            }
        }
        return true;
    }
    public int Number
    {
        get
        {
            return this.number;
        }
    }
    public DateTime Date
    {
        get
        {
            return this.date;
        }
    }
    public string Area
    {
        get
        {
            return this.area;
        }
    }
    public string Detail
    {
        get
        {
            return this.detail;
        }
    }
}
/// <summary>
/// Never contacts the server. It compresses the bitmap to JPEG and writes the request into a file
/// under a fixed folder.
/// </summary>
internal class ImageUploader
{
    public bool UploadImage(Android.App.Activity activity, Android.Graphics.Bitmap image, string userName)
    {
        var bytesWriter = new RecordWriter();
        // Compression happens before any field is declared, so the JPEG bytes are ready for
        // ProdottoDanneggiato.
        var imageBytes = Dialogs.CompressJpeg(image);
        bytesWriter.DeclareText("Action", "Hnd175");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareDateTime("TimeStamp", DateTime.Now);
        bytesWriter.DeclareText("NomeUtente", userName);
        bytesWriter.DeclareBytes("ProdottoDanneggiato", imageBytes);
        // Relative folder path with backslash separators. The file name is this folder, then a
        // GUID, then the suffix.
        string folder = "DPC\\SegnalazioneCollo\\Pictures\\";
        var guid = Guid.NewGuid();
        return DalveRa.Classi.FileRW.WriteAllBytes(folder + guid.ToString() + "_SegnalazioneCollo.sydalor", bytesWriter.ToFlagBytes(true));
    }
}
/// <summary>
/// Sends the current position and motion values from SessionState along with local and UTC
/// timestamps.
/// </summary>
internal class SnapshotSender
{
    /// <summary>
    /// No offline fallback, and the reply content is discarded.
    /// </summary>
    public bool SendSnapshot()
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd41");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareDecimal("Latitudine", SessionState.Latitude);
        bytesWriter.DeclareDecimal("Longitudine", SessionState.Longitude);
        bytesWriter.DeclareInt32("TipoPal", SessionState.Speed);
        bytesWriter.DeclareInt32("TipoOperaz", SessionState.Bearing);
        bytesWriter.DeclareDateTime("TimeStamp", DateTime.Now);
        // Now is read separately from the TimeStamp line, so the two values can differ slightly.
        bytesWriter.DeclareDateTime("TimeStampUto", DateTime.Now.ToUniversalTime());
        bytesWriter.DeclareDateTime("TimeStampInire", SessionState.PositionTimeCet);
        // ToUniversalTime depends on the Kind of PositionTimeCet and on the device time zone.
        bytesWriter.DeclareDateTime("TimeStampInireUto", SessionState.PositionTimeCet.ToUniversalTime());
        bytesWriter.DeclareInt32("InviaSempreIMEI", SessionState.Revision);
        var response = new byte[0];
        return Dialogs.SendReceiveData(bytesWriter.ToFlagBytes(true), ref response);
    }
}
/// <summary>
/// Sends a terminal notification online when possible, and otherwise queues it to a file.
/// </summary>
internal class NotificationSender
{
    /// <summary>
    /// As in PhotoUploader, a failed send also falls through to the file. The method returns false
    /// only when the file write fails.
    /// </summary>
    public bool SendNotification(Android.App.Activity activity, string terminalId, string parameters)
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd351");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareInt32("InviaSempreIMEI", SessionState.Revision);
        bytesWriter.DeclareDateTime("TimeStamp", DateTime.Now);
        bytesWriter.DeclareText("TerminalID", terminalId);
        bytesWriter.DeclareText("PArametri", parameters);
        if (Dialogs.CheckConnection(activity))
        {
            var response = new byte[0];
            if (Dialogs.SendReceiveData(bytesWriter.Serialize(), ref response))
            {
                return true;
            }
        }
        return DalveRa.Classi.FileRW.WriteAllBytes(Guid.NewGuid().ToString() + "_LogaDati.sydalor", bytesWriter.ToFlagBytes(true));
    }
}
/// <summary>
/// Sends cell network data for the session, with no offline fallback, and returns only the success
/// flag.
/// </summary>
internal class DiagnosticsSender
{
    public bool SendDiagnostics(int timingAdvance, short countryCode)
    {
        var bytesWriter = new RecordWriter();
        bytesWriter.DeclareText("Action", "Hnd88");
        bytesWriter.DeclareInt32("IDSessione", SessionState.Index);
        bytesWriter.DeclareInt32("Utente", SessionState.Offset);
        // Adds a WSAuthToken field resolved through StringResolver, which the other requests do
        // not carry.
        bytesWriter.DeclareText("WSAuthToken", StringResolver.Get(47183));
        bytesWriter.DeclareText("Password", SessionState.Code);
        bytesWriter.DeclareDateTime("TimeStamp", DateTime.Now);
        // UtcNow is read on its own, so it may be a moment apart from the local TimeStamp above.
        bytesWriter.DeclareDateTime("TimeStampUto", DateTime.UtcNow);
        // SessionState.Latitude and SessionState.Longitude are declared under SaiIMEI and SaiICCID
        // in this request.
        bytesWriter.DeclareDecimal("SaiIMEI", SessionState.Latitude);
        bytesWriter.DeclareDecimal("SaiICCID", SessionState.Longitude);
        bytesWriter.DeclareText("SaiCellId", SessionState.Token);
        bytesWriter.DeclareText("LocationAreaCode", SessionState.Suffix);
        bytesWriter.DeclareInt32("TimingAdvance", timingAdvance);
        bytesWriter.DeclareInt16("MobileCountryCode", countryCode);
        var response = new byte[0];
        return Dialogs.SendReceiveData(bytesWriter.Serialize(), ref response);
    }
}
