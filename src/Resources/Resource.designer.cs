// The app's resource ids, as the Android build would generate them from Resources/: the ids the
// code names, and the numeric ids it uses directly keep their values.
public partial class Resource
{
	public partial class Drawable
	{
		public const int bottone = 2131231232;
		public const int bottoneok = 2131231233;
	}
	public partial class Id
	{
		public const int b_esci = 2131296377;
		public const int b_ok = 2131296358;
		public const int btn_dialog_no = 2131296396;
		public const int btn_dialog_yes = 2131296406;
		public const int btn_home_actions = 2131299585;
		public const int btn_home_browse = 2131299584;
		public const int btn_home_logout = 2131299588;
		public const int btn_home_scan = 2131299586;
		public const int btn_home_voice = 2131299587;
		public const int et_codice = 2131296726;
		public const int et_pass = 2131296719;
		public const int et_user = 2131296709;
		public const int ib_prefisso1 = 2131296387;
		public const int ib_prefisso2 = 2131296386;
		public const int ib_prefisso3 = 2131296388;
		public const int linear11 = 2131296589;
		public const int linear12 = 2131296590;
		public const int linear13 = 2131296591;
		public const int linear14 = 2131296592;
		public const int linearH1 = 2131296588;
		public const int lv_home_units = 2131299589;
		public const int message_text = 2131296562;
		public const int message_title = 2131296568;
		public const int tv_home_message = 2131299590;
		public const int tv_setup_label1 = 2131296512;
		public const int tv_setup_label2 = 2131296571;
		public const int tv_setup_label3 = 2131296547;
		public const int tv_setup_title = 2131296563;
		public const int tv_setup_version = 2131296573;
		public const int AlreadyRideEditExtra = 2131298304;
		public const int AlreadyRideExtra = 2131298305;
		public const int AltroRide = 2131298306;
		public const int AltroRideLabel = 2131298307;
		public const int AmountRideLabel = 2131298308;
		public const int Annulla_documento = 2131298309;
		public const int BackCompleteRide = 2131298310;
		public const int baninishhh = 2131298311;
		public const int btDelete = 2131298312;
		public const int btnBackTabellaCalate = 2131298313;
		public const int btnInviaStaffa = 2131298314;
		public const int btnLibrettoFoto = 2131298315;
		public const int btnMotivazioneStaffa = 2131298316;
		public const int btnPhotoStaffa = 2131298317;
		public const int btnSign = 2131298318;
		public const int btnUbicazioneStaffa = 2131298319;
		public const int btnVoce = 2131298320;
		public const int button = 2131298321;
		public const int button1 = 2131298322;
		public const int button2 = 2131298323;
		public const int button_conferma = 2131298324;
		public const int Cancel_button = 2131298325;
		public const int CartaRide = 2131298326;
		public const int CashRideExtra = 2131298327;
		public const int CashRideLabel = 2131298328;
		public const int Chiudi_button = 2131298329;
		public const int ContantiRide = 2131298330;
		public const int content = 2131298331;
		public const int dest_1 = 2131298332;
		public const int edit_text_inserisci_ev = 2131298333;
		public const int etichetta_1 = 2131298334;
		public const int etichetta_2 = 2131298335;
		public const int etichetta_3 = 2131298336;
		public const int etichetta_4 = 2131298337;
		public const int etichetta_5 = 2131298338;
		public const int etichetta_titolo = 2131298339;
		public const int FinishCompleteRideTravel = 2131298340;
		public const int firmaNominativo = 2131298341;
		public const int label_nominativo = 2131298342;
		public const int labelMessaggio = 2131298343;
		public const int labelTitolo = 2131298344;
		public const int layout_numero1 = 2131298345;
		public const int layout_numero2 = 2131298346;
		public const int layout_numero3 = 2131298347;
		public const int lista_immagini_documenti = 2131298348;
		public const int listView = 2131298349;
		public const int lnlPulsanti1 = 2131298350;
		public const int lnlPulsanti2 = 2131298351;
		public const int lstFotoStaffa = 2131298352;
		public const int ltItems = 2131298353;
		public const int menu_description = 2131298354;
		public const int menu_title = 2131298355;
		public const int nominativo = 2131298356;
		public const int numero1 = 2131298357;
		public const int numero2 = 2131298358;
		public const int numero3 = 2131298359;
		public const int open_documento = 2131298360;
		public const int open_gallery = 2131298361;
		public const int param_1 = 2131298362;
		public const int param_2 = 2131298363;
		public const int param_3 = 2131298364;
		public const int param_4 = 2131298365;
		public const int param_5 = 2131298366;
		public const int param_6 = 2131298367;
		public const int prosegui_btn = 2131298368;
		public const int RefreshLast4digtRide = 2131298369;
		public const int RegistraRide = 2131298370;
		public const int salva_button = 2131298371;
		public const int ScotRideEditExtra = 2131298372;
		public const int ScotRideExtra = 2131298373;
		public const int testo1 = 2131298374;
		public const int testo2 = 2131298375;
		public const int testo3 = 2131298376;
		public const int text_richiesta = 2131298377;
		public const int text_titolo = 2131298378;
		public const int textDocMessage = 2131298379;
		public const int textDocName = 2131298380;
		public const int textMessage = 2131298381;
		public const int TextRitiro = 2131298382;
		public const int textView1 = 2131298383;
		public const int TravelIdRide = 2131298384;
		public const int tv_addr = 2131298385;
		public const int txtLocationName = 2131298386;
		public const int txtStaffe = 2131298387;
		public const int txtTitolo = 2131298388;
		public const int view30 = 2131298389;
		public const int wo_finish = 2131298390;
		public const int notes_back = 2131300096;
		public const int notes_save = 2131300097;
		public const int notes_text = 2131300098;
		public const int two_line_code = 2131300099;
		public const int two_line_description = 2131300100;
		public const int two_line_detail = 2131300101;
	}
	public partial class Layout
	{
		public const int message_dialog = 2131492899;
		public const int primary_fragment = 2131493888;
		public const int secondary_fragment = 2131493889;
		public const int setup_fragment = 2131492936;
		public const int tertiary_fragment = 2131493890;
		public const int appCalata = 2131493376;
		public const int appTabellaCalate = 2131493377;
		public const int cu_fragment = 2131493378;
		public const int cv_fragment = 2131493379;
		public const int da_fragment = 2131493380;
		public const int ExtraRide = 2131493381;
		public const int FragmentFirmaSchermata = 2131493382;
		public const int FragmentRichiestaDocumento = 2131493383;
		public const int ListItemDettaglioEvidenziato = 2131493384;
		public const int ListItemDettaglioNormale = 2131493385;
		public const int ListItemDettaglioSeparazione = 2131493386;
		public const int ListItemDettaglioSeparazioneVuota = 2131493387;
		public const int ListItemDocumentoNormale = 2131493388;
		public const int ListItemMenuNormale = 2131493389;
		public const int ListItemParametriEvidenziato = 2131493390;
		public const int ListItemParametriNormale = 2131493391;
		public const int message_fragment = 2131493392;
		public const int pod_taken = 2131493393;
		public const int toModal_DestinatarioSpedizioniere = 2131493394;
		public const int toModal_ParolaChiave = 2131493395;
		public const int toModal_TipoSaldo = 2131493396;
		public const int viaggi_modificati_fragment = 2131493397;
		public const int list_item_two_line = 2131494400;
		public const int notes_fragment = 2131494401;
	}
	public partial class Raw
	{
		public const int message = 2131820544;
		public const int notify = 2131820545;
	}
}
