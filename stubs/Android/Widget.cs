// Stand-in for the Android host: Android.Widget (text, buttons, lists and spinners that keep real state, toasts).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidHost;

namespace Android.Widget
{
	public class TextView : View
	{
		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public string Text { get; set; } = "";
		public string Hint { get; set; }
		public float TextSize { get; set; } = 14;
		internal Color? TextColor;
		public Android.Text.Method.ScrollingMovementMethod MovementMethod { get; set; }
		public void SetText(string text) => Text = text;
		public void SetTextColor(Color color) => TextColor = color;
		public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
		public void SetTextIsSelectable(bool selectable) { }
		internal override string Describe() => string.IsNullOrEmpty(Text) && Hint != null ? "hint \"" + Hint + "\"" : "\"" + Text + "\"";
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
	}

	public class CompoundButton : Button
	{
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public bool Checked { get; set; }
		public override bool PerformClick() { Checked = !Checked; return base.PerformClick(); }
		internal override string Describe() => (Checked ? "[x] " : "[ ] ") + base.Describe();
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ImageView : View
	{
		internal int ImageResource;
		internal Bitmap Image;
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public void SetImageResource(int resId) => ImageResource = resId;
		public void SetImageBitmap(Bitmap bm) => Image = bm;
		internal override string Describe() => ImageResource != 0 ? "image " + (Host.TryName("Drawable", ImageResource) ?? ImageResource.ToString()) : null;
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public override void AddView(View child, int index) { child.LayoutParameters ??= new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); base.AddView(child, index); }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public float Weight { get; set; }
		}
	}

	public class TableLayout : LinearLayout
	{
		public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TableRow : LinearLayout
	{
		public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public abstract class AdapterView : ViewGroup
	{
		BaseAdapter adapter;
		int firedPosition = -1;

		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public BaseAdapter Adapter
		{
			get => adapter;
			set
			{
				adapter?.Observers.Remove(this);
				adapter = value;
				adapter?.Observers.Add(this);
				SelectedItemPosition = -1;
				if (this is Spinner && adapter != null && adapter.Count > 0) SetSelection(0);
				else Refresh();
			}
		}

		public int SelectedItemPosition { get; private set; } = -1;
		public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? adapter.GetItem(SelectedItemPosition) : null;

		public void SetSelection(int position)
		{
			SelectedItemPosition = position;
			Refresh();
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
			{
				int p = SelectedItemPosition;
				if (p == firedPosition || adapter == null || p < 0 || p >= adapter.Count) return;
				firedPosition = p;
				ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, this is Spinner ? GetChildAt(0) : GetChildAt(p), p, adapter.GetItemId(p)));
			});
		}

		public bool PerformItemClick(View view, int position, long id)
		{
			if (this is Spinner) { SetSelection(position); return true; }
			if (ItemClick == null) return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		internal abstract void Refresh();

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public class ListView : AdapterView
	{
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal override void Refresh()
		{
			var old = Children.ToList();
			RemoveAllViews();
			if (Adapter == null) return;
			for (int i = 0; i < Adapter.Count; i++)
			{
				View row = Adapter.GetView(i, i < old.Count && Adapter.ViewTypeCount == 1 ? old[i] : null, this);
				row.Parent = null;
				AddView(row);
			}
		}
	}

	public class Spinner : AdapterView
	{
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal override void Refresh()
		{
			RemoveAllViews();
			if (Adapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < Adapter.Count) AddView(Adapter.GetView(SelectedItemPosition, null, this));
		}

		internal override string Describe() => Adapter == null ? null : "\"" + SelectedItem + "\" of " + string.Join(" | ", Enumerable.Range(0, Adapter.Count).Select(i => Adapter.GetItem(i)?.ToString()));
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		internal readonly List<AdapterView> Observers = new List<AdapterView>();
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual int GetItemViewType(int position) => 0;
		public virtual int ViewTypeCount => 1;
		public void NotifyDataSetChanged() { foreach (var o in Observers.ToList()) o.Refresh(); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object ?? new Java.Lang.Object(this[position]);
	}

	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly Context context;
		readonly IList<T> items;
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { this.context = context; items = objects; }
		public void SetDropDownViewResource(int resource) { }
		public override int Count => items.Count;
		public override T this[int position] => items[position];
		public override long GetItemId(int position) => position;
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var tv = convertView as TextView ?? new TextView(context);
			tv.Text = items[position]?.ToString();
			return tv;
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		string text;
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
		public void Show() => Host.Emit("[toast] " + text);
	}
}
