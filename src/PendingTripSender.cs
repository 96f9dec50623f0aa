using DalveRa;
using DalveRa.Classi;
using DalveRa.Structs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

class PendingTripSender
{
    Android.App.Activity Main;

    public void Start(Android.App.Activity main)
    {
        Main = main;

        Task.Factory.StartNew(BackGround);
    }

    void BackGround()
    {
        int secondi = 30;

        SessionState.IsPendingTripSenderStarted = true;

        secondi = ConfigStore.FindTripCheckInterval();
        if (secondi < 30)
        {
            secondi = 30;
        }

        do
        {
            if (SessionState.Token.IsValorizzato()) { break; }

            NotificaClienti();

            Thread.Sleep(secondi * 1000);
        }
        while (true);
    }

    void NotificaClienti()
    {
        if (SessionState.Revision == 0) { return; }

        // Avvio
        StatusFlagLoader v_dtInClientiAvvia = new StatusFlagLoader();
        if (v_dtInClientiAvvia.Check() == false) { return; }
        if (v_dtInClientiAvvia.IsEnabled == false)
        {
            FineViaggio();
            return;
        }
        // Stato
        ActiveFlagLoader v_dtInClientiIn = new ActiveFlagLoader();
        if (v_dtInClientiIn.Load() == false) { return; }
        if (v_dtInClientiIn.IsActive == false) { return; }
        // Stampati
        ReportUploader v_dtInClientiStampati = new ReportUploader();
        if (v_dtInClientiStampati.Upload() == false) { return; }
        // Dettagli
        ProductDetailsLoader v_dtInClientiDettagli = new ProductDetailsLoader();
        if (v_dtInClientiDettagli.LoadDetails() == false) { return; }
        //
        SessionState.Revision = v_dtInClientiDettagli.Flags;
        SessionState.Author = v_dtInClientiDettagli.Code;
        SessionState.Status = v_dtInClientiDettagli.Kind;
        SessionState.Location = v_dtInClientiDettagli.Description;
        SessionState.Position = v_dtInClientiDettagli.SecondNumber;
        SessionState.Plate = v_dtInClientiDettagli.Label;
        SessionState.Vehicle = v_dtInClientiDettagli.Unit;
        SessionState.Driver = v_dtInClientiDettagli.Barcode;
        SessionState.Route = v_dtInClientiDettagli.Location;
        SessionState.Origin = v_dtInClientiDettagli.Batch;
        SessionState.Destination = v_dtInClientiDettagli.Status;
        SessionState.Customer = v_dtInClientiDettagli.Reference;
        SessionState.Reference = v_dtInClientiDettagli.Notes;

        if (AppFlow.PreparaViaggio() == false) { return; }

        // Prossimo Utente
        FileDownloader v_dtInClientiProssimoUtente = new FileDownloader();
        if (v_dtInClientiProssimoUtente.DownloadFile() == false) { return; }

        List<AppFlow.OrderGroup> InClienti_PODOperazione = new List<AppFlow.OrderGroup>();
        foreach (AppFlow.OrderGroup cliente in AppFlow.Optimized)
        {
            InClienti_PODOperazione.Add(cliente);
        }
        // Verifica viaggio
        if (AppFlow.VerificaViaggio() == false) { return; }
        // Riordino
        List<AppFlow.OrderGroup> ClientiNew = new List<AppFlow.OrderGroup>();
        List<AppFlow.OrderGroup> ClientiOld = new List<AppFlow.OrderGroup>();
        // Nuovi
        foreach (AppFlow.OrderGroup cliente in AppFlow.Optimized)
        {
            if (InClienti_PODOperazione.Exists(c => c.Indirizzo == cliente.Indirizzo && c.DataConsegna == cliente.DataConsegna && c.OraConsegna == cliente.OraConsegna && c.Localita == cliente.Localita && c.Riferimento == cliente.Riferimento && c.CAP == cliente.CAP))
            {
            }
            else
            {
                ClientiNew.Add(cliente);
            }
        }
        // Vecchi
        foreach (AppFlow.OrderGroup cliente in InClienti_PODOperazione)
        {
            if (AppFlow.Optimized.Exists(c => c.Indirizzo == cliente.Indirizzo && c.DataConsegna == cliente.DataConsegna && c.OraConsegna == cliente.OraConsegna && c.Localita == cliente.Localita && c.Riferimento == cliente.Riferimento && c.CAP == cliente.CAP))
            {
            }
            else
            {
                ClientiOld.Add(cliente);
            }
        }
        //
        List<ModificaViaggio> Cambi = new List<ModificaViaggio>();
        // Nuovi
        foreach (AppFlow.OrderGroup cliente in ClientiNew)
        {
            string Stringa = LocalizedText.GetTranslation(StringResolver.Get(52183)) + StringResolver.Get(52164);
            if (cliente.NumAC == 0)
            {
                Stringa += LocalizedText.GetTranslation(StringResolver.Get(52196)).ToLower();
            }
            else
            {
                if (cliente.Presenza == 0)
                {
                    Stringa += LocalizedText.GetTranslation(StringResolver.Get(52201)).ToLower();
                }
                else
                {
                    Stringa += LocalizedText.GetTranslation(StringResolver.Get(52166)).ToLower();
                }
            }

            string Stringa1 = cliente.Indirizzo + " " + cliente.Localita;
            if (cliente.Riferimento.IsValorizzata())
            {
                Stringa1 += " (" + cliente.Riferimento + ")";
            }

            Cambi.Add(new ModificaViaggio
            {
                Azione = Stringa,
                Indirizzo = Stringa1,
            });
        }
        // Old
        foreach (AppFlow.OrderGroup cliente in ClientiOld)
        {
            string Stringa = LocalizedText.GetTranslation(StringResolver.Get(54922)) + StringResolver.Get(52164);
            if (cliente.NumAC == 0)
            {
                Stringa += LocalizedText.GetTranslation(StringResolver.Get(52196)).ToLower();
            }
            else
            {
                if (cliente.Presenza == 0)
                {
                    Stringa += LocalizedText.GetTranslation(StringResolver.Get(52201)).ToLower();
                }
                else
                {
                    Stringa += LocalizedText.GetTranslation(StringResolver.Get(52166)).ToLower();
                }
            }

            string Stringa1 = cliente.Indirizzo + " " + cliente.Localita;
            if (cliente.Riferimento.IsValorizzata())
            {
                Stringa1 += " (" + cliente.Riferimento + ")";
            }

            Cambi.Add(new ModificaViaggio
            {
                Azione = Stringa,
                Indirizzo = Stringa1,
            });
        }

        AlertSender v_dmMessaggio = new AlertSender();
        if (v_dmMessaggio.SendAlert(StringResolver.Get(54964)) == false) { return; }

        try
        {
            Android.Media.MediaPlayer player = Android.Media.MediaPlayer.Create(Main, Resource.Raw.notify);
            player.Start();
        }
        catch
        {

        }
        if (SessionState.IsInBackground)
        {
            CambioAutomaticoViaggio(LocalizedText.GetTranslation(StringResolver.Get(54950)), Cambi);
        }
        else
        {
            ViaggioCambiato(LocalizedText.GetTranslation(StringResolver.Get(54950)), Cambi);
        }
    }

    void ViaggioCambiato(string titolo, List<ModificaViaggio> modifiche)
    {
        if (modifiche.Count == 0)
        {
            Dialogs.ShowMessage(Main, titolo);
        }
        else
        {
            Dialogs.ShowTripChanges(Main, modifiche);
        }

        Main.RunOnUiThread(AggiornaLista);
    }

    void CambioAutomaticoViaggio(string titolo, List<ModificaViaggio> modifiche)
    {
        Dialogs.NotificaLiberoOConfermaAzione(Main, LocalizedText.GetTranslation(StringResolver.Get(55876)), LocalizedText.GetTranslation(StringResolver.Get(55555)), 1001);

        SessionState.HasParkedMessage = true;
        SessionState.ParkedMessage = titolo;
        SessionState.TripChanges = new List<ModificaViaggio>();
        foreach (ModificaViaggio m in modifiche)
        {
            SessionState.TripChanges.Add(m);
        }
        SessionState.IsBackgroundNotified = true;
    }

    void FineViaggio()
    {
        AppFlow.AzzeraViaggio();

        try
        {
            Android.Media.MediaPlayer player = Android.Media.MediaPlayer.Create(Main, Resource.Raw.notify);
            player.Start();
        }
        catch
        {

        }
        if (SessionState.IsInBackground)
        {
            FineViaggioAutomatico();
        }
        else
        {
            FineViaggioNotifica();
        }
    }

    void FineViaggioNotifica()
    {
        Main.RunOnUiThread(AggiornaLista);
        Dialogs.ShowMessage(Main, LocalizedText.GetTranslation(StringResolver.Get(55657)));
    }

    void FineViaggioAutomatico()
    {
        Dialogs.NotificaLiberoOConfermaAzione(Main, LocalizedText.GetTranslation(StringResolver.Get(55443)), LocalizedText.GetTranslation(StringResolver.Get(55518)), 1000);

        SessionState.HasParkedMessage = true;
        SessionState.ParkedMessage = LocalizedText.GetTranslation(StringResolver.Get(55534));
        SessionState.TripChanges = new List<ModificaViaggio>();
        SessionState.IsBackgroundNotified = true;
    }

    void AggiornaLista()
    {
        SessionState.SyncMode v_Modo = SessionState.SyncState;

        if (v_Modo == SessionState.SyncMode.Idle)
        {
            Main.FragmentManager.BeginTransaction().Replace(Resource.Id.content, new SecondaryFragment()).Commit();
        }
        else if (v_Modo == SessionState.SyncMode.Pending)
        {
            Main.FragmentManager.BeginTransaction().Replace(Resource.Id.content, new TertiaryFragment()).Commit();
        }
    }
}
