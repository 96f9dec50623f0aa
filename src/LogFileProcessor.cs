using System;
using System.Collections.Generic;
using DalveRa.Classi;
using System.Threading.Tasks;

class LogFileProcessor
{
    Android.App.Activity Main;

    public void Start(Android.App.Activity main)
    {
        Main = main;

        Task.Factory.StartNew(BackGround);
    }

    void BackGround()
    {
        SessionState.IsLogFileProcessorStarted = true;

        do
        {
            ConsegnaInTerminal();

            System.Threading.Thread.Sleep(10000);
        }
        while (true);
    }

    void ConsegnaInTerminal()
    {
        if (Dialogs.CheckConnection(Main) == false) { return; }

        List<string> v_Files = FileRW.GetFiles("DaComunicare/");

        foreach (string v_Rfe in v_Files)
        {
            if (System.IO.Path.GetExtension(v_Rfe) == ".abd")
            {
                // Trasmetto
                Trasmetti(v_Rfe);
            }
        }
    }

    void Trasmetti(string CurrentFile)
    {
        byte[] v_byDati = new byte[0];

        if (FileRW.ReadAllBytes(CurrentFile, ref v_byDati) == false) { return; }

        if (SessionState.IsEnabled)
        {
            FileRW.WriteLog(DateTime.Now.ToShortDateTimeString() + " " + CurrentFile + " dim. " + v_byDati.Length.ToString() + " trasmetto a SydalorRfId");
        }

        if (v_byDati.Length > 0)
        {
            // Comprimo il File
            byte[] v_byDatiCompress = new byte[0];
            if (Dialogs.Deflate(v_byDati, ref v_byDatiCompress) == false)
            {
                if (SessionState.IsEnabled)
                {
                    FileRW.WriteLog(DateTime.Now.ToShortDateTimeString() + " Error compress file");
                }

                return;
            }
            else
            {
                if (SessionState.IsEnabled)
                {
                    FileRW.WriteLog(DateTime.Now.ToShortDateTimeString() + " Compress ok");
                }
            }

            if (new DeviceLogSender().SendLog(System.IO.Path.GetFileName(CurrentFile), v_byDatiCompress) == false) { return; }
        }

        // Rimuovo il file
        if (FileRW.Delete(CurrentFile) == false)
        {
            if (SessionState.IsEnabled)
            {
                FileRW.WriteLog(DateTime.Now.ToShortDateTimeString() + " Error on delete ");
            }
        }
        else
        {
            if (SessionState.IsEnabled)
            {
                FileRW.WriteLog(DateTime.Now.ToShortDateTimeString() + " Delete current file ");

                return;
            }
        }
    }
}
