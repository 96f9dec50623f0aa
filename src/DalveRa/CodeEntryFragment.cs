/*
 * Lets the user pick up to four codes from one shared list, enter a quantity and an optional note
 * for each row, and hand the result back through the Submit delegate. The constructor fills the
 * per-row fields from one of two sources, and OnCreateView reads those fields to fill the
 * spinners, quantity boxes and note boxes and to decide which rows start visible. Confirm
 * validates the notes and then the rows before popping the fragment and calling Submit with
 * partial false. Save skips validation and calls Submit with partial true. Back pops the fragment
 * without calling Submit.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using DalveRa.Classi;

namespace DalveRa
{
    class CodeEntryFragment : Fragment
    {
        #region Delegati
        /// <summary>
        /// The first flag is true only from the save button and false from confirm, and the shown
        /// calls always pass false as the second flag. Then come four note texts, followed by four
        /// groups of code, marker, quantity and second quantity, one group per row in row order.
        /// </summary>
        public delegate void SubmitCallback(bool partial, bool closed, string notes1, string notes2, string notes3, string notes4, string code1, string marker1, short quantity1, short secondQuantity1, string code2, string marker2, short quantity2, short secondQuantity2, string code3, string marker3, short quantity3, short secondQuantity3, string code4, string marker4, short quantity4, short secondQuantity4);

        /// <summary>
        /// Both the confirm and save handlers call this without a null check, so the host must
        /// assign it before either button can be pressed.
        /// </summary>
        public SubmitCallback Submit;
        #endregion

        #region Variabili
        /// <summary>
        /// Assigned in OnCreate and used as the context for the spinner adapter, toasts, message
        /// dialogs and keyboard hiding.
        /// </summary>
        private MainActivity mainActivity;
        /// <summary>
        /// Kept after OnCreateView so the click handlers can look up controls later, which means
        /// those handlers assume the view has been created.
        /// </summary>
        private View view;
        private string titleText = "";
        private string subtitleText = "";
        private string notes1 = "";
        private string notes2 = "";
        private string notes3 = "";
        private string notes4 = "";
        /// <summary>
        /// ValidateRow compares this against two resolved strings to decide whether a row with a
        /// code must have a nonzero quantity or a nonzero second quantity.
        /// </summary>
        private string mode = "";
        private string code1 = "";
        private string description1 = "";
        /// <summary>
        /// The quantity fields are shown in the quantity boxes, and on submit they are replaced by
        /// the typed value. The second quantity fields are never shown and go to Submit unchanged.
        /// </summary>
        private short quantity1;
        private short secondQuantity1;
        private string code2 = "";
        private string description2 = "";
        private short quantity2;
        private short secondQuantity2;
        private string code3 = "";
        private string description3 = "";
        private short quantity3;
        private short secondQuantity3;
        private string code4 = "";
        private string description4 = "";
        private short quantity4;
        private short secondQuantity4;
        /// <summary>
        /// When pageIndex is 1 the save button is hidden, and both this value and pageCount are
        /// passed to HideIndicatorImages.
        /// </summary>
        private int pageIndex;
        private int pageCount;
        /// <summary>
        /// Parallel to descriptions: position i in descriptions is the description of item i here.
        /// Position 0 is a placeholder whose code is empty.
        /// </summary>
        private ObservableCollection<CodeItem> codeItems = new ObservableCollection<CodeItem>();
        /// <summary>
        /// Backing list for the one adapter that all four spinners share, so all four spinners show
        /// the same options in the same order.
        /// </summary>
        private List<string> descriptions = new List<string>();
        #endregion

        #region Costruttore
        /// <summary>
        /// useRowValues picks which group of arguments is stored, and the other group is ignored.
        /// In row mode the notes stay empty because SetRowValues does not touch them.
        /// </summary>
        [Obsolete]
        public CodeEntryFragment(string title, string subtitle, int pageIndex, int pageCount, bool useRowValues, string mode,
            string rowCode1, string rowDescription1, short rowQuantity1,
            string rowCode2, string rowDescription2, short rowQuantity2,
            string rowCode3, string rowDescription3, short rowQuantity3,
            string rowCode4, string rowDescription4, short rowQuantity4,
            string detailNotes1, string detailNotes2, string detailNotes3, string detailNotes4,
            string detailCode1, string detailDescription1, short detailQuantity1, short detailSecondQuantity1,
            string detailCode2, string detailDescription2, short detailQuantity2, short detailSecondQuantity2,
            string detailCode3, string detailDescription3, short detailQuantity3, short detailSecondQuantity3,
            string detailCode4, string detailDescription4, short detailQuantity4, short detailSecondQuantity4)
        {
            this.mode = mode;
            if (useRowValues)
            {
                SetRowValues(rowCode1, rowDescription1, rowQuantity1, rowCode2, rowDescription2, rowQuantity2, rowCode3, rowDescription3, rowQuantity3, rowCode4, rowDescription4, rowQuantity4);
            }
            else
            {
                SetDetailValues(detailNotes1, detailNotes2, detailNotes3, detailNotes4,
                    detailCode1, detailDescription1, detailQuantity1, detailSecondQuantity1,
                    detailCode2, detailDescription2, detailQuantity2, detailSecondQuantity2,
                    detailCode3, detailDescription3, detailQuantity3, detailSecondQuantity3,
                    detailCode4, detailDescription4, detailQuantity4, detailSecondQuantity4);
            }
            this.pageIndex = pageIndex;
            this.pageCount = pageCount;
            subtitleText = subtitle;
            // The title is the caller's title followed by a resolved separator and a translated
            // suffix.
            titleText = string.Concat(title, StringResolver.Get(37575), LocalizedText.GetTranslation(StringResolver.Get(37621)));
        }

        /// <summary>
        /// Each row gets a single quantity, which is copied into both the quantity and the second
        /// quantity. For example, rowQuantity1 = 5 gives quantity1 = 5 and secondQuantity1 = 5.
        /// Values set here reach the screen only if this runs before OnCreateView, because that
        /// method reads the fields.
        /// </summary>
        public void SetRowValues(string rowCode1, string rowDescription1, short rowQuantity1, string rowCode2, string rowDescription2, short rowQuantity2, string rowCode3, string rowDescription3, short rowQuantity3, string rowCode4, string rowDescription4, short rowQuantity4)
        {
            code1 = rowCode1;
            description1 = rowDescription1;
            secondQuantity1 = rowQuantity1;
            quantity1 = rowQuantity1;
            code2 = rowCode2;
            description2 = rowDescription2;
            secondQuantity2 = rowQuantity2;
            quantity2 = rowQuantity2;
            code3 = rowCode3;
            description3 = rowDescription3;
            quantity3 = rowQuantity3;
            secondQuantity3 = rowQuantity3;
            code4 = rowCode4;
            description4 = rowDescription4;
            quantity4 = rowQuantity4;
            secondQuantity4 = rowQuantity4;
        }

        /// <summary>
        /// Stores each row's code, description and both quantities independently, and also the four
        /// note texts. Like SetRowValues, it affects the screen only if it is called before
        /// OnCreateView reads the fields.
        /// </summary>
        public void SetDetailValues(string detailNotes1, string detailNotes2, string detailNotes3, string detailNotes4,
            string detailCode1, string detailDescription1, short detailQuantity1, short detailSecondQuantity1,
            string detailCode2, string detailDescription2, short detailQuantity2, short detailSecondQuantity2,
            string detailCode3, string detailDescription3, short detailQuantity3, short detailSecondQuantity3,
            string detailCode4, string detailDescription4, short detailQuantity4, short detailSecondQuantity4)
        {
            notes1 = detailNotes1;
            notes2 = detailNotes2;
            notes3 = detailNotes3;
            notes4 = detailNotes4;
            code1 = detailCode1;
            description1 = detailDescription1;
            quantity1 = detailQuantity1;
            secondQuantity1 = detailSecondQuantity1;
            code2 = detailCode2;
            description2 = detailDescription2;
            quantity2 = detailQuantity2;
            secondQuantity2 = detailSecondQuantity2;
            code3 = detailCode3;
            description3 = detailDescription3;
            quantity3 = detailQuantity3;
            secondQuantity3 = detailSecondQuantity3;
            code4 = detailCode4;
            description4 = detailDescription4;
            quantity4 = detailQuantity4;
            secondQuantity4 = detailSecondQuantity4;
        }
        #endregion

        #region Ciclo di vita
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // AdjustPan makes the window pan, not resize, when the soft keyboard opens, so a
            // focused quantity or note box stays in view.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustPan);
            // This cast throws if the hosting activity is not a MainActivity.
            mainActivity = (MainActivity)Activity;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        /// <summary>
        /// Builds the list of selectable codes and selects each spinner's stored code. It shows
        /// only the rows that have a code and only the notes that have text, then wires the
        /// handlers and applies the translated texts.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.wizard_code_entry, container, false);

            Button buttonBack = view.FindViewById<Button>(Resource.Id.b_esci);
            Button buttonConfirm = view.FindViewById<Button>(Resource.Id.wizard_select);
            Button buttonSave = view.FindViewById<Button>(Resource.Id.wizard_previous);
            Button buttonAddRow = view.FindViewById<Button>(Resource.Id.code_add_row);
            Spinner spinnerCode1 = view.FindViewById<Spinner>(Resource.Id.code_spinner_1);
            EditText editQuantity1 = view.FindViewById<EditText>(Resource.Id.code_quantity_1);
            Spinner spinnerCode2 = view.FindViewById<Spinner>(Resource.Id.code_spinner_2);
            EditText editQuantity2 = view.FindViewById<EditText>(Resource.Id.code_quantity_2);
            Spinner spinnerCode3 = view.FindViewById<Spinner>(Resource.Id.code_spinner_3);
            EditText editQuantity3 = view.FindViewById<EditText>(Resource.Id.code_quantity_3);
            Spinner spinnerCode4 = view.FindViewById<Spinner>(Resource.Id.code_spinner_4);
            EditText editQuantity4 = view.FindViewById<EditText>(Resource.Id.code_quantity_4);
            LinearLayout layoutRow1 = view.FindViewById<LinearLayout>(Resource.Id.code_row_1);
            LinearLayout layoutRow2 = view.FindViewById<LinearLayout>(Resource.Id.code_row_2);
            LinearLayout layoutRow3 = view.FindViewById<LinearLayout>(Resource.Id.code_row_3);
            LinearLayout layoutRow4 = view.FindViewById<LinearLayout>(Resource.Id.code_row_4);
            TextView labelRow1 = view.FindViewById<TextView>(Resource.Id.code_row_label_1);
            TextView labelRow2 = view.FindViewById<TextView>(Resource.Id.code_row_label_2);
            TextView labelRow3 = view.FindViewById<TextView>(Resource.Id.code_row_label_3);
            TextView labelRow4 = view.FindViewById<TextView>(Resource.Id.code_row_label_4);
            CheckBox checkNotes1 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_1);
            CheckBox checkNotes2 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_2);
            CheckBox checkNotes3 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_3);
            CheckBox checkNotes4 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_4);
            EditText editNotes1 = view.FindViewById<EditText>(Resource.Id.code_notes_1);
            EditText editNotes2 = view.FindViewById<EditText>(Resource.Id.code_notes_2);
            EditText editNotes3 = view.FindViewById<EditText>(Resource.Id.code_notes_3);
            EditText editNotes4 = view.FindViewById<EditText>(Resource.Id.code_notes_4);
            TableRow rowNotes1 = view.FindViewById<TableRow>(Resource.Id.code_notes_row_1);
            TableRow rowNotes2 = view.FindViewById<TableRow>(Resource.Id.code_notes_row_2);
            TableRow rowNotes3 = view.FindViewById<TableRow>(Resource.Id.code_notes_row_3);
            TableRow rowNotes4 = view.FindViewById<TableRow>(Resource.Id.code_notes_row_4);

            // OnCreateView can run again when the view is recreated, for example when returning
            // from the back stack. Clearing here keeps the placeholder and the codes from being
            // added twice.
            codeItems.Clear();
            descriptions.Clear();

            // Each selection defaults to 0, the placeholder, so a stored code that is not in the
            // list shows the placeholder and later reads back as an empty code.
            short selection1 = 0;
            short selection2 = 0;
            short selection3 = 0;
            short selection4 = 0;
            short index = 0;

            // The placeholder at position 0 has an empty code, so choosing it leaves a row without
            // a code.
            codeItems.Add(new CodeItem { Codice = "", Descrizione = LocalizedText.GetTranslation(StringResolver.Get(37405)), Ischeked = false });
            descriptions.Add(LocalizedText.GetTranslation(StringResolver.Get(37405)));

            // index is incremented before each add, so it equals the item's position in
            // descriptions. For example, the third listed code lands at position 3, after the
            // placeholder at 0. If a code appears more than once, the last match sets the
            // selection.
            foreach (var item in Dialogs.GetCodeList(SessionState.Category.Notes))
            {
                index++;
                codeItems.Add(new CodeItem { Codice = item.Codice, Descrizione = item.Descrizione, Ischeked = false });
                descriptions.Add(item.Descrizione);
                if (code1 == item.Codice)
                    selection1 = index;
                if (code2 == item.Codice)
                    selection2 = index;
                if (code3 == item.Codice)
                    selection3 = index;
                if (code4 == item.Codice)
                    selection4 = index;
            }

            // Selection changes are not acted on at the moment they happen; each button handler
            // reads the chosen code from the spinners when it runs.
            spinnerCode1.ItemSelected += Spinner_ItemSelected;
            spinnerCode2.ItemSelected += Spinner_ItemSelected;
            spinnerCode3.ItemSelected += Spinner_ItemSelected;
            spinnerCode4.ItemSelected += Spinner_ItemSelected;

            // A single adapter is shared by the four spinners, so any change to descriptions shows
            // up in all of them at once.
            ArrayAdapter<string> adapter = new ArrayAdapter<string>(mainActivity, Android.Resource.Layout.SimpleSpinnerItem, descriptions);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spinnerCode1.Adapter = adapter;
            spinnerCode2.Adapter = adapter;
            spinnerCode3.Adapter = adapter;
            spinnerCode4.Adapter = adapter;

            // A row's visibility depends on its code, not its quantity, so a row that has a
            // quantity but no code starts hidden with the placeholder selected.
            editQuantity1.Text = quantity1.ToString();
            spinnerCode1.SetSelection(selection1);
            if (Extensions_Stringhe.IsValorizzato(code1))
            {
                layoutRow1.Visibility = ViewStates.Visible;
                labelRow1.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutRow1.Visibility = ViewStates.Gone;
                labelRow1.Visibility = ViewStates.Gone;
            }

            editQuantity2.Text = quantity2.ToString();
            spinnerCode2.SetSelection(selection2);
            if (Extensions_Stringhe.IsValorizzato(code2))
            {
                layoutRow2.Visibility = ViewStates.Visible;
                labelRow2.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutRow2.Visibility = ViewStates.Gone;
                labelRow2.Visibility = ViewStates.Gone;
            }

            editQuantity3.Text = quantity3.ToString();
            spinnerCode3.SetSelection(selection3);
            if (Extensions_Stringhe.IsValorizzato(code3))
            {
                layoutRow3.Visibility = ViewStates.Visible;
                labelRow3.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutRow3.Visibility = ViewStates.Gone;
                labelRow3.Visibility = ViewStates.Gone;
            }

            editQuantity4.Text = quantity4.ToString();
            spinnerCode4.SetSelection(selection4);
            if (Extensions_Stringhe.IsValorizzato(code4))
            {
                layoutRow4.Visibility = ViewStates.Visible;
                labelRow4.Visibility = ViewStates.Visible;
            }
            else
            {
                layoutRow4.Visibility = ViewStates.Gone;
                labelRow4.Visibility = ViewStates.Gone;
            }

            // Note text is restored first, and the checks below then read the box text, so a note
            // row starts visible with its box checked only when the note has text.
            editNotes1.Text = notes1;
            editNotes2.Text = notes2;
            editNotes3.Text = notes3;
            editNotes4.Text = notes4;

            if (Extensions_Stringhe.IsValorizzato(editNotes1.Text))
            {
                rowNotes1.Visibility = ViewStates.Visible;
                checkNotes1.Checked = true;
            }
            else
            {
                rowNotes1.Visibility = ViewStates.Gone;
                checkNotes1.Checked = false;
            }
            if (Extensions_Stringhe.IsValorizzato(editNotes2.Text))
            {
                rowNotes2.Visibility = ViewStates.Visible;
                checkNotes2.Checked = true;
            }
            else
            {
                rowNotes2.Visibility = ViewStates.Gone;
                checkNotes2.Checked = false;
            }
            if (Extensions_Stringhe.IsValorizzato(editNotes3.Text))
            {
                rowNotes3.Visibility = ViewStates.Visible;
                checkNotes3.Checked = true;
            }
            else
            {
                rowNotes3.Visibility = ViewStates.Gone;
                checkNotes3.Checked = false;
            }
            if (Extensions_Stringhe.IsValorizzato(editNotes4.Text))
            {
                rowNotes4.Visibility = ViewStates.Visible;
                checkNotes4.Checked = true;
            }
            else
            {
                rowNotes4.Visibility = ViewStates.Gone;
                checkNotes4.Checked = false;
            }

            // The handlers are attached after the initial checkbox states are set, and those
            // states were applied directly to the note rows. The Click handlers therefore react
            // only to later taps.
            buttonBack.Click += ButtonBack_Click;
            buttonConfirm.Click += ButtonConfirm_Click;
            buttonSave.Click += ButtonSave_Click;
            buttonAddRow.Click += ButtonAddRow_Click;
            checkNotes1.Click += CheckNotes1_Click;
            checkNotes2.Click += CheckNotes2_Click;
            checkNotes3.Click += CheckNotes3_Click;
            checkNotes4.Click += CheckNotes4_Click;

            // On page index 1 only confirm and back remain, so a partial save cannot be made from
            // that page.
            if (pageIndex == 1)
                buttonSave.Visibility = ViewStates.Gone;

            view.FindViewById<TextView>(Resource.Id.code_title).Text = titleText;
            view.FindViewById<TextView>(Resource.Id.wizard_title).Text = subtitleText;
            GridLayoutHelper.HideIndicatorImages(view, pageIndex, pageCount);
            // Translations are applied last, after the layout is inflated, so every lookup by ID
            // finds its control.
            ApplyTranslations();

            return view;
        }
        #endregion

        #region Eventi
        /// <summary>
        /// Intentionally empty: the chosen code is resolved by GetSelectedCode when a button is
        /// pressed.
        /// </summary>
        private void Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
        }

        private void CheckNotes4_Click(object sender, EventArgs e)
        {
            ToggleRow(sender, Resource.Id.code_notes_row_4);
        }

        private void CheckNotes3_Click(object sender, EventArgs e)
        {
            ToggleRow(sender, Resource.Id.code_notes_row_3);
        }

        private void CheckNotes2_Click(object sender, EventArgs e)
        {
            ToggleRow(sender, Resource.Id.code_notes_row_2);
        }

        private void CheckNotes1_Click(object sender, EventArgs e)
        {
            ToggleRow(sender, Resource.Id.code_notes_row_1);
        }

        /// <summary>
        /// The note row's visibility follows the checkbox state after the tap. Unchecking only
        /// hides the row and keeps its text, and confirm and save both still send that text to
        /// Submit.
        /// </summary>
        private void ToggleRow(object sender, int rowId)
        {
            TableRow row = view.FindViewById<TableRow>(rowId);
            if (((CheckBox)sender).Checked)
                row.Visibility = ViewStates.Visible;
            else
                row.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Reveals the row after the highest visible one, checking from row 4 downward, and shows a
        /// toast once row 4 is visible. For example, with rows 1 and 3 visible and row 2 hidden, a
        /// tap shows row 4 and row 2 stays hidden. Nothing here hides a row, so the count of
        /// visible rows only grows.
        /// </summary>
        private void ButtonAddRow_Click(object sender, EventArgs e)
        {
            LinearLayout layoutRow1 = view.FindViewById<LinearLayout>(Resource.Id.code_row_1);
            LinearLayout layoutRow2 = view.FindViewById<LinearLayout>(Resource.Id.code_row_2);
            LinearLayout layoutRow3 = view.FindViewById<LinearLayout>(Resource.Id.code_row_3);
            LinearLayout layoutRow4 = view.FindViewById<LinearLayout>(Resource.Id.code_row_4);
            TextView labelRow1 = view.FindViewById<TextView>(Resource.Id.code_row_label_1);
            TextView labelRow2 = view.FindViewById<TextView>(Resource.Id.code_row_label_2);
            TextView labelRow3 = view.FindViewById<TextView>(Resource.Id.code_row_label_3);
            TextView labelRow4 = view.FindViewById<TextView>(Resource.Id.code_row_label_4);

            if (layoutRow4.Visibility == ViewStates.Visible)
            {
                Dialogs.Toast(mainActivity, StringResolver.Get(39855));
                return;
            }
            if (layoutRow3.Visibility == ViewStates.Visible)
            {
                layoutRow4.Visibility = ViewStates.Visible;
                labelRow4.Visibility = ViewStates.Visible;
                return;
            }
            if (layoutRow2.Visibility == ViewStates.Visible)
            {
                layoutRow3.Visibility = ViewStates.Visible;
                labelRow3.Visibility = ViewStates.Visible;
                return;
            }
            if (layoutRow1.Visibility == ViewStates.Visible)
            {
                layoutRow2.Visibility = ViewStates.Visible;
                labelRow2.Visibility = ViewStates.Visible;
                return;
            }
            // This is reached only when row 1 is not visible, and the check matches Gone exactly,
            // which is the state OnCreateView uses for hidden rows.
            if (layoutRow1.Visibility == ViewStates.Gone)
            {
                layoutRow1.Visibility = ViewStates.Visible;
                labelRow1.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Hides the soft keyboard before popping, and because Submit is not called, all edits on
        /// this screen are discarded.
        /// </summary>
        private void ButtonBack_Click(object sender, EventArgs e)
        {
            Dialogs.HideKeyboard(mainActivity);
            FragmentNavigator.PopFragment();
        }

        /// <summary>
        /// Reads every row and requires at least one code. It then validates each checked note and
        /// each row in order 1 to 4, stopping at the first failure with its message, and only after
        /// that pops the fragment and calls Submit.
        /// </summary>
        private void ButtonConfirm_Click(object sender, EventArgs e)
        {
            // Spinners are read whether or not their row is visible. A hidden row normally still
            // has the placeholder, so it yields an empty code.
            string selectedCode1 = GetSelectedCode(Resource.Id.code_spinner_1);
            // A marker is sent only for rows that have a code, and confirm uses a different
            // resolved marker than save.
            string marker1 = Extensions_Stringhe.IsValorizzato(selectedCode1) ? StringResolver.Get(39568) : "";
            short enteredQuantity1 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_1).Text);
            // The second quantity comes from the stored field and not from the screen, so it is
            // the value set by SetRowValues or SetDetailValues.
            short enteredSecondQuantity1 = secondQuantity1;

            string selectedCode2 = GetSelectedCode(Resource.Id.code_spinner_2);
            string marker2 = Extensions_Stringhe.IsValorizzato(selectedCode2) ? StringResolver.Get(39568) : "";
            short enteredQuantity2 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_2).Text);
            short enteredSecondQuantity2 = secondQuantity2;

            string selectedCode3 = GetSelectedCode(Resource.Id.code_spinner_3);
            string marker3 = Extensions_Stringhe.IsValorizzato(selectedCode3) ? StringResolver.Get(39568) : "";
            short enteredQuantity3 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_3).Text);
            short enteredSecondQuantity3 = secondQuantity3;

            string selectedCode4 = GetSelectedCode(Resource.Id.code_spinner_4);
            string marker4 = Extensions_Stringhe.IsValorizzato(selectedCode4) ? StringResolver.Get(39568) : "";
            short enteredQuantity4 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_4).Text);
            short enteredSecondQuantity4 = secondQuantity4;

            // If all four codes are empty, only a message is shown and the fragment stays open.
            if (!Extensions_Stringhe.IsValorizzato(selectedCode1) && !Extensions_Stringhe.IsValorizzato(selectedCode2)
                && !Extensions_Stringhe.IsValorizzato(selectedCode3) && !Extensions_Stringhe.IsValorizzato(selectedCode4))
            {
                Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation(StringResolver.Get(39639)));
                return;
            }

            CheckBox checkNotes1 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_1);
            CheckBox checkNotes2 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_2);
            CheckBox checkNotes3 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_3);
            CheckBox checkNotes4 = view.FindViewById<CheckBox>(Resource.Id.code_notes_check_4);
            EditText editNotes1 = view.FindViewById<EditText>(Resource.Id.code_notes_1);
            EditText editNotes2 = view.FindViewById<EditText>(Resource.Id.code_notes_2);
            EditText editNotes3 = view.FindViewById<EditText>(Resource.Id.code_notes_3);
            EditText editNotes4 = view.FindViewById<EditText>(Resource.Id.code_notes_4);

            // Notes are checked before rows, so a checked note with quantity 0 is reported before
            // any row error.
            if (!ValidateNotes(checkNotes1, enteredQuantity1, editNotes1))
                return;
            if (!ValidateNotes(checkNotes2, enteredQuantity2, editNotes2))
                return;
            if (!ValidateNotes(checkNotes3, enteredQuantity3, editNotes3))
                return;
            if (!ValidateNotes(checkNotes4, enteredQuantity4, editNotes4))
                return;

            // The row number is passed as a byte and appears in the message, which tells the user
            // which row failed.
            if (!ValidateRow(selectedCode1, enteredQuantity1, enteredSecondQuantity1, 1))
                return;
            if (!ValidateRow(selectedCode2, enteredQuantity2, enteredSecondQuantity2, 2))
                return;
            if (!ValidateRow(selectedCode3, enteredQuantity3, enteredSecondQuantity3, 3))
                return;
            if (!ValidateRow(selectedCode4, enteredQuantity4, enteredSecondQuantity4, 4))
                return;

            // The fragment is popped before Submit runs. The note texts are still read from the
            // controls held in view at that point.
            FragmentNavigator.PopFragment();
            Submit(false, false, editNotes1.Text, editNotes2.Text, editNotes3.Text, editNotes4.Text,
                selectedCode1, marker1, enteredQuantity1, enteredSecondQuantity1,
                selectedCode2, marker2, enteredQuantity2, enteredSecondQuantity2,
                selectedCode3, marker3, enteredQuantity3, enteredSecondQuantity3,
                selectedCode4, marker4, enteredQuantity4, enteredSecondQuantity4);
        }

        /// <summary>
        /// Collects the same values as confirm but runs no validation, so empty rows, zero
        /// quantities and negative quantities all reach Submit, with partial set to true.
        /// </summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            string selectedCode1 = GetSelectedCode(Resource.Id.code_spinner_1);
            // This marker uses a different resolved string from the one confirm uses.
            string marker1 = Extensions_Stringhe.IsValorizzato(selectedCode1) ? StringResolver.Get(42776) : "";
            short enteredQuantity1 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_1).Text);
            short enteredSecondQuantity1 = secondQuantity1;

            string selectedCode2 = GetSelectedCode(Resource.Id.code_spinner_2);
            string marker2 = Extensions_Stringhe.IsValorizzato(selectedCode2) ? StringResolver.Get(42776) : "";
            short enteredQuantity2 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_2).Text);
            short enteredSecondQuantity2 = secondQuantity2;

            string selectedCode3 = GetSelectedCode(Resource.Id.code_spinner_3);
            string marker3 = Extensions_Stringhe.IsValorizzato(selectedCode3) ? StringResolver.Get(42776) : "";
            short enteredQuantity3 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_3).Text);
            short enteredSecondQuantity3 = secondQuantity3;

            string selectedCode4 = GetSelectedCode(Resource.Id.code_spinner_4);
            string marker4 = Extensions_Stringhe.IsValorizzato(selectedCode4) ? StringResolver.Get(42776) : "";
            short enteredQuantity4 = Extensions_Stringhe.ToShort(view.FindViewById<EditText>(Resource.Id.code_quantity_4).Text);
            short enteredSecondQuantity4 = secondQuantity4;

            EditText editNotes1 = view.FindViewById<EditText>(Resource.Id.code_notes_1);
            EditText editNotes2 = view.FindViewById<EditText>(Resource.Id.code_notes_2);
            EditText editNotes3 = view.FindViewById<EditText>(Resource.Id.code_notes_3);
            EditText editNotes4 = view.FindViewById<EditText>(Resource.Id.code_notes_4);

            FragmentNavigator.PopFragment();
            Submit(true, false, editNotes1.Text, editNotes2.Text, editNotes3.Text, editNotes4.Text,
                selectedCode1, marker1, enteredQuantity1, enteredSecondQuantity1,
                selectedCode2, marker2, enteredQuantity2, enteredSecondQuantity2,
                selectedCode3, marker3, enteredQuantity3, enteredSecondQuantity3,
                selectedCode4, marker4, enteredQuantity4, enteredSecondQuantity4);
        }
        #endregion

        #region Metodi
        /// <summary>
        /// Maps the spinner's selected description back to a code by comparing descriptions in
        /// codeItems. The placeholder maps to the empty code, and if two items share a description,
        /// the later item's code wins because the loop does not stop at the first match.
        /// </summary>
        private string GetSelectedCode(int spinnerId)
        {
            Java.Lang.Object selectedItem = view.FindViewById<Spinner>(spinnerId).SelectedItem;
            string code = "";
            if (selectedItem != null)
            {
                foreach (CodeItem item in codeItems)
                {
                    if (item.Descrizione == selectedItem.ToString())
                        code = item.Codice;
                }
            }
            return code;
        }

        /// <summary>
        /// Only checked notes are validated: a checked note needs a nonzero quantity in its row and
        /// note text. A negative quantity passes this check and is caught later by ValidateRow.
        /// </summary>
        private bool ValidateNotes(CheckBox checkNotes, short quantity, EditText editNotes)
        {
            if (checkNotes.Checked)
            {
                if (quantity == 0)
                {
                    Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation(StringResolver.Get(39656)));
                    return false;
                }
                if (!Extensions_Stringhe.IsValorizzato(editNotes.Text))
                {
                    Dialogs.ShowMessage(mainActivity, LocalizedText.GetTranslation(StringResolver.Get(39546)));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The message is built from a translated prefix, two untranslated separators around the
        /// row number, and then the translated message for messageKey.
        /// </summary>
        private string RowMessage(byte rowNumber, int messageKey)
        {
            return LocalizedText.GetTranslation(StringResolver.Get(41417)) + StringResolver.Get(41265) + rowNumber.ToString() + StringResolver.Get(41267) + LocalizedText.GetTranslation(StringResolver.Get(messageKey));
        }

        /// <summary>
        /// A row with no code and both quantities at 0 is treated as unused and passes. Otherwise
        /// the checks run in order: negative quantity, negative second quantity, missing code, then
        /// a mode-dependent zero check. For example, an empty code with quantity 3 fails on the
        /// missing code. In a mode that matches neither string, a row with a code and zero
        /// quantities passes.
        /// </summary>
        private bool ValidateRow(string code, short quantity, short secondQuantity, byte rowNumber)
        {
            if (!Extensions_Stringhe.IsValorizzato(code) && quantity == 0 && secondQuantity == 0)
                return true;

            if (quantity < 0)
            {
                Dialogs.ShowMessage(mainActivity, RowMessage(rowNumber, 41270));
                return false;
            }
            if (secondQuantity < 0)
            {
                Dialogs.ShowMessage(mainActivity, RowMessage(rowNumber, 41301));
                return false;
            }
            if (!Extensions_Stringhe.IsValorizzato(code))
            {
                Dialogs.ShowMessage(mainActivity, RowMessage(rowNumber, 41107));
                return false;
            }
            // In this mode the typed quantity must be nonzero.
            if (mode == StringResolver.Get(41168))
            {
                if (quantity == 0)
                {
                    Dialogs.ShowMessage(mainActivity, RowMessage(rowNumber, 41215));
                    return false;
                }
            }
            // In this mode the stored second quantity must be nonzero. The user cannot edit it
            // here, so a failure can only be cleared by changing the row's code or quantity.
            if (mode == StringResolver.Get(40979))
            {
                if (secondQuantity == 0)
                {
                    Dialogs.ShowMessage(mainActivity, RowMessage(rowNumber, 40994));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The labels code_row_label_1 through code_row_label_4 share one translated prefix plus a
        /// separate suffix each. The three labels in each row group share the same three
        /// translation keys.
        /// </summary>
        private void ApplyTranslations()
        {
            view.FindViewById<TextView>(Resource.Id.code_row_label_1).Text = LocalizedText.GetTranslation(StringResolver.Get(43939)) + StringResolver.Get(44014);
            view.FindViewById<TextView>(Resource.Id.code_row_label_2).Text = LocalizedText.GetTranslation(StringResolver.Get(43939)) + StringResolver.Get(43559);
            view.FindViewById<TextView>(Resource.Id.code_row_label_3).Text = LocalizedText.GetTranslation(StringResolver.Get(43939)) + StringResolver.Get(43704);
            view.FindViewById<TextView>(Resource.Id.code_row_label_4).Text = LocalizedText.GetTranslation(StringResolver.Get(43939)) + StringResolver.Get(43802);
            view.FindViewById<TextView>(Resource.Id.code_caption_a_1).Text = LocalizedText.GetTranslation(StringResolver.Get(43663));
            view.FindViewById<TextView>(Resource.Id.code_caption_b_1).Text = LocalizedText.GetTranslation(StringResolver.Get(43707));
            view.FindViewById<TextView>(Resource.Id.code_caption_c_1).Text = LocalizedText.GetTranslation(StringResolver.Get(43776));
            view.FindViewById<TextView>(Resource.Id.code_caption_a_2).Text = LocalizedText.GetTranslation(StringResolver.Get(43663));
            view.FindViewById<TextView>(Resource.Id.code_caption_b_2).Text = LocalizedText.GetTranslation(StringResolver.Get(43707));
            view.FindViewById<TextView>(Resource.Id.code_caption_c_2).Text = LocalizedText.GetTranslation(StringResolver.Get(43776));
            view.FindViewById<TextView>(Resource.Id.code_caption_a_3).Text = LocalizedText.GetTranslation(StringResolver.Get(43663));
            view.FindViewById<TextView>(Resource.Id.code_caption_b_3).Text = LocalizedText.GetTranslation(StringResolver.Get(43707));
            view.FindViewById<TextView>(Resource.Id.code_caption_c_3).Text = LocalizedText.GetTranslation(StringResolver.Get(43776));
            view.FindViewById<TextView>(Resource.Id.code_caption_a_4).Text = LocalizedText.GetTranslation(StringResolver.Get(43663));
            view.FindViewById<TextView>(Resource.Id.code_caption_b_4).Text = LocalizedText.GetTranslation(StringResolver.Get(43707));
            view.FindViewById<TextView>(Resource.Id.code_caption_c_4).Text = LocalizedText.GetTranslation(StringResolver.Get(43776));
            // wizard_previous is the save button and wizard_select is the confirm button, matching
            // the handlers attached in OnCreateView.
            view.FindViewById<Button>(Resource.Id.wizard_previous).Text = LocalizedText.GetTranslation(StringResolver.Get(43545));
            view.FindViewById<Button>(Resource.Id.wizard_select).Text = LocalizedText.GetTranslation(StringResolver.Get(43683));
            view.FindViewById<Button>(Resource.Id.code_add_row).Text = LocalizedText.GetTranslation(StringResolver.Get(43767));
        }
        #endregion
    }
}
