/*
 * Acts as the app's launch screen. It checks runtime permissions and, when the required ones are
 * already granted, starts MainActivity directly; otherwise it shows a data-privacy consent text
 * chosen by the device's default locale language. Each piece of text comes from a private method
 * returning a fixed string, paired as body and title per language, and the accept button gets a
 * localized label. Accepting closes this activity and starts MainActivity, the same step the
 * permission shortcut takes. The class keeps no state between launches, so whether the text
 * appears again depends only on the SDK version and the permissions granted by then.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.OS;
using Environment = System.Environment;

namespace DalveRa.Activities
{
    /// <summary>
    /// MainLauncher makes this the entry activity. Listing these configuration changes makes
    /// Android keep the running instance on rotation, screen size, UI mode, layout and mobile
    /// country or network changes instead of recreating it, so OnCreate and its permission checks
    /// do not repeat for them.
    /// </summary>
    [Activity(Label = "DalveRa", Icon = "@drawable/Logo",
              MainLauncher = true, Theme = "@android:style/Theme.NoTitleBar",
              ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize |
              Android.Content.PM.ConfigChanges.UiMode |
              Android.Content.PM.ConfigChanges.ScreenLayout |
              Android.Content.PM.ConfigChanges.Orientation |
              Android.Content.PM.ConfigChanges.Mnc |
              Android.Content.PM.ConfigChanges.Mcc)]

    public class Disclosure : Activity
    {
        /// <summary>
        /// These hold the three views looked up in OnCreate. By the bindings, title is the
        /// message_text view and receives the title string, while Message is the message_title view
        /// and receives the body string.
        /// </summary>
        TextView title;
        TextView Message;
        Button buttonOk;
        /// <summary>
        /// Decides whether to skip ahead to MainActivity, then inflates the layout and fills it for
        /// the current language.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Perform your initialization logic here
            string language;
            base.OnCreate(savedInstanceState);

            // Covers API 24 through 28, since the comparisons exclude M (23) and Q (29). On 23 or
            // lower neither branch runs, so the disclosure is always shown.
            if (Build.VERSION.SdkInt > BuildVersionCodes.M && Build.VERSION.SdkInt < BuildVersionCodes.Q)
            {

                // The ternary yields true for any result other than Denied, so the nested checks
                // pass only when fine location and then camera are both granted.
                if ((ContextCompat.CheckSelfPermission(this, "android.permission.ACCESS_FINE_LOCATION") == Android.Content.PM.Permission.Denied) ? false : true)
                {
                    if ((ContextCompat.CheckSelfPermission(this, "android.permission.CAMERA") == Android.Content.PM.Permission.Denied) ? false : true)
                    {

                        // Finish only marks the activity to close and does not leave OnCreate, so
                        // execution continues and the layout below is still inflated and filled
                        // before the activity goes away.
                        Finish();
                        Intent intent = new Intent(this, typeof(MainActivity));
                        StartActivity(intent);
                    }
                }
            }

            // From Android 10 on, background location is a separate permission, so on those
            // versions it must also be granted before the screen is skipped.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {

                if ((ContextCompat.CheckSelfPermission(this, "android.permission.ACCESS_FINE_LOCATION") == Android.Content.PM.Permission.Denied) ? false : true)
                {
                    if ((ContextCompat.CheckSelfPermission(this, "android.permission.CAMERA") == Android.Content.PM.Permission.Denied) ? false : true)
                    {
                        if ((ContextCompat.CheckSelfPermission(this, "android.permission.ACCESS_BACKGROUND_LOCATION") == Android.Content.PM.Permission.Denied) ? false : true)
                        {
                            Finish();
                            Intent intent = new Intent(this, typeof(MainActivity));
                            StartActivity(intent);
                        }
                    }
                }
            }

            // Reached on every path, including after the skip branches above have already called
            // Finish and started MainActivity.
            SetContentView(Resource.Layout.disclosure);

            buttonOk = (Button)FindViewById(Resource.Id.wizard_select);
            Message = (TextView)FindViewById(Resource.Id.message_title);
            title = (TextView)FindViewById(Resource.Id.message_text);
            // Locale.Default.Language gives the lowercase ISO 639 language code. For example, a
            // Spanish locale yields "es", which becomes "ES" here and selects Msg_ES with
            // Msg_Title_ES.
            language = Java.Util.Locale.Default.Language.ToUpper();

            // Each case sets body, title and button label together. The TR, PR, LK and KU cases
            // keep the English body and title and change only the button label.
            switch (language)
            {
                // Pairs the English body from Msg with the title from Msg_Title rather than with
                // Msg_Title_EN.
                case "US":
                    Message.Text = Msg();
                    title.Text = Msg_Title();
                    buttonOk.Text = "I Agree";
                    break;
                case "EN":
                    Message.Text = Msg_EN();
                    title.Text = Msg_Title_EN();
                    buttonOk.Text = "I Agree";
                    break;
                case "ES":
                    Message.Text = Msg_ES();
                    title.Text = Msg_Title_ES();
                    buttonOk.Text = "Aceptar";
                    break;
                case "MX":
                    Message.Text = Msg_MX();
                    title.Text = Msg_Title_MX();
                    buttonOk.Text = "Aceptar";
                    break;
                case "CO":
                    Message.Text = Msg_CO();
                    title.Text = Msg_Title_CO();
                    buttonOk.Text = "Aceptar";
                    break;
                case "TR":
                    Message.Text = Msg_EN();
                    title.Text = Msg_Title_EN();
                    buttonOk.Text = "İ Kabul edin";
                    break;
                case "RU":
                    Message.Text = Msg_RU();
                    title.Text = Msg_Title_RU();
                    buttonOk.Text = "принимаю";
                    break;
                case "PR":
                    Message.Text = Msg_EN();
                    title.Text = Msg_Title_EN();
                    buttonOk.Text = "Acepto";
                    break;
                case "AM":
                    Message.Text = Msg_ET();
                    title.Text = Msg_Title_ET();
                    buttonOk.Text = "መቀበል";
                    break;
                case "LK":
                    Message.Text = Msg_EN();
                    title.Text = Msg_Title_EN();
                    buttonOk.Text = "එකඟ වන්න";
                    break;
                case "OM":
                    Message.Text = Msg_OM();
                    title.Text = Msg_Title_OM();
                    buttonOk.Text = "Fudani";
                    break;
                case "UK":
                    Message.Text = Msg_UA();
                    title.Text = Msg_Title_UA();
                    buttonOk.Text = "Приймаю";
                    break;
                case "KU":
                    Message.Text = Msg_EN();
                    title.Text = Msg_Title_EN();
                    buttonOk.Text = "Qebûl bikin";
                    break;
                // Any code not listed, for example "FR" from a French locale, falls back to the
                // English body, title and button label.
                default:
                    Message.Text = Msg_EN();
                    title.Text = Msg_Title_EN();
                    buttonOk.Text = "I Agree";
                    break;
            }

            // Subscribed after the texts are set; the handler closes this screen and moves on to
            // MainActivity.
            buttonOk.Click += new EventHandler(Ok_Click);
        }

        /// <summary>
        /// Returns the same body text as Msg_EN. Only the US case calls it.
        /// </summary>
        private string Msg()
        {
            return "This app creates a semi-anonymous log of visits to Sierra Leone's health facilities, recording the geocoordinated location of visit, facility staff, barcodes, Sierra Leone ID card barcodes, and photographs. This data is accessible to Sierra Leone Ministry of Health and Brightfield Institute, and may contain sensitive information. Do you consent to this strictly conducted semi-anonymous monitoring of visits to health facilities?" + Environment.NewLine;
        }

        /// <summary>
        /// Every title follows one layout: a language label, a blank line, the header, then a
        /// trailing newline. This sets the label apart above the header in the title view.
        /// </summary>
        private string Msg_Title_EN()
        {
            return "English" + Environment.NewLine + Environment.NewLine + "CHW SCI | Data Privacy Conditions" + Environment.NewLine;
        }

        private string Msg_EN()
        {
            return "This app creates a semi-anonymous log of visits to Sierra Leone's health facilities, recording the geocoordinated location of visit, facility staff, barcodes, Sierra Leone ID card barcodes, and photographs. This data is accessible to Sierra Leone Ministry of Health and Brightfield Institute, and may contain sensitive information. Do you consent to this strictly conducted semi-anonymous monitoring of visits to health facilities?" + Environment.NewLine;
        }

        /// <summary>
        /// Spanish title used only by the MX case. Its header differs from those of the ES and CO
        /// titles.
        /// </summary>
        private string Msg_Title_MX()
        {
            return "Español" + Environment.NewLine + Environment.NewLine + "SCI SCI | CONDICIONES DE PRIVACIDAD DE DATOS" + Environment.NewLine;
        }
        /// <summary>
        /// Returns the same text as Msg_CO, so the MX and CO cases show identical body wording,
        /// while the ES case uses Msg_ES.
        /// </summary>
        private string Msg_MX()
        {
            return "Esta aplicación crea un registro semi-anónimo de las visitas a los centros de atención de Salud, con el registro de la ubicación de la visita, el personal del establecimiento, códigos de barras, los códigos de barras Sierra Leonés y número nacional de identificación y fotografías. Estos datos son accesibles para el Ministerio de Salud de Sierra Leone y Brightfield Institute, y pueden contener información sensible. ¿ Está de acuerdo en establecer el monitoreo semi-anónimo estrictamente para este fin en particular en mejorar la atención a la salud?" + Environment.NewLine;
        }


        private string Msg_Title_ES()
        {
            return "Español" + Environment.NewLine + Environment.NewLine + "CONDICIONES DE PRIVACIDAD DE DATOS CHW SCI " + Environment.NewLine;
        }

        private string Msg_ES()
        {
            return "Esta aplicación crea un registro semi-anónimo de las visitas a los centros de salud de Sierra Leona, registrando la ubicación geocodificada de los visitantes, el personal del establecimiento, los códigos de barras, los códigos de barras de los Sierra Leona identificaciónes, y fotografías. Estos datos son accesibles para el Ministerio de Salud de Sierra Leone y Brightfield Institute, y pueden contener información sensible. ¿ Está de acuerdo en establecer el monitoreo semi-anónimo estrictamente para este fin en particular en mejorar la atención a la salud?" + Environment.NewLine;
        }
        private string Msg_Title_CO()
        {
            return "Español" + Environment.NewLine + Environment.NewLine + "CHW SCI | CONDICIONES DE PRIVACIDAD DE DATOS" + Environment.NewLine;
        }
        private string Msg_CO()
        {
            return "Esta aplicación crea un registro semi-anónimo de las visitas a los centros de atención de Salud, con el registro de la ubicación de la visita, el personal del establecimiento, códigos de barras, los códigos de barras Sierra Leonés y número nacional de identificación y fotografías. Estos datos son accesibles para el Ministerio de Salud de Sierra Leone y Brightfield Institute, y pueden contener información sensible. ¿ Está de acuerdo en establecer el monitoreo semi-anónimo estrictamente para este fin en particular en mejorar la atención a la salud?" + Environment.NewLine;
        }

        private string Msg_Title_RU()
        {
            return "Русский" + Environment.NewLine + Environment.NewLine + "CHW SCI | Данные об условиях конфиденциальности" + Environment.NewLine;
        }
        private string Msg_RU()
        {
            return "Это приложение создает полу анонимный журнал посещений медицинских учреждений Сьерра-Леоне, записывая геокоординированное расположения ЗОВа, должностных лиц, штрих-коды, штриход карточки удостоверения личности Сьерра-Леоне и фотографии. Эти данные доступны министерствам здравоохранения Сьерра-Леоне и Brightfield Institute, а также могут содержать конфиденциальные сведения. Вы согласны строго контролируют полу анонимный мониторинг визитов в медицинские учреждения?" + Environment.NewLine;
        }

        /// <summary>
        /// Used with Msg_ET by the AM case. The trailing spaces after the label and the header are
        /// kept in the displayed title.
        /// </summary>
        private string Msg_Title_ET()
        {
            return "አማርኛ          " + Environment.NewLine + Environment.NewLine + "የ CHW SCI | የውሂብ ግላዊነት ሁኔታዎች  " + Environment.NewLine;
        }

        private string Msg_ET()
        {
            return "ይህ መተግበሪያ ቦታ የጎብኚዎች, የተቋሙ ሠራተኞች, ባርኮዶች, የሴራ ሊዮን መታወቂያ ካርድ የባሕል መሸፈኛ, እና ፎቶግራፎች ያለውን geocoordinated ቀርጾ, የሴራ ሊዮን ጤና ተቋማት ወደ ጉብኝቶች ያለ ስም ሎግ ይፈጥራል. ይህ ውሂብ የሴራ ሊዮን የጤና ሚኒስቴር እና Brightfield Institute መዳረሻ ሊኖረው ይችላል, ይችላሉ እና መረጃ ሊይዝ የሚችል. በጣም ጥብቅ ተካሂዷል የጉብኝቶች ወደ ጤና ተቋማት ያለ ስም ክትትል ይስማማሉ ነው?" + Environment.NewLine;
        }

        /// <summary>
        /// Title for the US case. Unlike the other titles, it is paired with Msg rather than with a
        /// body method of the same suffix.
        /// </summary>
        private string Msg_Title()
        {
            return "Sri Lanka" + Environment.NewLine + Environment.NewLine + "CHW SCI | දත්ත දඪෂ්ඨත්ව කොන්දේසි" + Environment.NewLine;
        }

        /// <summary>
        /// Oromo title, shown with Msg_OM by the OM case.
        /// </summary>
        private string Msg_Title_OM()
        {
            return "Oromo" + Environment.NewLine + Environment.NewLine + "CHW SCI | Maaltu Wabii Dhokataa Daataa" + Environment.NewLine;
        }

        private string Msg_OM()
        {
            return "Appileen kun mana yaalaa naannoo iddo Viziiti naannoo torban kaayudhaaf irraa Geocoordinated bakka, Ogeessota wajjin, koodii Daandii, Kaardii mallaqaa iddominnaa fi suuraawwan maxxansuu qabda. Ragaa waligalaa hojattunii fi Mata duree Sierra Loonii Muuziyaawwan irraa argamoo. Ragaan kun Dataa heewwa wabii fi dandeessi namoota hedduuf hordooffii. Sibiilaa kan Viziiti wayyi Mana Fayyaa Sierra Loone kan ittin fudan tarannoo qolaa dobbii malee fayyadamaa dha. Fudannaa." + Environment.NewLine;
        }

        /// <summary>
        /// Used with Msg_UA by the UK case.
        /// </summary>
        private string Msg_Title_UA()
        {
            return "Український" + Environment.NewLine + Environment.NewLine + "CHW SCI | Умови конфіденційності даних" + Environment.NewLine;
        }

        private string Msg_UA()
        {
            return "Цей додаток створює напіватомний журнал відвідувань медичних закладів Сьєрра - Леоне, які записують геокоординований стан візиту, персонал закладу, штрих кодів, штрих кодів id та фотографії. Ці дані доступні для Сьєрра - Леоне міністерства охорони здоров'я та Brightfield Institute, та можуть містити конфіденційну інформацію. Ви згодні на суворий проводили цю напів анонімний моніторинг візитів до закладів охорони здоров'я?" + Environment.NewLine;
        }

        /// <summary>
        /// Handles the accept button with the same two steps as the skip path in OnCreate.
        /// Finishing first means that backing out of MainActivity does not return to this screen.
        /// </summary>
        void Ok_Click(object sender, EventArgs e)
        {
            Finish();
            var intent = new Intent(this, typeof(MainActivity));
            StartActivity(intent);
        }
    }
}
