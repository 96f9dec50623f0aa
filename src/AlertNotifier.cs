using DalveRa;
using DalveRa.Classi;
using System.Threading;
using System.Threading.Tasks;

class AlertNotifier
{
    Android.App.Activity Main;

    bool IsMessagePresenceOpen;

    public void Start(Android.App.Activity main)
    {
        Main = main;

        Task.Factory.StartNew(BackGround);
    }

    void BackGround()
    {
        int secondi = 30;

        SessionState.IsAlertNotifierStarted = true;

        secondi = ConfigStore.FindMessageInterval();
        if (secondi < 30)
        {
            secondi = 30;
        }

        do
        {
            if (SessionState.Token.IsValorizzato()) { break; }

            Thread.Sleep(secondi * 1000);

            if (SessionState.IsLoginShown == false)
            {
                Messaggi();
            }
        }
        while (true);
    }

    void Messaggi()
    {
        if (SessionState.IsInBackground == false && IsMessagePresenceOpen == true) return;
        if (SessionState.IsInBackground == true && SessionState.IsBackgroundNotified == true) return;

        if (Dialogs.CheckConnection(Main) == false) return;

        ResultInfo v_elMessaggio = new ResultInfo();
        if (v_elMessaggio.ParseResult() == false) { return; }
        if (v_elMessaggio.Number == 0) return;

        try
        {
            Android.Media.MediaPlayer player = Android.Media.MediaPlayer.Create(Main, Resource.Raw.message);
            player.Start();
        }
        catch
        {

        }

        if (SessionState.IsInBackground)
        {
            RichiestaConferma();
        }
        else
        {
            ShowMessaggioPresenze(v_elMessaggio.Number, v_elMessaggio.Detail, v_elMessaggio.Area);
        }
    }

    void RichiestaConferma()
    {
        Dialogs.NotificaLiberoOConfermaAzione(Main, LocalizedText.GetTranslation(StringResolver.Get(52050)), LocalizedText.GetTranslation(StringResolver.Get(52078)), 2000);
        SessionState.IsBackgroundNotified = true;
    }

    // Messaggio Presenze
    void ShowMessaggioPresenze(int id, string msg, string title)
    {
        InputDialog dialog = new InputDialog(Main, id, LocalizedText.GetTranslation(StringResolver.Get(51844)) + StringResolver.Get(51892) + title, msg, false);
        dialog.OnConfirm = new InputDialog.InputConfirmHandler(MessaggioChiuso);

        Main.RunOnUiThread(delegate ()
        {
            dialog.Show(Main.FragmentManager, StringResolver.Get(51910));
        });

        IsMessagePresenceOpen = true;
    }

    void MessaggioChiuso()
    {
        IsMessagePresenceOpen = false;
    }
}
