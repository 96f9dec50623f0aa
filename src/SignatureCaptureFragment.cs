/*
 * Shows a signature pad and a name field for one step of a sequence, and returns the drawn points,
 * a rendered bitmap and the name through SubmitCallback. The constructor stores the request text,
 * step position and count, the required flag, and any earlier name and points. OnCreateView fills
 * the pad and the field from them and wires the buttons. Save validates when required and reports
 * canceled false, Cancel returns whatever is on screen with canceled true, and Close pops the
 * fragment without calling back.
 */
using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using SignaturePad;

using DalveRa;
using DalveRa.Classi;
using DalveRa.Structs;

using AndroidX.Core.Content;
using AndroidX.Core.App;
using AndroidX.Core.Graphics;
using ExifInterface = AndroidX.ExifInterface.Media.ExifInterface;
using Java.IO;
using PointF = System.Drawing.PointF;


using DalveRa.Classi.Enum;

class SignatureCaptureFragment : Fragment
{
    /// <summary>
    /// canceled is true from Cancel and false from Save; Close never invokes it.
    /// </summary>
    public delegate void SignatureSubmitHandler(bool canceled, string nominativo, PointF[] PuntiFirma, Android.Graphics.Bitmap immagine);
    /// <summary>
    /// Invoked with no null check, so it must be assigned before Save or Cancel is pressed.
    /// </summary>
    public SignatureSubmitHandler SubmitCallback;

    private MainActivity mainActivity;
    private View view;

    private string requestText;
    private bool required;
    private string nominativo;
    /// <summary>
    /// Earlier points to redraw; they are read only in OnCreateView.
    /// </summary>
    private PointF[] puntiFirma;
    private Int32 position;
    private Int32 count;

    /// <summary>
    /// nominativo pre-fills the name field and puntiFirma redraws a signature taken earlier. The required
    /// flag given here makes Save require both a signature and a name.
    /// </summary>
    public SignatureCaptureFragment(string StringaRichieste, Int32 position, Int32 count, bool required, string nominativo, PointF[] puntiFirma)
    {
        // These defaults are overwritten straight away by the parameters below, so a null argument
        // stays null. The null check in OnCreateView covers puntiFirma.
        this.nominativo = "";
        this.puntiFirma = new PointF[0];
        this.required = required;
        this.position = position;
        this.count = count;
        this.nominativo = nominativo;
        this.puntiFirma = puntiFirma;
        this.requestText = StringaRichieste;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // The host activity must be a MainActivity, or this cast throws.
        mainActivity = (MainActivity)Activity;
    }

    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        view = inflater.Inflate(Resource.Layout.FragmentFirmaSchermata, container, false);

        Button Chiudi_button = view.FindViewById<Button>(Resource.Id.Chiudi_button);
        Button Salva_button = view.FindViewById<Button>(Resource.Id.salva_button);
        Button Cancel_button = view.FindViewById<Button>(Resource.Id.Cancel_button);
        Android.Widget.EditText campo = view.FindViewById<Android.Widget.EditText>(Resource.Id.nominativo);
        
        SignaturePadView ViewfirmaNominativo = view.FindViewById<SignaturePadView>(Resource.Id.firmaNominativo);
        // White background with black strokes, matching the colours passed to GetImage when
        // saving.
        ViewfirmaNominativo.BackgroundColor = Android.Graphics.Color.ParseColor("#ffffff");
        ViewfirmaNominativo.StrokeColor = Android.Graphics.Color.Black;
        campo.Text = nominativo;

        // A null or empty array leaves the pad blank.
        if (puntiFirma != null && puntiFirma.Length > 0 )
            ViewfirmaNominativo.LoadPoints(puntiFirma);
    

        Chiudi_button.Click += Chiudi_button_Click;
        Salva_button.Click += Salva_button_Click;
        Cancel_button.Click += Cancel_button_Click;

        // When position is 1, Cancel is hidden, leaving only Save or Close.
        if (position == 1)
            Cancel_button.Visibility = ViewStates.Gone;

        // The title is always the translated operator-signature text; requestText fills the second
        // line.
        view.FindViewById<TextView>(Resource.Id.text_titolo).Text = LocalizedText.GetTranslation(StringsMessage.firma_operatore_title);
        view.FindViewById<TextView>(Resource.Id.text_richiesta).Text = requestText;

        GridLayoutHelper.HideIndicatorImages(view, position, count);
        TraduciStringhe();

        return view;
    }

    private void Chiudi_button_Click(object sender, EventArgs e)
    {
        FragmentNavigator.PopFragment();

    }

    /// <summary>
    /// Save is blocked when the fragment was built with required true and the pad is blank or the
    /// name is empty. Otherwise an empty pad and name are passed through as they are.
    /// </summary>
    private void Salva_button_Click(object sender, EventArgs e)
    {
        PointF[] puntiFirma;
       
        Android.Graphics.Bitmap image;
        // The name is read from the field when the button is pressed, not taken from the
        // constructor value.
        string nominativo=view.FindViewById<Android.Widget.EditText>(Resource.Id.nominativo).Text;
    
        // The blank-pad check comes first, so a missing signature is reported before a missing
        // name.
        if (required && view.FindViewById<SignaturePadView>(Resource.Id.firmaNominativo).IsBlank == true) 
        {
            {
                Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation(StringsMessage.firma_operatore_nofirma));
                return;
            }

        };

        if (required)
        {
            if (!nominativo.IsValorizzato() )
            {
                Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation(StringsMessage.inserisci_nominativo));

                return;
            }
        }


        // Points and image are read only after validation has passed.
        puntiFirma = view.FindViewById<SignaturePadView>(Resource.Id.firmaNominativo).Points;
        image = view.FindViewById<SignaturePadView>(Resource.Id.firmaNominativo).GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White,false,true);

        // The fragment is popped before the callback runs.
        FragmentNavigator.PopFragment();
        SubmitCallback(false, nominativo, puntiFirma, image);
    }

    private void Cancel_button_Click(object sender, EventArgs e)
    {
        // Cancel skips validation and still renders the current pad, so the caller gets whatever
        // was drawn, flagged as canceled.
        string nominativo = view.FindViewById<Android.Widget.EditText>(Resource.Id.nominativo).Text;

        PointF[] puntiFirma = view.FindViewById<SignaturePadView>(Resource.Id.firmaNominativo).Points;
        Android.Graphics.Bitmap image = view.FindViewById<SignaturePadView>(Resource.Id.firmaNominativo).GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, false, true);

        FragmentNavigator.PopFragment();
        SubmitCallback(true, nominativo, puntiFirma, image);
    }

    /// <summary>
    /// Sets translated text on Save, Cancel and the name label.
    /// </summary>
    private void TraduciStringhe()
    {
        LocalizedText.SetButtonText(view, Resource.Id.salva_button, StringResolver.Get(37564));
        LocalizedText.SetButtonText(view, Resource.Id.Cancel_button, StringResolver.Get(37559));
        LocalizedText.SetText(view, Resource.Id.label_nominativo, StringResolver.Get(37540));
    }

}
