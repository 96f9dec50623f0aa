/*
 * A payment screen shows a completed travel's total and lets the user pick how it is paid: the
 * whole amount by card, cash or other, or split across three editable amounts. The constructor
 * stores the travel data and which payment modes are allowed. OnCreate captures the host activity,
 * and OnCreateView builds the view, hides fields and disables buttons by those flags, then wires
 * the handlers. Every choice except Back pops the fragment through FragmentNavigator and then
 * reports the result through Callback, so Callback must be assigned before any of those buttons is
 * clicked.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DalveRa.Classi;
using Android.Util;

namespace DalveRa {
    /// <summary>
    /// Holds the travel's amounts and flags from construction until a button ends the screen; it
    /// keeps no state besides these fields and the inflated view.
    /// </summary>
    class SplitPaymentFragment : Fragment {
        /// <summary>
        /// The three amounts go in the order the split fields are read: the AlreadyRideEditExtra
        /// value, then ScotRideEditExtra, then CashRideExtra.
        /// </summary>
        public delegate void ResultCallback(Boolean Back, decimal TotalProvided, decimal AmountToPayFirst, decimal AmountToPaySecond);
        /// <summary>
        /// Invoked directly with no null check, so an unset callback throws NullReferenceException
        /// on the first button that reports a result.
        /// </summary>
        public ResultCallback Callback;

        /// <summary>
        /// Cast from the host in OnCreate and used for the dialogs and for RunOnUiThread.
        /// </summary>
        MainActivity activity;
        /// <summary>
        /// Set in OnCreateView, and every handler and TranslateMy look their widgets up again
        /// through it, so none of them may run before the view is inflated.
        /// </summary>
        View View;

        String TravelId;
        String CurrencyTarif;
        decimal TotaleProvided;
        decimal Contribution;
        decimal DiscounPayment;
        decimal InCash;
        decimal OtherPayment;
        Boolean _inCash;
        Boolean _otherPayment;
        Boolean _discountPayment;
        int PageIndex;
        int PageCount;

        /// <summary>
        /// The flags and amounts are stored exactly as passed, with the discount amount, then the
        /// cash amount, then the other amount last in the list.
        /// </summary>
        public SplitPaymentFragment(String _TravelId, int _PageIndex, int _PageCount, String _CurrencyTarif, decimal _TotaleProvided, decimal _Contribution, Boolean _InCash, Boolean _OtherPayments, Boolean _DiscountPayment, decimal _DiscountPayments, decimal _InCashs, decimal _OtherPaymentss) {
            TravelId = "";
            CurrencyTarif = "";

            CurrencyTarif = _CurrencyTarif;

            DiscounPayment = _DiscountPayments;
            TotaleProvided = _TotaleProvided;
            Contribution = _Contribution;
            _inCash = _InCash;
            _otherPayment = _OtherPayments;
            _discountPayment = _DiscountPayment;
            InCash = _InCashs;
            OtherPayment = _OtherPaymentss;

            TravelId = _TravelId;
            PageIndex = _PageIndex;
            PageCount = _PageCount;
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // The hard cast means this fragment only works inside MainActivity; any other host
            // throws InvalidCastException here.
            activity = (MainActivity)this.Activity;
        }

        public override void OnActivityCreated(Bundle savedInstanceState) {
            base.OnActivityCreated(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // The view is inflated with attachToRoot false because the fragment manager adds the
            // returned view to the container itself.
            View = inflater.Inflate(Resource.Layout.ExtraRide, container, false);

            Button ButtonBack = View.FindViewById<Button>(Resource.Id.BackCompleteRide);
            Button ButtonRegister = View.FindViewById<Button>(Resource.Id.RegistraRide);
            Button ButtonRefesh = View.FindViewById<Button>(Resource.Id.RefreshLast4digtRide);
            Button ButtonCard = View.FindViewById<Button>(Resource.Id.CartaRide);
            Button ButtonCash = View.FindViewById<Button>(Resource.Id.ContantiRide);
            Button ButtonOther = View.FindViewById<Button>(Resource.Id.AltroRide);
            TextView TextViewAlt = View.FindViewById<TextView>(Resource.Id.AlreadyRideExtra);
            TextView TextViewDiscount = View.FindViewById<TextView>(Resource.Id.ScotRideExtra);
            TextView TextViewCash = View.FindViewById<TextView>(Resource.Id.CashRideLabel);
            EditText EditextAlt = View.FindViewById<EditText>(Resource.Id.AlreadyRideEditExtra);
            EditText EditextDiscount = View.FindViewById<EditText>(Resource.Id.ScotRideEditExtra);
            EditText EditextCash = View.FindViewById<EditText>(Resource.Id.CashRideExtra);
            TextView TextViewOther = View.FindViewById<TextView>(Resource.Id.AltroRideLabel);

            // Each flag hides one label and edit pair and disables one full-payment button,
            // following the pairing written here rather than the flag names.
            if (!_inCash) {
                EditextAlt.Visibility = ViewStates.Gone;
                TextViewAlt.Visibility = ViewStates.Gone;
                ButtonCard.Enabled = false;
            }
            
            if (!_otherPayment) {
                EditextDiscount.Visibility = ViewStates.Gone;
                TextViewDiscount.Visibility = ViewStates.Gone;
                ButtonOther.Enabled = false;
            }
            
            if (!_discountPayment) {
                EditextCash.Visibility = ViewStates.Gone;
                TextViewCash.Visibility = ViewStates.Gone;
                ButtonCash.Enabled = false;
            }
            
            // With no contribution, all three split labels and fields are hidden whatever the
            // flags say, although Register still reads their text.
            if(Contribution == 0){
                TextViewOther.Visibility = ViewStates.Gone;
                EditextAlt.Visibility = ViewStates.Gone;
                TextViewAlt.Visibility = ViewStates.Gone;
                EditextDiscount.Visibility = ViewStates.Gone;
                TextViewDiscount.Visibility = ViewStates.Gone;
                EditextCash.Visibility = ViewStates.Gone;
                TextViewCash.Visibility = ViewStates.Gone;
            }

            // The fields are pre-filled crosswise: AlreadyRideEditExtra gets DiscounPayment,
            // ScotRideEditExtra gets InCash and CashRideExtra gets OtherPayment.
            EditextAlt.Text = this.DiscounPayment.ToString();
            EditextDiscount.Text = this.InCash.ToString();
            EditextCash.Text = this.OtherPayment.ToString();

            this.TranslateMy();

            
            ButtonBack.Click += ButtonBack_Click;
            ButtonRefesh.Click += ButtonRefesh_Click;
            // Register reads the three fields again at click time, so the user's edits are used
            // instead of the pre-filled values.
            ButtonRegister.Click += (sender, _) => {
                decimal discountPayments = View.FindViewById<EditText>(Resource.Id.AlreadyRideEditExtra).Text.ToDecimal();
                decimal inCashs = View.FindViewById<EditText>(Resource.Id.ScotRideEditExtra).Text.ToDecimal();
                decimal otherPayments = View.FindViewById<EditText>(Resource.Id.CashRideExtra).Text.ToDecimal();

                // The split is accepted within plus or minus Contribution of the total: with
                // TotaleProvided 50 and Contribution 5, sums from 45 to 55 pass, 56 shows the
                // too-high message, and with Contribution 0 only exactly 50 passes.
                if ((discountPayments + inCashs + otherPayments) > (this.TotaleProvided + this.Contribution)) { //se maggiore messaggio
                    activity.RunOnUiThread(RideSummaTroppAlta);
                    return;
                }
                
                
                if ((discountPayments + inCashs + otherPayments) < (this.TotaleProvided - this.Contribution)) {  //se minore messaggio
                    activity.RunOnUiThread(RideSummaSottoStimata);
                    return;
                }

                // The fragment is popped before the callback runs, so the receiver gets the
                // amounts after this screen has left the stack. Back is false for every button
                // except the refresh one.
                FragmentNavigator.PopFragment();
                

                this.Callback.Invoke(false, discountPayments, inCashs, otherPayments);
            };
            // Card reports the whole total as the first amount, with zero for the other two.
            ButtonCard.Click += (sender, _) => {
                FragmentNavigator.PopFragment();
                

                this.Callback.Invoke(false, this.TotaleProvided, decimal.Zero, decimal.Zero);
            };
            // Cash reports the whole total as the third amount.
            ButtonCash.Click += (sender, _) => {
                FragmentNavigator.PopFragment();
                

                this.Callback.Invoke(false, decimal.Zero, decimal.Zero, this.TotaleProvided);
            };
            // Other reports the whole total as the second amount.
            ButtonOther.Click += (sender, _) => {
                FragmentNavigator.PopFragment();
                

                this.Callback.Invoke(false, decimal.Zero,this.TotaleProvided,decimal.Zero);
            };

            // PageIndex 1 removes the refresh button, so its Back=true callback cannot fire.
            if (this.PageIndex == 1) {
                ButtonRefesh.Visibility = ViewStates.Gone;
            }

            // The header shows the translated title, then the total and currency on a new line,
            // e.g. "50.00 EUR +5.00" plus the tax label when Contribution is 5; the "0.00" format
            // uses the current culture's decimal separator.
            String message = LocalizedText.GetTranslation("Dorivevi_TravelCompleted");
            message = message + "\n" + this.TotaleProvided.ToString("0.00") + " " + this.CurrencyTarif;
            if (this.Contribution != decimal.Zero){ 
                message = message + " +"+this.Contribution.ToString("0.00")+" "+LocalizedText.GetTranslation("Dorivevi_ValueOfgtax");
            }
            View.FindViewById<TextView>(Resource.Id.TextRitiro).Text = message;
            View.FindViewById<TextView>(Resource.Id.TravelIdRide).Text = this.TravelId;

            // The PageIndex and PageCount passed to the constructor decide which page indicator
            // images this helper hides.
            GridLayoutHelper.HideIndicatorImages(View, this.PageIndex, this.PageCount);
            this.TranslateMy();

            return View;
        }
        /// <summary>
        /// Back hides the keyboard and leaves without invoking Callback, so the receiver gets no
        /// result at all.
        /// </summary>
        private void ButtonBack_Click(object sender, EventArgs e) {
            Dialogs.HideKeyboard(activity);

            FragmentNavigator.PopFragment();
        }

        /// <summary>
        /// Shown when the entered split is more than the total plus the contribution.
        /// </summary>
        private void RideSummaTroppAlta() {
            Dialogs.ShowMessage(activity, LocalizedText.GetTranslation("Dorivevi_BackupPayment"));
        }
        /// <summary>
        /// Shown when the split is less than the total minus the contribution; it reuses the
        /// Register button's translated text.
        /// </summary>
        private void RideSummaSottoStimata() {
            Dialogs.ShowMessage(activity, LocalizedText.GetTranslation("Dorivevi_RegPayment"));
        }
        
        /// <summary>
        /// The amounts are read before the pop, while the fragment's view is still current.
        /// </summary>
        private void ButtonRefesh_Click(object sender, EventArgs e) {
            decimal discountPayments = View.FindViewById<EditText>(Resource.Id.AlreadyRideEditExtra).Text.ToDecimal();
            decimal inCashs = View.FindViewById<EditText>(Resource.Id.ScotRideEditExtra).Text.ToDecimal();
            decimal otherPayments = View.FindViewById<EditText>(Resource.Id.CashRideExtra).Text.ToDecimal();

            FragmentNavigator.PopFragment();

            // This handler skips both sum checks and reports Back as true with the raw field
            // values.
            this.Callback.Invoke(true, discountPayments, inCashs, otherPayments);
        }

        /// <summary>
        /// Sets every visible caption from LocalizedText; the refresh button gets the "Back" text
        /// even though it reports a result, unlike ButtonBack.
        /// </summary>
        private void TranslateMy() {
            View.FindViewById<TextView>(Resource.Id.FinishCompleteRideTravel).Text = LocalizedText.GetTranslation("Dorivevi_PayMethod");

            View.FindViewById<Button>(Resource.Id.RegistraRide).Text = LocalizedText.GetTranslation("Dorivevi_RegPayment");

            View.FindViewById<TextView>(Resource.Id.CashRideLabel).Text = LocalizedText.GetTranslation("Dorivevi_Cash");
            View.FindViewById<Button>(Resource.Id.ContantiRide).Text = LocalizedText.GetTranslation("Dorivevi_Cash");
            
            View.FindViewById<TextView>(Resource.Id.AltroRideLabel).Text = LocalizedText.GetTranslation("Dorivevi_Other");
            View.FindViewById<Button>(Resource.Id.AltroRide).Text = LocalizedText.GetTranslation("Dorivevi_Other");

            View.FindViewById<TextView>(Resource.Id.AmountRideLabel).Text = LocalizedText.GetTranslation("Dorivevi_Amount");

            View.FindViewById<TextView>(Resource.Id.ScotRideExtra).Text = LocalizedText.GetTranslation("Dorivevi_Discounted");
            
            View.FindViewById<TextView>(Resource.Id.AlreadyRideExtra).Text = LocalizedText.GetTranslation("Dorivevi_InCredit");
            
            View.FindViewById<Button>(Resource.Id.RefreshLast4digtRide).Text = LocalizedText.GetTranslation("Dorivevi_Back");
            View.FindViewById<Button>(Resource.Id.CartaRide).Text = LocalizedText.GetTranslation("Dorivevi_Card");
        }
    }
}
