// Stand-in for the Android host: Android.App (activities, fragments, dialogs, services, notifications).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidHost;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

	public enum FragmentTransit { None = 0, FragmentOpen = 4097, FragmentFade = 4099 }

	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

	public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }

	[Flags]
	public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

	[AttributeUsage(AttributeTargets.Class)]
	public class ComponentAttribute : Attribute
	{
		public ConfigChanges ConfigurationChanges { get; set; }
		public bool Enabled { get; set; }
		public string Icon { get; set; }
		public string Label { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
		public string Process { get; set; }
	}

	public sealed class ActivityAttribute : ComponentAttribute
	{
		public LaunchMode LaunchMode { get; set; }
		public bool MainLauncher { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public string Theme { get; set; }
	}

	public sealed class ServiceAttribute : ComponentAttribute
	{
		public int ForegroundServiceType { get; set; }
	}

	public class Application : ContextWrapper
	{
		public static Context Context => Host.App;
	}

	public class Activity : ContextThemeWrapper
	{
		internal readonly FrameLayout ContentView;
		internal readonly List<Dialog> Dialogs = new List<Dialog>();
		internal int State = -1;

		public Activity()
		{
			FragmentManager = new FragmentManager(this);
			LayoutInflater = new LayoutInflater(this);
			ContentView = new FrameLayout(this) { Id = Android.Resource.Id.Content };
		}

		public FragmentManager FragmentManager { get; }
		public LayoutInflater LayoutInflater { get; }
		public Window Window { get; } = new Window();
		public Intent Intent { get; set; }
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public bool IsFinishing { get; internal set; }
		public View CurrentFocus { get; internal set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

		internal void Create()
		{
			OnCreate(null);
			State = 0;
			FragmentManager.MoveAll(0);
		}

		internal void MoveTo(int target)
		{
			while (State < target)
			{
				if (++State == 1) OnStart();
				else OnResume();
				FragmentManager.MoveAll(State);
			}
			while (State > target && State >= 0)
			{
				FragmentManager.MoveAll(State - 1);
				if (State == 2) OnPause();
				else if (State == 1) OnStop();
				else OnDestroy();
				State--;
			}
		}

		internal void Result(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

		public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

		public void SetContentView(View view)
		{
			ContentView.RemoveAllViews();
			ContentView.AddView(view);
			ContentView.Attach();
		}

		public View FindViewById(int id) => ContentView.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => ContentView.FindViewById<T>(id);

		public void RunOnUiThread(Action action)
		{
			if (Looper.MyLooper() == Looper.MainLooper) action();
			else new Handler(Looper.MainLooper).Post(action);
		}

		public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

		public void Finish() => Host.Finish(this);
		public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, null, requestCode);
	}

	public class Fragment : Java.Lang.Object
	{
		internal int ContainerId, State = -1;
		internal bool Hidden;

		public Activity Activity { get; internal set; }
		public Context Context => Activity;
		public FragmentManager FragmentManager => Activity?.FragmentManager;
		public View View { get; internal set; }
		public string Tag { get; internal set; }
		public bool IsAdded => State >= 0;
		public bool IsHidden => Hidden;
		public bool IsVisible => IsAdded && !Hidden && View != null;
		public Resources Resources => Activity.Resources;

		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnHiddenChanged(bool hidden) { }
		public virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		public void StartActivity(Intent intent) => Activity.StartActivity(intent);
		public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(Activity, intent, this, requestCode);

		internal virtual void CreateView()
		{
			var container = Activity.FindViewById(ContainerId) as ViewGroup
				?? throw new Java.Lang.IllegalArgumentException("No view found for id " + Host.IdName(ContainerId) + " for fragment " + GetType().Name);
			View = OnCreateView(Activity.LayoutInflater, container, null);
			if (View != null)
			{
				container.AddView(View);
				if (Hidden) View.Visibility = ViewStates.Gone;
			}
		}

		internal virtual void ShowView(bool shown) { }

		internal virtual void DestroyView()
		{
			OnDestroyView();
			View?.Parent?.RemoveView(View);
			View = null;
		}

		internal void MoveTo(int target)
		{
			while (State < target)
			{
				State++;
				if (State == 0) { OnCreate(null); CreateView(); OnActivityCreated(null); }
				else if (State == 1) { OnStart(); ShowView(true); }
				else OnResume();
			}
			while (State > target)
			{
				if (State == 2) OnPause();
				else if (State == 1) { ShowView(false); OnStop(); }
				else { DestroyView(); OnDestroy(); }
				State--;
			}
		}
	}

	public class DialogFragment : Fragment
	{
		public Dialog Dialog { get; private set; }

		public void SetStyle(DialogFragmentStyle style, int theme) { }
		public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

		public void Dismiss()
		{
			Dialog?.Hide();
			if (IsAdded) FragmentManager.BeginTransaction().Remove(this).Commit();
		}

		internal override void CreateView()
		{
			Dialog = new Dialog(Activity) { Owner = this };
			View = OnCreateView(Activity.LayoutInflater, null, null);
			if (View != null) Dialog.SetContentView(View);
		}

		internal override void ShowView(bool shown)
		{
			if (shown) Dialog.Show();
			else Dialog.Hide();
		}

		internal override void DestroyView()
		{
			OnDestroyView();
			Dialog.Hide();
			View = null;
		}
	}

	public class Dialog : Java.Lang.Object
	{
		readonly Activity activity;
		internal readonly FrameLayout Content;
		internal Context Context => activity;
		internal DialogFragment Owner;
		internal bool Cancelable = true;

		public Dialog(Context context)
		{
			activity = (Activity)context;
			Content = new FrameLayout(context);
		}

		public Window Window { get; } = new Window();
		public bool IsShowing { get; private set; }
		public void SetContentView(View view) { Content.RemoveAllViews(); Content.AddView(view); }
		public void SetCancelable(bool flag) => Cancelable = flag;
		public void SetCanceledOnTouchOutside(bool cancel) { }

		public void Show()
		{
			if (IsShowing) return;
			IsShowing = true;
			activity.Dialogs.Add(this);
			Content.Attach();
		}

		public void Hide()
		{
			IsShowing = false;
			activity.Dialogs.Remove(this);
		}

		public void Dismiss()
		{
			if (Owner != null) Owner.Dismiss();
			else Hide();
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly Activity activity;
		internal readonly List<Fragment> Added = new List<Fragment>();

		internal FragmentManager(Activity activity) { this.activity = activity; }

		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
		public Fragment FindFragmentById(int id) => Added.LastOrDefault(f => f.ContainerId == id);

		internal void MoveAll(int state)
		{
			foreach (var f in Added.ToList()) f.MoveTo(state);
		}

		internal void Add(Fragment f, int containerId, string tag)
		{
			if (Added.Contains(f)) throw new Java.Lang.IllegalStateException("Fragment already added: " + f.GetType().Name);
			f.Activity = activity;
			f.ContainerId = containerId;
			f.Tag = tag;
			Added.Add(f);
			f.MoveTo(Math.Max(0, activity.State));
		}

		internal void Remove(Fragment f)
		{
			if (!Added.Remove(f)) return;
			f.MoveTo(-1);
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Action> ops = new List<Action>();
		bool committed;

		internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
		public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(() => manager.Add(fragment, containerViewId, tag));
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(() =>
		{
			foreach (var f in manager.Added.Where(f => f.ContainerId == containerViewId && f != fragment).ToList()) manager.Remove(f);
			manager.Add(fragment, containerViewId, tag);
		});

		public FragmentTransaction Remove(Fragment fragment) => Op(() => manager.Remove(fragment));
		public FragmentTransaction Hide(Fragment fragment) => Op(() => SetHidden(fragment, true));
		public FragmentTransaction Show(Fragment fragment) => Op(() => SetHidden(fragment, false));
		public FragmentTransaction SetTransition(FragmentTransit transit) => this;

		public int Commit()
		{
			if (committed) throw new Java.Lang.IllegalStateException("commit already called");
			committed = true;
			new Handler(Looper.MainLooper).Post(() => ops.ForEach(op => op()));
			return -1;
		}

		FragmentTransaction Op(Action op) { ops.Add(op); return this; }

		static void SetHidden(Fragment f, bool hidden)
		{
			if (f.Hidden == hidden) return;
			f.Hidden = hidden;
			if (f.View != null) f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
			f.OnHiddenChanged(hidden);
		}
	}

	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public abstract IBinder OnBind(Intent intent);
		public virtual void OnDestroy() { }
		public void StartForeground(int id, Notification notification) => notification.Post();
		public void StopSelf() => Host.StopService(this);
	}

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text;
		internal void Post() => Host.Emit("[notification] " + Title + ": " + Text);

		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification();
			public Builder(Context context, string channelId) { }
			public Builder SetContentTitle(string title) { notification.Title = title; return this; }
			public Builder SetContentText(string text) { notification.Text = text; return this; }
			public Notification Build() => notification;
		}
	}

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public int LightColor { get; set; }
		public NotificationVisibility LockscreenVisibility { get; set; }
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void CreateNotificationChannel(NotificationChannel channel) { }
		public void Notify(int id, Notification notification) => notification.Post();
	}
}
