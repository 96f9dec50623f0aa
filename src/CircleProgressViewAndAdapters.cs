/*
 * Draws a circular progress ring and binds rows for several list screens. CircleProgressView
 * paints a full track ring, a progress arc and a filled inner circle, and redraws whenever its
 * private Handler receives message 0: StartSpinning starts a repeating loop of those messages,
 * while StepProgress and SetProgress post a single one. The five adapters share one pattern:
 * GetView reuses convertView when the list passes one, inflates a row layout otherwise, and then
 * writes every label, value and visibility again so a recycled row shows nothing from its earlier
 * item. Label texts come from StringResolver ids passed through LocalizedText, and values come
 * from the record's fields.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DalveRa.Classi;

/// <summary>
/// Ring geometry is fixed in OnAttachedToWindow, so size, offset, width and colour properties set
/// after the view is attached do not reach bounds or paints until it is attached again.
/// </summary>
internal class CircleProgressView : Android.Views.View
{
    private int innerRadius;
    private int sweepAngle;
    private int progressWidth;
    private int textSize;
    private int topOffset;
    private int bottomPadding;
    private int leftOffset;
    private int rightOffset;
    private Android.Graphics.Color progressColor;
    private Android.Graphics.Color innerCircleColor;
    private Android.Graphics.Color trackColor;
    private Android.Graphics.Color textColor;
    private int increment;
    private int trackWidth;
    private int frameDelay;
    /// <summary>
    /// Replaced by UpdateBounds from the layout width; 100 applies only until the view is attached.
    /// </summary>
    private int radius = 100;
    private Android.Graphics.Paint progressPaint = new Android.Graphics.Paint();
    private Android.Graphics.Paint circlePaint = new Android.Graphics.Paint();
    private Android.Graphics.Paint trackPaint = new Android.Graphics.Paint();
    private Android.Graphics.Paint textPaint = new Android.Graphics.Paint();
    private Android.Graphics.RectF bounds = new Android.Graphics.RectF();
    /// <summary>
    /// Angle in degrees, not percent. When not spinning it is the arc's sweep from the top; when
    /// spinning it is the moving start offset of a fixed-length arc.
    /// </summary>
    private int progress = 0;
    /// <summary>
    /// Selects which of the two arc modes OnDraw uses and whether OnHandlerMessage schedules
    /// another frame.
    /// </summary>
    private bool spinning;
    /// <summary>
    /// Every redraw request goes through this handler as message 0, which is also the only
    /// what-code Stop removes.
    /// </summary>
    private CircleProgressView.ProgressHandler handler;
    /// <summary>
    /// Read once when the view is built and used only by SetProgress to choose between animating
    /// and jumping straight to the new angle.
    /// </summary>
    private Android.OS.BuildVersionCodes sdkVersion = Android.OS.Build.VERSION.SdkInt;

    public CircleProgressView(Android.Content.Context context) : this(context, null, 0)
    {
    }

    public CircleProgressView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : this(context, attrs, 0)
    {
    }

    /// <summary>
    /// The two shorter constructors chain here, so every instance gets these defaults and a handler
    /// whose callback is OnHandlerMessage.
    /// </summary>
    public CircleProgressView(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
    {
        this.InnerRadius = 80;
        this.SweepAngle = 60;
        this.ProgressWidth = 20;
        this.TrackWidth = 20;
        this.TextSize = 20;
        this.TopOffset = 5;
        this.BottomPadding = 5;
        this.LeftOffset = 5;
        this.RightOffset = 5;
        this.ProgressColor = Android.Graphics.Color.White;
        this.InnerCircleColor = Android.Graphics.Color.Transparent;
        this.TrackColor = Android.Graphics.Color.Gray;
        this.TextColor = Android.Graphics.Color.White;
        this.Increment = 2;
        this.FrameDelay = 0;
        this.handler = new CircleProgressView.ProgressHandler(this.OnHandlerMessage);
    }

    public int InnerRadius {
        get {return innerRadius;}
        set {innerRadius = value;}
    }
    public int SweepAngle {
        get {return sweepAngle;}
        set {sweepAngle = value;}
    }
    public int ProgressWidth {
        get {return progressWidth;}
        set {progressWidth = value;}
    }
    public int TextSize {
        get {return textSize;}
        set {textSize = value;}
    }
    public int TopOffset {
        get {return topOffset;}
        set {topOffset = value;}
    }
    public int BottomPadding {
        get {return bottomPadding;}
        set {bottomPadding = value;}
    }
    public int LeftOffset {
        get {return leftOffset;}
        set {leftOffset = value;}
    }
    public int RightOffset {
        get {return rightOffset;}
        set {rightOffset = value;}
    }
    public Android.Graphics.Color ProgressColor {
        get {return progressColor;}
        set {progressColor = value;}
    }
    public Android.Graphics.Color InnerCircleColor {
        get {return innerCircleColor;}
        set {innerCircleColor = value;}
    }
    public Android.Graphics.Color TrackColor {
        get {return trackColor;}
        set {trackColor = value;}
    }
    /// <summary>
    /// Unlike the other properties, this writes straight into trackPaint and takes effect at the
    /// next draw; because Android paints with a shader in place of the paint colour, a shader set
    /// here overrides TrackColor.
    /// </summary>
    public Android.Graphics.Shader TrackShader
    {
        get {return this.trackPaint.Shader;}
        set {this.trackPaint.SetShader(value);
		}
    }
    public Android.Graphics.Color TextColor
    {
        get {return this.textColor;}
        set {this.textColor = value;
		}
    }
    public int Increment
    {
        get {return this.increment;}
        set {this.increment = value;
		}
    }
    public int TrackWidth
    {
        get {return this.trackWidth;}
        set {this.trackWidth = value;
		}
    }
    public int FrameDelay
    {
        get {return this.frameDelay;
		}
        set {this.frameDelay = value;
		}
    }
    /// <summary>
    /// Read-only; StartSpinning sets it, while Stop, StepProgress and SetProgress clear it.
    /// </summary>
    public bool IsSpinning
    {
        get {return this.spinning;
		}
    }

    /// <summary>
    /// UpdateBounds runs before InitPaints and Invalidate, so the first OnDraw already has the
    /// final geometry and paint settings.
    /// </summary>
    protected override void OnAttachedToWindow()
    {
        base.OnAttachedToWindow();
        this.UpdateBounds();
        this.InitPaints();
        Invalidate();
    }

    /// <summary>
    /// Copies the current property values into the four Paint objects. Later property changes are
    /// not copied, because only OnAttachedToWindow calls this.
    /// </summary>
    private void InitPaints()
    {
        this.progressPaint.Color = this.ProgressColor;
        this.progressPaint.AntiAlias = true;
        this.progressPaint.SetStyle(Android.Graphics.Paint.Style.Stroke);
        this.progressPaint.StrokeWidth = ProgressWidth;
        this.trackPaint.Color = TrackColor;
        this.trackPaint.AntiAlias = true;
        this.trackPaint.SetStyle(Android.Graphics.Paint.Style.Stroke);
        this.trackPaint.StrokeWidth = this.TrackWidth;
        this.circlePaint.Color = InnerCircleColor;
        this.circlePaint.AntiAlias = true;
        this.circlePaint.SetStyle(Android.Graphics.Paint.Style.Fill);
        this.textPaint.Color = TextColor;
        this.textPaint.SetStyle(Android.Graphics.Paint.Style.Fill);
        this.textPaint.AntiAlias = true;
        this.textPaint.TextSize = TextSize;
    }

    /// <summary>
    /// Geometry comes from LayoutParameters.Width and Height instead of the measured size, so it
    /// only makes sense when the layout gives both in pixels.
    /// </summary>
    private void UpdateBounds()
    {
        this.TopOffset = TopOffset;
        this.BottomPadding = BottomPadding;
        this.LeftOffset = this.LeftOffset;
        this.RightOffset = this.RightOffset;
        // Each edge is pulled in by its offset plus ProgressWidth. Example: width 200 with
        // defaults gives left 25, top 25, right 200-5-20 = 175, and bottom equal to height minus
        // 25.
        this.bounds = new Android.Graphics.RectF(this.LeftOffset + ProgressWidth, TopOffset + ProgressWidth, LayoutParameters.Width - this.RightOffset - ProgressWidth, LayoutParameters.Height - BottomPadding - ProgressWidth);
        // Integer division truncates: (200 - 5 - 20) / 2 = 175 / 2 = 87.
        this.radius = (LayoutParameters.Width - this.RightOffset - ProgressWidth) / 2;
        // Overwrites whatever InnerRadius was set to; with radius 87 and ProgressWidth 20 it
        // becomes 87 - 20 + 1 = 68.
        this.InnerRadius = this.radius - ProgressWidth + 1;
    }

    /// <summary>
    /// Drawing order is track, progress arc, then inner circle, so each later layer paints over the
    /// earlier ones.
    /// </summary>
    protected override void OnDraw(Android.Graphics.Canvas canvas)
    {
        base.OnDraw(canvas);
        // Start angle 360 is the same as 0, the 3 o'clock position, and a sweep of 360 draws the
        // whole ring.
        canvas.DrawArc(this.bounds, 360, 360, false, this.trackPaint);
        if (this.spinning)
        {
            // Android measures angles clockwise from 3 o'clock, so subtracting 90 moves the start
            // to 12 o'clock. The arc length stays SweepAngle (60 by default) while its start moves
            // with progress.
            canvas.DrawArc(this.bounds, this.progress - 90, SweepAngle, false, this.progressPaint);
        }
        else
        {
            // Grows clockwise from the top: progress 180 draws the right half of the ring.
            canvas.DrawArc(this.bounds, -90, this.progress, false, this.progressPaint);
        }
        // The centre is half the bounds size plus TrackWidth and the offset. With the example
        // numbers this is 75 + 20 + 5 = 100, which is the bounds centre only while TrackWidth
        // equals ProgressWidth.
        canvas.DrawCircle(this.bounds.Width() / 2 + this.TrackWidth + this.LeftOffset, this.bounds.Height() / 2 + this.TrackWidth + TopOffset, this.InnerRadius, this.circlePaint);
    }

    /// <summary>
    /// Only clears the angle and redraws; spinning and any queued handler messages are left as they
    /// are.
    /// </summary>
    public void ResetProgress()
    {
        this.progress = 0;
        Invalidate();
    }

    /// <summary>
    /// Removing pending message 0 ends the spin loop, but nothing calls Invalidate here, so the
    /// last drawn frame stays on screen until something else redraws the view.
    /// </summary>
    public void Stop()
    {
        this.spinning = false;
        this.progress = 0;
        this.handler.RemoveMessages(0);
    }

    /// <summary>
    /// The first message redraws and then, because spinning is true, schedules the next frame, so
    /// the loop keeps itself going.
    /// </summary>
    public void StartSpinning()
    {
        this.spinning = true;
        this.handler.SendEmptyMessage(0);
    }

    /// <summary>
    /// Adds one degree, not one percent. The posted message only causes a redraw because spinning
    /// is now false.
    /// </summary>
    public void StepProgress()
    {
        this.spinning = false;
        this.progress = this.progress + 1;
        this.handler.SendEmptyMessage(0);
    }

    /// <summary>
    /// Takes a percentage and converts it to degrees. Values outside 0 to 100 are not clamped.
    /// </summary>
    public void SetProgress(int percent)
    {
        this.spinning = false;
        // Computed in float and truncated: 50 gives 180, 33 gives 0.33 * 360 = 118.8, which
        // becomes 118.
        int angle = (int) (percent / 100f * 360f);
        // On Honeycomb and later the arc animates from the current angle; on older versions it
        // jumps straight to the target.
        switch (this.sdkVersion >= Android.OS.BuildVersionCodes.Honeycomb)
        {
            case true:
                // A new animator is created on every call and runs for 250 ms, feeding each frame
                // through OnAnimatorUpdate.
                Android.Animation.ValueAnimator animator = (Android.Animation.ValueAnimator) Android.Animation.ValueAnimator.OfInt(this.progress, angle).SetDuration(250);
                animator.Update += this.OnAnimatorUpdate;
                animator.Start();
                break;
            case false:
                this.progress = angle;
                Invalidate();
                break;
        }
        // Forces one extra redraw; spinning was cleared above, so this does not restart the spin
        // loop.
        this.handler.SendEmptyMessage(0);
    }

    /// <summary>
    /// Every message causes a redraw; only while spinning does it also advance the angle and post
    /// the next frame.
    /// </summary>
    private void OnHandlerMessage(Android.OS.Message message)
    {
        Invalidate();
        if (this.spinning)
        {
            this.progress += this.Increment;
            // With Increment 2 the sequence runs 356, 358, 360, then 362 is reset to 0, so the
            // full circle is shown before the wrap.
            if (this.progress > 360)
            {
                this.progress = 0;
            }
            // A FrameDelay of 0 posts the next frame straight away, so the speed depends only on
            // how fast the message queue runs.
            this.handler.SendEmptyMessageDelayed(0, this.FrameDelay);
        }
    }

    /// <summary>
    /// Reads the value as an int, which matches the ValueAnimator.OfInt call in SetProgress.
    /// </summary>
    private void OnAnimatorUpdate(object sender, Android.Animation.ValueAnimator.AnimatorUpdateEventArgs e)
    {
        int value = (int) e.Animation.AnimatedValue;
        this.progress = value;
        Invalidate();
    }

    /// <summary>
    /// Wraps a delegate so that handler messages reach the view's private method; every message is
    /// passed on whatever its what-code.
    /// </summary>
    private class ProgressHandler : Android.OS.Handler
    {
        private System.Action<Android.OS.Message> callback;

        public ProgressHandler(System.Action<Android.OS.Message> callback)
        {
            this.Callback = callback;
        }

        public System.Action<Android.OS.Message> Callback {
            get {return callback;}
            private set {callback = value;}
        }

        public override void HandleMessage(Android.OS.Message msg)
        {
            this.Callback.Invoke(msg);
        }
    }
}

/// <summary>
/// The row shows five fixed labels and the five text fields of each SyncRecord.
/// </summary>
internal class TaskAdapter : Android.Widget.BaseAdapter<SyncRecord>
{
    private System.Collections.Generic.List<SyncRecord> items;
    private Android.App.Activity activity;

    public TaskAdapter(Android.App.Activity activity, System.Collections.Generic.List<SyncRecord> items)
    {
        this.activity = activity;
        this.items = items;
    }

    /// <summary>
    /// The row position is used as the id, so ids refer to positions and change when items are
    /// inserted or removed.
    /// </summary>
    public override long GetItemId(int position)
    {
        return position;
    }

    public override SyncRecord this[int position]
    {
        get
        {
            return this.items[position];
        }
    }

    public override int Count
    {
        get
        {
            return this.items.Count;
        }
    }

    public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        SyncRecord item = this.items[position];
        Android.Views.View view = convertView;
        // A non-null convertView is assumed to come from list_item_task, since the lookups below
        // expect its ids.
        if (view == null)
        {
            // Inflating with a null parent means the root's layout attributes from the XML are not
            // applied.
            view = this.activity.LayoutInflater.Inflate(Resource.Layout.list_item_task, null);
        }
        // Static labels are written again on every call, along with the item values, so recycled
        // rows are overwritten in full.
        view.FindViewById<Android.Widget.TextView>(Resource.Id.label_506).Text = LocalizedText.GetTranslation(StringResolver.Get(33709));
        view.FindViewById<Android.Widget.TextView>(Resource.Id.label_549).Text = LocalizedText.GetTranslation(StringResolver.Get(33307));
        view.FindViewById<Android.Widget.TextView>(Resource.Id.label_518).Text = LocalizedText.GetTranslation(StringResolver.Get(33495));
        view.FindViewById<Android.Widget.TextView>(Resource.Id.label_523).Text = LocalizedText.GetTranslation(StringResolver.Get(33521));
        view.FindViewById<Android.Widget.TextView>(Resource.Id.label_548).Text = LocalizedText.GetTranslation(StringResolver.Get(33498));
        view.FindViewById<Android.Widget.TextView>(Resource.Id.value_533).Text = item.FirstText;
        view.FindViewById<Android.Widget.TextView>(Resource.Id.value_542).Text = item.SecondText;
        view.FindViewById<Android.Widget.TextView>(Resource.Id.value_536).Text = item.ThirdText;
        view.FindViewById<Android.Widget.TextView>(Resource.Id.value_538).Text = item.FourthText;
        view.FindViewById<Android.Widget.TextView>(Resource.Id.value_541).Text = item.FifthText;
        // Only the button's focus and click flags are set here; no click handler is attached.
        Android.Widget.Button deleteButton = view.FindViewById<Android.Widget.Button>(Resource.Id.delete_button);
        // In a ListView row, a focusable child stops the row itself from receiving item clicks.
        // Turning focus off lets the row stay clickable while the button still takes taps.
        deleteButton.Focusable = false;
        deleteButton.FocusableInTouchMode = false;
        deleteButton.Clickable = true;
        return view;
    }
}

/// <summary>
/// Plain holder for the five strings that TaskAdapter writes into the value fields, in the same
/// order.
/// </summary>
internal class SyncRecord : Java.Lang.Object
{
    public string FirstText;
    public string SecondText;
    public string ThirdText;
    public string FourthText;
    public string FifthText;
}

/// <summary>
/// Binds each NoteEntry's Codice and Descrizione to a row's title and subtitle.
/// </summary>
internal class ContactAdapter : Android.Widget.BaseAdapter<NoteEntry>
{
    private System.Collections.Generic.List<NoteEntry> items;
    private Android.App.Activity activity;

    public ContactAdapter(Android.App.Activity activity, System.Collections.Generic.List<NoteEntry> items)
    {
        this.activity = activity;
        this.items = items;
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    public override NoteEntry this[int position]
    {
        get
        {
            return this.items[position];
        }
    }

    public override int Count
    {
        get
        {
            return this.items.Count;
        }
    }

    /// <summary>
    /// The two texts are set on every call, so a reused row shows only the current item.
    /// </summary>
    public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        NoteEntry item = this.items[position];
        Android.Views.View view = convertView;
        if (view == null)
        {
            view = this.activity.LayoutInflater.Inflate(Resource.Layout.list_item_contact, null);
        }
        view.FindViewById<Android.Widget.TextView>(Resource.Id.row_title).Text = item.Codice;
        view.FindViewById<Android.Widget.TextView>(Resource.Id.row_subtitle).Text = item.Descrizione;
        return view;
    }
}

/// <summary>
/// Each row's colour, icon, header, owner line and flag line depend on how ScannedValue and the
/// Latitudine and Longitudine fields compare.
/// </summary>
internal class StatusAdapter : Android.Widget.BaseAdapter<DatedRecord>
{
    private System.Collections.Generic.List<DatedRecord> items;
    private Android.App.Activity activity;

    public StatusAdapter(Android.App.Activity activity, System.Collections.Generic.List<DatedRecord> items)
    {
        this.activity = activity;
        this.items = items;
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    public override DatedRecord this[int position]
    {
        get
        {
            return this.items[position];
        }
    }

    public override int Count
    {
        get
        {
            return this.items.Count;
        }
    }

    public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        DatedRecord item = this.items[position];
        Android.Views.View view = convertView;
        if (view == null)
        {
            view = this.activity.LayoutInflater.Inflate(Resource.Layout.list_item_status, null);
        }
        // The same comparison controls the icon and header below, so colour, icon and header
        // always agree for one row.
        if (item.ScannedValue == StringResolver.Get(33752))
        {
            view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.row_background).SetBackgroundColor(Android.Graphics.Color.ParseColor(StringResolver.Get(33663)));
        }
        else
        {
            view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.row_background).SetBackgroundColor(Android.Graphics.Color.ParseColor(StringResolver.Get(33655)));
        }
        switch (item.ScannedValue == StringResolver.Get(33752))
        {
            case true:
                view.FindViewById<Android.Widget.ImageView>(Resource.Id.status_icon).SetImageResource(Resource.Drawable.status_open);
                // Header text is the translated label in upper case, then the resolved separator,
                // then the formatted CreatedAt.
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_header).Text = LocalizedText.GetTranslation(StringResolver.Get(33647)).ToUpper() + StringResolver.Get(33435) + Dialogs.FormatDateTime(item.CreatedAt);
                break;
            case false:
                view.FindViewById<Android.Widget.ImageView>(Resource.Id.status_icon).SetImageResource(Resource.Drawable.status_closed);
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_header).Text = LocalizedText.GetTranslation(StringResolver.Get(33438)).ToUpper() + StringResolver.Get(33435) + Dialogs.FormatDateTime(item.CreatedAt);
                break;
        }
        // The else branch clears the text so a recycled row does not show the previous Longitudine.
        switch (item.ScannedValue == StringResolver.Get(33419))
        {
            case true:
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_owner).Text = LocalizedText.GetTranslation(StringResolver.Get(33421)) + StringResolver.Get(33435) + item.Longitudine;
                break;
            case false:
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_owner).Text = "";
                break;
        }
        // Set unconditionally, so a null ShortNote clears the text left over from a previous row.
        view.FindViewById<Android.Widget.TextView>(Resource.Id.message_text).Text = item.ShortNote;
        // Both branches set text and colour, so a recycled row never keeps the other state's
        // colour.
        switch (item.IsLatitudineNull)
        {
            case true:
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_flag).Text = LocalizedText.GetTranslation(StringResolver.Get(33458)) + StringResolver.Get(33435) + Dialogs.FormatDateTime(item.Longitudine);
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_flag).SetTextColor(Android.Graphics.Color.ParseColor(StringResolver.Get(33466)));
                break;
            case false:
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_flag).Text = LocalizedText.GetTranslation(StringResolver.Get(33452));
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_flag).SetTextColor(Android.Graphics.Color.Red);
                break;
        }
        // This runs after the text is set and decides whether that line is shown at all. It hides
        // the line whenever Longitudine has no value, even if the branch above wrote text into it.
        switch (Extensions_Stringhe.IsValorizzato(item.Longitudine))
        {
            case true:
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_owner).Visibility = ViewStates.Visible;
                break;
            case false:
                view.FindViewById<Android.Widget.TextView>(Resource.Id.status_owner).Visibility = ViewStates.Gone;
                break;
        }
        return view;
    }
}

/// <summary>
/// Data for one ObservableItemAdapter row; the two counts decide whether their groups are shown.
/// </summary>
internal class ObservableItem
{
    public bool Done;
    public string Text;
    public int FirstCount;
    public int SecondCount;
}

/// <summary>
/// The adapter keeps the collection it is given and does not subscribe to its change events itself.
/// </summary>
internal class ObservableItemAdapter : Android.Widget.BaseAdapter<ObservableItem>
{
    private System.Collections.ObjectModel.ObservableCollection<ObservableItem> items;
    private Android.App.Activity activity;

    public ObservableItemAdapter(Android.App.Activity activity, System.Collections.ObjectModel.ObservableCollection<ObservableItem> items)
    {
        this.activity = activity;
        this.items = items;
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    public override ObservableItem this[int position]
    {
        get
        {
            return this.items[position];
        }
    }

    public override int Count
    {
        get
        {
            return this.items.Count;
        }
    }

    public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        ObservableItem item = this.items[position];
        Android.Views.View view = convertView;
        if (view == null)
        {
            view = this.activity.LayoutInflater.Inflate(Resource.Layout.list_item_observable, null);
        }
        // These helpers take the view and an id; with LocalizedText.SetText the resolved string is
        // handed over as it is, and no separate GetTranslation call is made here.
        LocalizedText.SetText(view, Resource.Id.label_549, StringResolver.Get(33730));
        LocalizedText.SetText(view, Resource.Id.label_518, StringResolver.Get(33392));
        LocalizedText.SetText(view, Resource.Id.label_523, StringResolver.Get(33347));
        LocalizedText.SetText(view, Resource.Id.label_557, StringResolver.Get(33352));
        LocalizedText.SetText(view, Resource.Id.label_507, StringResolver.Get(33390));
        // Done is shown through bool.ToString, so the text reads True or False and is not
        // localized.
        Dialogs.SetViewText(view, Resource.Id.value_542, item.Done.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_536, item.Text);
        Dialogs.SetViewText(view, Resource.Id.value_538, item.FirstCount.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_544, item.FirstCount.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_534, item.SecondCount.ToString());
        // Visibility follows the same counts written above, and both calls run for every row, so a
        // reused view is always reset.
        Dialogs.SetViewVisible(view, Resource.Id.group_491, Extensions_Int.IsValorizzato(item.FirstCount));
        Dialogs.SetViewVisible(view, Resource.Id.group_482, Extensions_Int.IsValorizzato(item.SecondCount));
        // Icon and background are chosen together from Done, and both branches set both, so
        // recycled rows switch cleanly.
        switch (item.Done)
        {
            case true:
                view.FindViewById<Android.Widget.ImageView>(Resource.Id.item_icon).SetImageResource(Resource.Drawable.item_done);
                view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.row_background).SetBackgroundColor(Android.Graphics.Color.ParseColor(StringResolver.Get(33179)));
                break;
            case false:
                view.FindViewById<Android.Widget.ImageView>(Resource.Id.item_icon).SetImageResource(Resource.Drawable.item_pending);
                view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.row_background).SetBackgroundColor(Android.Graphics.Color.ParseColor(StringResolver.Get(33171)));
                break;
        }
        return view;
    }
}

/// <summary>
/// Fills a detail row from a MappedRecord: eight fixed labels, eight values, and four groups shown
/// or hidden.
/// </summary>
internal class DocumentAdapter : Android.Widget.BaseAdapter<MappedRecord>
{
    private System.Collections.Generic.List<MappedRecord> items;
    private Android.App.Activity activity;

    public DocumentAdapter(Android.App.Activity activity, System.Collections.Generic.List<MappedRecord> items)
    {
        this.activity = activity;
        this.items = items;
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    public override MappedRecord this[int position]
    {
        get
        {
            return this.items[position];
        }
    }

    public override int Count
    {
        get
        {
            return this.items.Count;
        }
    }

    public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        MappedRecord item = this.items[position];
        Android.Views.View view = convertView;
        if (view == null)
        {
            view = this.activity.LayoutInflater.Inflate(Resource.Layout.list_item_detail, null);
        }
        // Each date string joins a pair of label fields through Dialogs.CombineText before any
        // text is written to the view.
        string firstDate = Dialogs.CombineText(item.SixthLabel, item.SeventhLabel);
        string secondDate = Dialogs.CombineText(item.EighthLabel, item.NinthLabel);
        // Labels are written again on every call, like the other adapters, so reuse never shows
        // stale captions.
        LocalizedText.SetText(view, Resource.Id.label_574, StringResolver.Get(33589));
        LocalizedText.SetText(view, Resource.Id.label_510, StringResolver.Get(33569));
        LocalizedText.SetText(view, Resource.Id.label_560, StringResolver.Get(33614));
        LocalizedText.SetText(view, Resource.Id.label_557, StringResolver.Get(33714));
        LocalizedText.SetText(view, Resource.Id.label_507, StringResolver.Get(33617));
        LocalizedText.SetText(view, Resource.Id.label_496, StringResolver.Get(33593));
        LocalizedText.SetText(view, Resource.Id.label_527, StringResolver.Get(33567));
        LocalizedText.SetText(view, Resource.Id.label_551, StringResolver.Get(33547));
        // The numeric fields are shown with int.ToString, so a zero appears as 0 unless the
        // visibility calls below hide its group.
        Dialogs.SetViewText(view, Resource.Id.value_546, item.ThirdLabel);
        Dialogs.SetViewText(view, Resource.Id.value_535, item.FourthLabel);
        Dialogs.SetViewText(view, Resource.Id.value_545, item.FifthNumber.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_544, item.ThirdNumber.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_534, item.FourthNumber.ToString());
        Dialogs.SetViewText(view, Resource.Id.value_532, item.FifthLabel);
        Dialogs.SetViewText(view, Resource.Id.value_539, firstDate);
        Dialogs.SetViewText(view, Resource.Id.value_543, secondDate);
        // Each of these calls is paired with a value written above: FourthLabel and the numbers. They
        // are made for every row so reused views are reset.
        Dialogs.SetViewVisible(view, Resource.Id.group_484, Extensions_Stringhe.IsValorizzata(item.FourthLabel));
        Dialogs.SetViewVisible(view, Resource.Id.group_491, Extensions_Int.IsValorizzato(item.ThirdNumber));
        Dialogs.SetViewVisible(view, Resource.Id.group_482, Extensions_Int.IsValorizzato(item.FourthNumber));
        Dialogs.SetViewVisible(view, Resource.Id.group_492, Extensions_Int.IsValorizzato(item.FifthNumber));
        return view;
    }
}
