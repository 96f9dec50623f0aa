// Stand-in for the Android host: Android.Views (views with real state, the layout inflater reading the app's layout XML, windows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using AndroidHost;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public enum SoftInput { AdjustPan = 32 }

	[Flags]
	public enum WindowManagerFlags { TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = int.MinValue }

	public class View : Java.Lang.Object
	{
		internal bool Attached;

		public View(Context context) { Context = context; }
		public View(Context context, IAttributeSet attrs) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

		public Context Context { get; }
		public int Id { get; set; } = -1;
		public Java.Lang.Object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public ViewGroup Parent { get; internal set; }
		public Android.OS.IBinder WindowToken => Attached ? new Android.OS.Binder() : null;
		internal Color? Background;
		internal int BackgroundResource;

		public event EventHandler Click;

		public virtual bool PerformClick()
		{
			if (Click == null) return false;
			Click.Invoke(this, EventArgs.Empty);
			return true;
		}

		public View FindViewById(int id) => Find(id);
		public T FindViewById<T>(int id) where T : View => (T)Find(id);
		internal virtual View Find(int id) => id != -1 && Id == id ? this : null;

		public virtual void SetBackgroundColor(Color color) => Background = color;
		public virtual void SetBackgroundResource(int resid) => BackgroundResource = resid;
		public void Invalidate() { }
		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void OnAttachedToWindow() { }

		internal virtual void Attach()
		{
			if (Attached) return;
			Attached = true;
			OnAttachedToWindow();
		}

		internal virtual string Describe() => null;
	}

	public class ViewGroup : View
	{
		internal readonly List<View> Children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int ChildCount => Children.Count;
		public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
		public virtual void AddView(View child) => AddView(child, -1);

		public virtual void AddView(View child, int index)
		{
			if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent.");
			child.Parent = this;
			child.LayoutParameters ??= new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
			Children.Insert(index < 0 ? Children.Count : index, child);
			if (Attached) child.Attach();
		}

		public void RemoveViewAt(int index) { Children[index].Parent = null; Children.RemoveAt(index); }
		public void RemoveView(View view) { if (Children.Remove(view)) view.Parent = null; }
		public void RemoveAllViews() { foreach (var c in Children) c.Parent = null; Children.Clear(); }

		internal override View Find(int id)
		{
			var self = base.Find(id);
			if (self != null) return self;
			foreach (var c in Children)
			{
				var v = c.Find(id);
				if (v != null) return v;
			}
			return null;
		}

		internal override void Attach()
		{
			base.Attach();
			foreach (var c in Children.ToList()) c.Attach();
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public int LeftMargin { get; set; }
		}
	}

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper() { }
		public ContextThemeWrapper(Context context, int themeResId) { BaseContext = context; }
	}

	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException(string message) : base(message) { }
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;
		internal LayoutInflater(Context context) { this.context = context; }

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			string name = Host.ResourceName("Layout", resource);
			string path = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml");
			if (!File.Exists(path)) throw new InflateException("layout file missing: Resources/layout/" + name + ".xml");
			View view = Build(XDocument.Load(path).Root, path);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		View Build(XElement e, string file)
		{
			string tag = e.Name.LocalName;
			if (tag == "include") return Inflate(Host.ResourceId("Layout", Ref(e.Attribute("layout")?.Value, "layout")), null, false);
			Type type = FindType(tag) ?? throw new InflateException(file + ": unknown view class <" + tag + ">");
			var attrs = new AttributeSet(e);
			var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null)
				?? throw new InflateException(file + ": " + type.FullName + " has no (Context, IAttributeSet) constructor");
			View view;
			try { view = (View)ctor.Invoke(new object[] { context, attrs }); }
			catch (TargetInvocationException ex) { throw ex.InnerException; }
			string AttributeValue(string name) => e.Attribute(AndroidNs + name)?.Value;
			if (AttributeValue("id") != null) view.Id = AttributeValue("id").StartsWith("@android:id/") ? Host.IdNumber(AttributeValue("id").Substring(12)) : Host.ResourceId("Id", Ref(AttributeValue("id"), "id"));
			view.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(Size(AttributeValue("layout_width")), Size(AttributeValue("layout_height")));
			view.Visibility = AttributeValue("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
			if (AttributeValue("enabled") == "false") view.Enabled = false;
			if (view is Android.Widget.TextView tv)
			{
				if (AttributeValue("text") != null) tv.Text = Text(AttributeValue("text"));
				if (AttributeValue("hint") != null) tv.Hint = Text(AttributeValue("hint"));
			}
			if (view is Android.Widget.CompoundButton cb && AttributeValue("checked") == "true") cb.Checked = true;
			if (view is ViewGroup group)
				foreach (var child in e.Elements()) group.AddView(Build(child, file));
			return view;
		}

		static string Ref(string value, string kind)
		{
			foreach (var p in new[] { "@+" + kind + "/", "@" + kind + "/" })
				if (value != null && value.StartsWith(p)) return value.Substring(p.Length);
			throw new InflateException("not a @" + kind + " reference: " + value);
		}

		static string Text(string value) => value.StartsWith("@string/") ? Host.StringValue(value.Substring(8)) : value;

		static int Size(string value)
		{
			if (value == null || value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
			if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
			if (value.StartsWith("@dimen/")) value = Host.Value("dimen", value.Substring(7));
			string digits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
			if (digits.Length == 0) throw new InflateException("unsupported size: " + value);
			float n = float.Parse(digits, System.Globalization.CultureInfo.InvariantCulture);
			return (int)(value.EndsWith("px") ? n : n * Host.Settings.Density);
		}

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static Type FindType(string tag)
		{
			lock (types)
			{
				if (types.TryGetValue(tag, out var t)) return t;
				var own = typeof(View).Assembly;
				t = own.GetType("Android.Widget." + tag) ?? own.GetType("Android.Views." + tag)
					?? AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic).Select(x => x.GetType(tag, false, true)).FirstOrDefault(x => x != null);
				if (t != null && !typeof(View).IsAssignableFrom(t)) t = null;
				return types[tag] = t;
			}
		}

		class AttributeSet : Java.Lang.Object, IAttributeSet
		{
			internal readonly XElement Element;
			internal AttributeSet(XElement e) { Element = e; }
		}
	}

	public class Window : Java.Lang.Object
	{
		internal WindowManagerFlags Flags;
		internal SoftInput SoftInputMode;
		internal Color StatusBarColor;
		internal int Width = -1, Height = -1;
		internal Android.Graphics.Drawables.Drawable BackgroundDrawable;
		public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
		public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
		public void SetStatusBarColor(Color color) => StatusBarColor = color;
		public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
		public void SetLayout(int width, int height) { Width = width; Height = height; }
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) => BackgroundDrawable = drawable;
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
	}
}
