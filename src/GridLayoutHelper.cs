/*
 * Rebuilds up to five stacked LinearLayout rows of buttons into an even grid sized from the
 * screen, and marks step indicator images. Both grid methods follow one path. convertLinearLayout
 * empties the rows into a list, keeping only enabled, visible children. The list is then dealt
 * back row by row with a column counter, unused rows are set Gone, and shorter rows get
 * transparent filler buttons so their columns line up with the first row. DistributeChildren does
 * the same over three rows but widens the last button instead of adding fillers. DpToPixels
 * converts every dp size with the application's display density, and SessionState supplies screen
 * size and orientation.
 */
using System.Collections.Generic;
using Android.Util;
using Android.Views;
using Android.Widget;

/// <summary>
/// Helper class for arranging buttons into rows and marking requirement indicators.
/// </summary>
class GridLayoutHelper
{
    /// <summary>
    /// The five row containers, in the order they are filled: linearH1 is row 1 and linear14 is row
    /// 5.
    /// </summary>
    private const int ButtonBarLayoutId = Resource.Id.linearH1;
    private const int Row11LayoutId = Resource.Id.linear11;
    private const int Row12LayoutId = Resource.Id.linear12;
    private const int Row13LayoutId = Resource.Id.linear13;
    private const int Row14LayoutId = Resource.Id.linear14;
    /// <summary>
    /// Style resource that themes the filler buttons made in addBlankFillerView.
    /// </summary>
    private const int TransparentButtonStyleId = 2131755176;
    private const int TickImageId = Resource.Drawable.tick;
    /// <summary>
    /// Indicator images, one per step, read in this order by HideIndicatorImages.
    /// </summary>
    private const int ReqImage1Id = Resource.Id.step_dot_1;
    private const int ReqImage2Id = Resource.Id.step_dot_2;
    private const int ReqImage3Id = Resource.Id.step_dot_3;
    private const int ReqImage4Id = Resource.Id.step_dot_4;
    private const int ReqImage5Id = Resource.Id.step_dot_5;
    private const int ReqImage6Id = Resource.Id.step_dot_6;
    private const int ReqImage7Id = Resource.Id.step_dot_7;

    /// <summary>
    /// Gives every kept button a fixed 120 dp square and fits as many per row as the chosen screen
    /// side allows, at most 6. Example at density 3 with a 1080 px side: 120 dp is 360 px, so 3 fit
    /// per row. Then 7 buttons give rowCount 3 and rows of 3, 3 and 1. linear13 and linear14 are
    /// hidden, and linear12 is padded with two fillers.
    /// </summary>
    public static void LayoutButtonGrid(View rootView)
    {
        LinearLayout linearH1 = rootView.FindViewById<LinearLayout>(ButtonBarLayoutId);
        LinearLayout linear11 = rootView.FindViewById<LinearLayout>(Row11LayoutId);
        LinearLayout linear12 = rootView.FindViewById<LinearLayout>(Row12LayoutId);
        LinearLayout linear13 = rootView.FindViewById<LinearLayout>(Row13LayoutId);
        LinearLayout linear14 = rootView.FindViewById<LinearLayout>(Row14LayoutId);
        // All five rows are drained into this list before any are refilled, because a view must
        // leave one parent before AddView can place it in another.
        List<View> list = new List<View>();

        convertLinearLayout(linearH1, list);
        convertLinearLayout(linear11, list);
        convertLinearLayout(linear12, list);
        convertLinearLayout(linear13, list);
        convertLinearLayout(linear14, list);

        // maxHorBtn is the screen side, in pixels, that one row may span.
        int maxHorBtn;
        // When the orientation matches this string, the smaller of ScreenHeight and ScreenWidth is used; otherwise
        // the larger.
        if (SessionState.Orientation == StringResolver.Get(54117))
        {
            if (SessionState.ScreenHeight > SessionState.ScreenWidth)
            {
                maxHorBtn = SessionState.ScreenWidth;
            }
            else
            {
                maxHorBtn = SessionState.ScreenHeight;
            }
        }
        else
        {
            if (SessionState.ScreenHeight > SessionState.ScreenWidth)
            {
                maxHorBtn = SessionState.ScreenHeight;
            }
            else
            {
                maxHorBtn = SessionState.ScreenWidth;
            }
        }

        int width = DpToPixels(120);
        int height = DpToPixels(120);
        // The cap keeps a row at 6 buttons on wide screens: at density 3 a 2400 px side gives 2400
        // / 360 = 6.
        int buttonsPerRow = maxHorBtn / width;
        if (buttonsPerRow > 6)
        {
            buttonsPerRow = 6;
        }

        // Every button gets the same size and 14 sp text; the cast assumes each kept child is a
        // Button.
        for (int i = 0; i < list.Count; i++)
        {
            ViewGroup.LayoutParams lparam = list[i].LayoutParameters;
            lparam.Width = width;
            lparam.Height = height;
            list[i].LayoutParameters = lparam;
            ((Button)list[i]).SetTextSize(ComplexUnitType.Sp, 14f);
        }

        // Ceiling of list.Count / buttonsPerRow: 7 buttons at 3 per row give 2, then 3 because 6
        // is less than 7.
        int rowCount = list.Count / buttonsPerRow;
        if (rowCount * buttonsPerRow < list.Count)
        {
            rowCount++;
        }

        // positlayout is the 1-based row being filled and column counts the buttons placed in it;
        // column resets and positlayout advances only when a row reaches buttonsPerRow.
        int positlayout = 1;
        int column = 0;
        // Rows are filled in order with buttonsPerRow buttons each. A button falls through the switch
        // when its row number passes the last case or its row is null. Such a button was already
        // removed from its layout, so it is not shown at all.
        for (int counter = 0; counter < list.Count; counter++)
        {
            column++;
            switch (positlayout)
            {
                case 1:
                    if (linearH1 != null)
                    {
                        linearH1.AddView(list[counter]);
                    }
                    break;
                case 2:
                    if (linear11 != null)
                    {
                        linear11.AddView(list[counter]);
                    }
                    break;
                case 3:
                    if (linear12 != null)
                    {
                        linear12.AddView(list[counter]);
                    }
                    break;
                case 4:
                    if (linear13 != null)
                    {
                        linear13.AddView(list[counter]);
                    }
                    break;
                case 5:
                    if (linear14 != null)
                    {
                        linear14.AddView(list[counter]);
                    }
                    break;
            }

            if (column == buttonsPerRow)
            {
                column = 0;
                positlayout++;
            }
        }

        // The rows after the rowCount filled ones are hidden. The numbers match the switch
        // cases, so 1 is linearH1.
        for (int row = rowCount + 1; row <= 5; row++)
        {
            // With an empty list rowCount is 0, so this loop hides all five rows, linearH1
            // included; with five or more rows it hides none.
            switch (row)
            {
                case 1:
                    linearH1.Visibility = ViewStates.Gone;
                    break;
                case 2:
                    linear11.Visibility = ViewStates.Gone;
                    break;
                case 3:
                    linear12.Visibility = ViewStates.Gone;
                    break;
                case 4:
                    linear13.Visibility = ViewStates.Gone;
                    break;
                case 5:
                    linear14.Visibility = ViewStates.Gone;
                    break;
            }
        }

        // Each visible, nonempty lower row shorter than linearH1 is padded with fillers of the
        // button size. A last row of 1 under a first row of 3 gets 2 fillers, so its buttons stay
        // in the first row's columns. An empty row is left as it is.
        if (linear11.Visibility != ViewStates.Gone)
        {
            if (linear11.ChildCount != 0 && linear11.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear11.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear11, width, height);
                }
            }
        }

        if (linear12.Visibility != ViewStates.Gone)
        {
            if (linear12.ChildCount != 0 && linear12.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear12.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear12, width, height);
                }
            }
        }

        if (linear13.Visibility != ViewStates.Gone)
        {
            if (linear13.ChildCount != 0 && linear13.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear13.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear13, width, height);
                }
            }
        }

        if (linear14.Visibility != ViewStates.Gone)
        {
            if (linear14.ChildCount != 0 && linear14.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear14.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear14, width, height);
                }
            }
        }
    }

    /// <summary>
    /// Uses a fixed 3 columns whose width follows ScreenWidth rather than orientation. Only buttons
    /// laid out at exactly 86 dp or 174 dp wide are resized, as one-column and two-column buttons.
    /// Any other button keeps its size but still takes one of the three slots in a row.
    /// </summary>
    public static void LayoutButtonGridByWidth(View rootView)
    {
        LinearLayout linearH1 = rootView.FindViewById<LinearLayout>(ButtonBarLayoutId);
        LinearLayout linear11 = rootView.FindViewById<LinearLayout>(Row11LayoutId);
        LinearLayout linear12 = rootView.FindViewById<LinearLayout>(Row12LayoutId);
        LinearLayout linear13 = rootView.FindViewById<LinearLayout>(Row13LayoutId);
        LinearLayout linear14 = rootView.FindViewById<LinearLayout>(Row14LayoutId);
        List<View> list = new List<View>();

        convertLinearLayout(linearH1, list);
        convertLinearLayout(linear11, list);
        convertLinearLayout(linear12, list);
        convertLinearLayout(linear13, list);
        convertLinearLayout(linear14, list);

        // Three columns share the width left after an 86 dp margin, capped at 120 dp. With
        // ScreenWidth 1080 at density 3: (1080 - 258) / 3 = 274, which is under the 360 cap.
        int maxHorBtn = (SessionState.ScreenWidth - DpToPixels(86)) / 3;
        if (maxHorBtn > DpToPixels(120))
        {
            maxHorBtn = DpToPixels(120);
        }
        int height = maxHorBtn;

        foreach (View view in list)
        {
            ViewGroup.LayoutParams lparam = view.LayoutParameters;
            // One-column buttons become maxHorBtn square; text is set to 14 sp only when the new
            // width is larger than 86 dp.
            if (lparam.Width == DpToPixels(86))
            {
                lparam.Width = maxHorBtn;
                lparam.Height = height;
                if (lparam.Width > DpToPixels(86))
                {
                    ((Button)view).SetTextSize(ComplexUnitType.Sp, 14f);
                }
            }
            // Two-column buttons span two columns plus 2 dp: with maxHorBtn 274 at density 3 this
            // is 548 + 6 = 554 px. Since maxHorBtn is capped at 120 dp, a button resized by the
            // check above can never match this one.
            if (lparam.Width == DpToPixels(174))
            {
                lparam.Width = maxHorBtn * 2 + DpToPixels(2);
                lparam.Height = height;
                if (lparam.Width > DpToPixels(174))
                {
                    ((Button)view).SetTextSize(ComplexUnitType.Sp, 14f);
                }
            }
            view.LayoutParameters = lparam;
        }

        // The count ignores span, so a two-column button fills one of the three slots here.
        int buttonsPerRow = 3;
        int rowCount = list.Count / buttonsPerRow;
        if (rowCount * buttonsPerRow < list.Count)
        {
            rowCount++;
        }

        int positlayout = 1;
        int column = 0;
        for (int counter = 0; counter < list.Count; counter++)
        {
            column++;
            switch (positlayout)
            {
                case 1:
                    if (linearH1 != null)
                    {
                        linearH1.AddView(list[counter]);
                    }
                    break;
                case 2:
                    if (linear11 != null)
                    {
                        linear11.AddView(list[counter]);
                    }
                    break;
                case 3:
                    if (linear12 != null)
                    {
                        linear12.AddView(list[counter]);
                    }
                    break;
                case 4:
                    if (linear13 != null)
                    {
                        linear13.AddView(list[counter]);
                    }
                    break;
                case 5:
                    if (linear14 != null)
                    {
                        linear14.AddView(list[counter]);
                    }
                    break;
            }

            if (column == buttonsPerRow)
            {
                column = 0;
                positlayout++;
            }
        }

        for (int row = rowCount + 1; row <= 5; row++)
        {
            switch (row)
            {
                case 1:
                    linearH1.Visibility = ViewStates.Gone;
                    break;
                case 2:
                    linear11.Visibility = ViewStates.Gone;
                    break;
                case 3:
                    linear12.Visibility = ViewStates.Gone;
                    break;
                case 4:
                    linear13.Visibility = ViewStates.Gone;
                    break;
                case 5:
                    linear14.Visibility = ViewStates.Gone;
                    break;
            }
        }

        // Fillers here take the one-column width maxHorBtn, and the same height.
        if (linear11.Visibility != ViewStates.Gone)
        {
            if (linear11.ChildCount != 0 && linear11.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear11.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear11, maxHorBtn, height);
                }
            }
        }

        if (linear12.Visibility != ViewStates.Gone)
        {
            if (linear12.ChildCount != 0 && linear12.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear12.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear12, maxHorBtn, height);
                }
            }
        }

        if (linear13.Visibility != ViewStates.Gone)
        {
            if (linear13.ChildCount != 0 && linear13.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear13.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear13, maxHorBtn, height);
                }
            }
        }

        if (linear14.Visibility != ViewStates.Gone)
        {
            if (linear14.ChildCount != 0 && linear14.ChildCount < linearH1.ChildCount)
            {
                for (int i = linear14.ChildCount; i < linearH1.ChildCount; i++)
                {
                    addBlankFillerView(linear14, maxHorBtn, height);
                }
            }
        }
    }

    /// <summary>
    /// Appends a transparent ImageButton, themed by wrapping the row's context with
    /// TransparentButtonStyleId, and sizes it to one grid cell with a 2 dp left margin. The params
    /// are read back from the child after AddView, because the row gives a new child its own
    /// LinearLayout params. They are then reassigned so the row lays the filler out with the new
    /// size.
    /// </summary>
    private static void addBlankFillerView(LinearLayout linear, int maxHorBtn, int height)
    {
        ImageButton filler = new ImageButton(new ContextThemeWrapper(linear.Context, TransparentButtonStyleId), null, 0);
        linear.AddView(filler);
        LinearLayout.LayoutParams lparam = (LinearLayout.LayoutParams)linear.GetChildAt(linear.ChildCount - 1).LayoutParameters;
        lparam.Width = maxHorBtn;
        lparam.Height = height;
        lparam.LeftMargin = DpToPixels(2);
        linear.GetChildAt(linear.ChildCount - 1).LayoutParameters = lparam;
    }

    /// <summary>
    /// Packs the kept children of up to three rows into as many 74 dp slots as the chosen screen
    /// side holds. It then widens the last button over the empty slots of its row instead of adding
    /// fillers.
    /// </summary>
    public static void DistributeChildren(LinearLayout lay11, LinearLayout lay12, LinearLayout lay13)
    {
        List<View> list = new List<View>();
        convertLinearLayout(lay11, list);
        convertLinearLayout(lay12, list);
        convertLinearLayout(lay13, list);
        int btnCount = list.Count;

        int maxHorBtn;
        if (SessionState.Orientation == StringResolver.Get(55131))
        {
            if (SessionState.ScreenHeight > SessionState.ScreenWidth)
            {
                maxHorBtn = SessionState.ScreenWidth;
            }
            else
            {
                maxHorBtn = SessionState.ScreenHeight;
            }
        }
        else
        {
            if (SessionState.ScreenHeight > SessionState.ScreenWidth)
            {
                maxHorBtn = SessionState.ScreenHeight;
            }
            else
            {
                maxHorBtn = SessionState.ScreenWidth;
            }
        }

        // maxPerRow counts 74 dp slots: at density 3, 74 dp is 222 px, so a 1080 px side holds 4.
        int maxPerRow = maxHorBtn / ConvertToDP(1, true);
        int buttonsPerRow = btnCount;
        int lastSpan = 1;
        // When the buttons do not fit one row, buttonsPerRow shrinks until the last row leaves at
        // most 2 slots empty, so the last button never spans more than 3. With maxPerRow 4 and 5
        // buttons, 4 per row leaves 3 empty and lastSpan is 4. At 3 per row it leaves 1 empty and
        // lastSpan is 2, giving rows of 3 and 2. The loop ends at 1 per row at the latest, where
        // lastSpan is 1.
        if (btnCount > maxPerRow)
        {
            buttonsPerRow = maxPerRow;
            while (true)
            {
                int rowCount = btnCount / buttonsPerRow;
                if (rowCount * buttonsPerRow != btnCount)
                {
                    rowCount++;
                }
                lastSpan = rowCount * buttonsPerRow - btnCount + 1;
                if (lastSpan <= 3)
                {
                    break;
                }
                buttonsPerRow--;
            }
        }

        int positlayout = 1;
        int column = 0;
        for (int counter = 0; counter < list.Count; counter++)
        {
            column++;
            switch (positlayout)
            {
                case 1:
                    if (lay11 != null)
                    {
                        lay11.AddView(list[counter]);
                    }
                    break;
                case 2:
                    if (lay12 != null)
                    {
                        lay12.AddView(list[counter]);
                    }
                    break;
                case 3:
                    if (lay13 != null)
                    {
                        lay13.AddView(list[counter]);
                    }
                    break;
            }

            if (column == buttonsPerRow)
            {
                column = 0;
                positlayout++;
            }

            // The last button takes lastSpan slots; when all buttons fit one row lastSpan stays 1,
            // so it gets the one-slot 74 dp width.
            if (counter == list.Count - 1)
            {
                list[counter].LayoutParameters.Width = ConvertToDP(lastSpan, true);
            }
        }

        // Only lay12 and lay13 are hidden when left empty; lay11 keeps its visibility.
        if (lay12 != null && lay12.ChildCount == 0)
        {
            lay12.Visibility = ViewStates.Gone;
        }

        if (lay13 != null && lay13.ChildCount == 0)
        {
            lay13.Visibility = ViewStates.Gone;
        }
    }

    /// <summary>
    /// Drains lay from the front until it has no children, keeping only children that are both
    /// enabled and Visible. Disabled, Invisible or Gone children are removed too but not kept, so
    /// they leave the layout. A null layout adds nothing.
    /// </summary>
    private static void convertLinearLayout(LinearLayout lay, List<View> list)
    {
        if (lay != null)
        {
            while (lay.ChildCount != 0)
            {
                View child = lay.GetChildAt(0);
                if (child.Enabled && child.Visibility == ViewStates.Visible)
                {
                    list.Add(child);
                }
                lay.RemoveViewAt(0);
            }
        }
    }

    /// <summary>
    /// Collects, in order, the children of lay that are not Gone, Invisible ones included, without
    /// removing them from lay.
    /// </summary>
    private static void convertLinearVertLayout(LinearLayout lay, List<View> list)
    {
        if (lay != null)
        {
            for (int counter = 0; counter < lay.ChildCount; counter++)
            {
                View view = lay.GetChildAt(counter);
                if (view.Visibility != ViewStates.Gone)
                {
                    list.Add(view);
                }
            }
        }
    }

    /// <summary>
    /// Gives every non-Gone child of lay a 110 by 88 dp size; Gone children keep their params.
    /// </summary>
    public static void SetRowLayoutParams(LinearLayout lay)
    {
        int width = DpToPixels(110);
        int height = DpToPixels(88);
        for (int counter = 0; counter < lay.ChildCount; counter++)
        {
            if (lay.GetChildAt(counter).Visibility == ViewStates.Gone)
            {
                continue;
            }
            ViewGroup.LayoutParams lparam = lay.GetChildAt(counter).LayoutParameters;
            lparam.Width = width;
            lparam.Height = height;
            lay.GetChildAt(counter).LayoutParameters = lparam;
        }
    }

    /// <summary>
    /// Returns the pixel width of a button spanning 1 to 3 slots. Button widths grow by 76 dp per
    /// slot (74, 150, 226), and the other set by 88 dp (86, 174, 262), which match the widths
    /// LayoutButtonGridByWidth looks for. Any other slot count returns 86 as a raw pixel value,
    /// with no density applied.
    /// </summary>
    private static int ConvertToDP(int slots, bool useButtonWidths)
    {
        if (useButtonWidths)
        {
            switch (slots)
            {
                case 1:
                    return DpToPixels(74);
                case 2:
                    return DpToPixels(150);
                case 3:
                    return DpToPixels(226);
                default:
                    return 86;
            }
        }

        switch (slots)
        {
            case 1:
                return DpToPixels(86);
            case 2:
                return DpToPixels(174);
            case 3:
                return DpToPixels(262);
        }
        return 86;
    }

    /// <summary>
    /// Converts dp to pixels with the application's display density, rounding to nearest by adding
    /// 0.5 before the cast truncates. At density 2.625, 86 dp is 225.75, plus 0.5 is 226.25, so the
    /// result is 226 px.
    /// </summary>
    public static int DpToPixels(int DpToConvert)
    {
        DisplayMetrics Metrics = Android.App.Application.Context.Resources.DisplayMetrics;
        return (int)(DpToConvert * Metrics.Density + 0.5f);
    }

    /// <summary>
    /// Shows progress over up to seven indicator images: the indicators past stepCount are hidden
    /// and the one for step gets the tick drawable. With step 2 and stepCount 4, indicators 5 to 7
    /// are hidden and indicator 2 is ticked.
    /// </summary>
    public static void HideIndicatorImages(View rootView, int step, int stepCount)
    {
        // List order fixes the index: step_dot_n sits at index n - 1.
        List<ImageView> ImageList = new List<ImageView>();
        ImageList.Add(rootView.FindViewById<ImageView>(ReqImage1Id));
        ImageList.Add(rootView.FindViewById<ImageView>(ReqImage2Id));
        ImageList.Add(rootView.FindViewById<ImageView>(ReqImage3Id));
        ImageList.Add(rootView.FindViewById<ImageView>(ReqImage4Id));
        ImageList.Add(rootView.FindViewById<ImageView>(ReqImage5Id));
        ImageList.Add(rootView.FindViewById<ImageView>(ReqImage6Id));
        ImageList.Add(rootView.FindViewById<ImageView>(ReqImage7Id));

        // Indicators from index stepCount to the end are hidden. Values of 7 or more hide
        // none.
        for (int counter = stepCount; counter < ImageList.Count; counter++)
        {
            ImageList[counter].Visibility = ViewStates.Gone;
        }

        // step is 1-based and must be from 1 to 7. The tick marks the indicator at that position
        // even if it was just hidden.
        ImageList[step - 1].SetImageResource(TickImageId);
    }
}
