/*
 * Holds process-wide session data in static fields behind simple properties, so any code in the
 * app reads and writes the same values without passing an instance around. Most properties store
 * the value exactly as given; Code, Token, Prefix, Suffix and Filter upper-case it in the setter.
 * ResetState puts thirteen of the fields back to zero or empty. The nested enums and structs
 * describe the sync state and the items kept in MenuEntries and TextRecords.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using DalveRa.Structs;

/// <summary>
/// State lives only in static members, so an instance carries none of it; each value lasts for the
/// whole process and is shared by every caller, with no locking anywhere in the class.
/// </summary>
internal class SessionState
{
    /// <summary>
    /// Stays null until some caller assigns AppContext; nothing in this class fills it in.
    /// </summary>
    private static Context appContext;
    private static double screenInches = 0d;
    private static int screenWidth = 0;
    private static int screenHeight = 0;
    private static double xDpi = 0d;
    private static double yDpi = 0d;
    private static string orientation = string.Empty;
    private static string description = string.Empty;
    private static bool isInBackground = false;
    private static bool isBackgroundNotified = false;
    private static bool hasParkedMessage = false;
    private static string parkedMessage = string.Empty;
    /// <summary>
    /// Starts as an empty list, but the TripChanges setter can replace it with another list or with
    /// null.
    /// </summary>
    private static List<ModificaViaggio> tripChanges = new List<ModificaViaggio>();
    private static string code = string.Empty;
    private static int index = 0;
    private static short offset = 0;
    private static int level = 0;
    private static SessionState.SyncMode syncState = SessionState.SyncMode.Idle;
    private static string token = string.Empty;
    /// <summary>
    /// Set from StringResolver when the type is initialized and not upper-cased, so Prefix returns
    /// the resolved text unchanged until a value is stored through the setter.
    /// </summary>
    private static string prefix = StringResolver.Get(57024);
    /// <summary>
    /// Default is 90; the Tolerance property has no range check, so any int can be stored.
    /// </summary>
    private static int tolerance = 90;
    private static string suffix = string.Empty;
    private static bool isEnabled = false;
    private static string filter = string.Empty;
    private static decimal latitude = 0m;
    private static decimal longitude = 0m;
    private static short speed = 0;
    private static short bearing = 0;
    /// <summary>
    /// These DateTime fields start at DataOra.Blank and keep that value until a caller stores a
    /// time.
    /// </summary>
    private static DateTime positionTimeCet = DalveRa.Classi.DataOra.Blank;
    private static DateTime positionTimeUtc = DalveRa.Classi.DataOra.Blank;
    private static int revision = 0;
    private static string author = string.Empty;
    private static short status = 0;
    private static string location = string.Empty;
    private static int position = 0;
    private static string plate = string.Empty;
    private static string vehicle = string.Empty;
    private static string driver = string.Empty;
    private static string route = string.Empty;
    private static string origin = string.Empty;
    private static string destination = string.Empty;
    private static string customer = string.Empty;
    private static string reference = string.Empty;
    private static int attempts = 0;
    private static int rounds = 0;
    private static string email = string.Empty;
    private static short flags = 0;
    private static string server = string.Empty;
    private static int port = 0;
    private static string username = string.Empty;
    private static string password = string.Empty;
    private static string endpoint = string.Empty;
    private static string signature = string.Empty;
    private static string hash = string.Empty;
    private static string salt = string.Empty;
    private static string header = string.Empty;
    private static string footer = string.Empty;
    private static int version = 0;
    private static int build = 0;
    private static int limit = 0;
    private static string locale = string.Empty;
    private static int theme = 0;
    private static int timeout = 0;
    private static string culture = string.Empty;
    /// <summary>
    /// These two lists are created once and can never be replaced, because their properties have
    /// getters only.
    /// </summary>
    private static List<SessionState.MenuEntry> menuEntries = new List<SessionState.MenuEntry>();
    private static List<SessionState.TextRecord> textRecords = new List<SessionState.TextRecord>();
    private static bool isLocationEnabled = false;
    private static DateTime locationEnabledTime = DalveRa.Classi.DataOra.Blank;
    private static string locationSource = string.Empty;
    private static string secret = string.Empty;
    private static DateTime statusChangedTime = DalveRa.Classi.DataOra.Blank;
    private static bool isLoginShown = false;
    /// <summary>
    /// These flags record whether each named worker has started. They change only through their
    /// setters, so whatever code starts a worker has to set its flag for others to see it.
    /// </summary>
    private static bool isLogFileProcessorStarted = false;
    private static bool isPendingTripSenderStarted = false;
    private static bool isAlertNotifierStarted = false;
    private static bool isLocationWaiterStarted = false;
    private static bool isAlarmPlayerStarted = false;

    public static Context AppContext { get { return appContext; } set { appContext = value; } }
    /// <summary>
    /// ToUpper uses the current culture and throws NullReferenceException on null, so assigning
    /// null to Code, Token, Prefix, Suffix or Filter fails. For example, setting Code to "ab1"
    /// stores "AB1".
    /// </summary>
    public static string Code { get { return code; } set { code = value.ToUpper(); } }
    public static int Index { get { return index; } set { index = value; } }
    public static short Offset { get { return offset; } set { offset = value; } }
    public static int Level { get { return level; } set { level = value; } }
    public static SessionState.SyncMode SyncState { get { return syncState; } set { syncState = value; } }
    public static string Token { get { return token; } set { token = value.ToUpper(); } }
    public static string Prefix { get { return prefix; } set { prefix = value.ToUpper(); } }
    public static string Suffix { get { return suffix; } set { suffix = value.ToUpper(); } }
    public static bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }
    public static string Filter { get { return filter; } set { filter = value.ToUpper(); } }
    public static decimal Latitude { get { return latitude; } set { latitude = value; } }
    public static decimal Longitude { get { return longitude; } set { longitude = value; } }
    public static short Speed { get { return speed; } set { speed = value; } }
    public static short Bearing { get { return bearing; } set { bearing = value; } }
    public static DateTime PositionTimeCet { get { return positionTimeCet; } set { positionTimeCet = value; } }
    public static DateTime PositionTimeUtc { get { return positionTimeUtc; } set { positionTimeUtc = value; } }
    /// <summary>
    /// Screen metrics stay at zero until a caller fills them; nothing here queries the device.
    /// </summary>
    public static double ScreenInches { get { return screenInches; } set { screenInches = value; } }
    public static int ScreenWidth { get { return screenWidth; } set { screenWidth = value; } }
    public static int ScreenHeight { get { return screenHeight; } set { screenHeight = value; } }
    public static double XDpi { get { return xDpi; } set { xDpi = value; } }
    public static double YDpi { get { return yDpi; } set { yDpi = value; } }
    public static string Orientation { get { return orientation; } set { orientation = value; } }
    public static string Description { get { return description; } set { description = value; } }
    public static bool IsInBackground { get { return isInBackground; } set { isInBackground = value; } }
    public static bool IsBackgroundNotified { get { return isBackgroundNotified; } set { isBackgroundNotified = value; } }
    /// <summary>
    /// HasParkedMessage and ParkedMessage are stored separately, so setting the flag to false
    /// leaves the old text in ParkedMessage.
    /// </summary>
    public static bool HasParkedMessage { get { return hasParkedMessage; } set { hasParkedMessage = value; } }
    public static string ParkedMessage { get { return parkedMessage; } set { parkedMessage = value; } }
    /// <summary>
    /// The setter replaces the whole list, so references handed out earlier still point at the old
    /// list.
    /// </summary>
    public static List<ModificaViaggio> TripChanges { get { return tripChanges; } set { tripChanges = value; } }

    public static int Revision { get { return revision; } set { revision = value; } }
    public static string Author { get { return author; } set { author = value; } }
    public static short Status { get { return status; } set { status = value; } }
    public static string Location { get { return location; } set { location = value; } }
    public static int Position { get { return position; } set { position = value; } }
    public static string Plate { get { return plate; } set { plate = value; } }
    public static string Vehicle { get { return vehicle; } set { vehicle = value; } }
    public static string Driver { get { return driver; } set { driver = value; } }
    public static string Route { get { return route; } set { route = value; } }
    public static string Origin { get { return origin; } set { origin = value; } }
    public static string Destination { get { return destination; } set { destination = value; } }
    public static string Customer { get { return customer; } set { customer = value; } }
    public static string Reference { get { return reference; } set { reference = value; } }
    public static int Attempts { get { return attempts; } set { attempts = value; } }
    public static int Rounds { get { return rounds; } set { rounds = value; } }
    public static string Email { get { return email; } set { email = value; } }
    public static short Flags { get { return flags; } set { flags = value; } }
    public static string Server { get { return server; } set { server = value; } }
    public static int Port { get { return port; } set { port = value; } }
    public static string Username { get { return username; } set { username = value; } }
    public static string Password { get { return password; } set { password = value; } }
    public static string Endpoint { get { return endpoint; } set { endpoint = value; } }
    public static string Signature { get { return signature; } set { signature = value; } }
    public static string Hash { get { return hash; } set { hash = value; } }
    public static string Salt { get { return salt; } set { salt = value; } }
    public static string Header { get { return header; } set { header = value; } }
    public static string Footer { get { return footer; } set { footer = value; } }
    public static int Version { get { return version; } set { version = value; } }
    public static int Build { get { return build; } set { build = value; } }
    public static int Limit { get { return limit; } set { limit = value; } }
    public static string Locale { get { return locale; } set { locale = value; } }
    public static int Theme { get { return theme; } set { theme = value; } }
    public static int Timeout { get { return timeout; } set { timeout = value; } }
    public static string Culture { get { return culture; } set { culture = value; } }

    /// <summary>
    /// Callers change the contents through the returned reference, for example with Add or Clear,
    /// but cannot swap in a different list.
    /// </summary>
    public static List<SessionState.MenuEntry> MenuEntries { get { return menuEntries; } }
    public static List<SessionState.TextRecord> TextRecords { get { return textRecords; } }

    public static bool IsLoginShown { get { return isLoginShown; } set { isLoginShown = value; } }
    public static bool IsLogFileProcessorStarted { get { return isLogFileProcessorStarted; } set { isLogFileProcessorStarted = value; } }
    public static bool IsPendingTripSenderStarted { get { return isPendingTripSenderStarted; } set { isPendingTripSenderStarted = value; } }
    public static bool IsAlertNotifierStarted { get { return isAlertNotifierStarted; } set { isAlertNotifierStarted = value; } }
    public static bool IsLocationWaiterStarted { get { return isLocationWaiterStarted; } set { isLocationWaiterStarted = value; } }
    public static bool IsAlarmPlayerStarted { get { return isAlarmPlayerStarted; } set { isAlarmPlayerStarted = value; } }

    public static int Tolerance { get { return tolerance; } set { tolerance = value; } }

    /// <summary>
    /// Puts revision, status and position back to 0 and author, location, plate, vehicle, driver,
    /// route, origin, destination, customer and reference back to empty. All other fields keep
    /// their values, including connection settings, position and screen data, tolerance, the lists
    /// and the started flags.
    /// </summary>
    public static void ResetState()
    {
        revision = 0; author = string.Empty; status = 0; location = string.Empty; position = 0;

        plate = string.Empty; vehicle = string.Empty; driver = string.Empty; route = string.Empty;

        origin = string.Empty; destination = string.Empty; customer = string.Empty; reference = string.Empty;
    }

    /// <summary>
    /// IsLocationEnabled and LocationEnabledTime are set independently; changing one never updates
    /// the other.
    /// </summary>
    public static bool IsLocationEnabled { get { return isLocationEnabled; } set { isLocationEnabled = value; } }
    public static DateTime LocationEnabledTime { get { return locationEnabledTime; } set { locationEnabledTime = value; } }

    public static string LocationSource { get { return locationSource; } set { locationSource = value; } }
    public static string Secret { get { return secret; } set { secret = value; } }

    /// <summary>
    /// Plain storage: StatusChangedTime does not change when Status changes; a caller must set it.
    /// </summary>
    public static DateTime StatusChangedTime { get { return statusChangedTime; } set { statusChangedTime = value; } }

    /// <summary>
    /// Values are explicit, 0 through 9. None is 0, so a default MenuEntry has Kind set to None.
    /// </summary>
    public enum Category : int
    {
        None = 0,
        Header = 1,
        Item = 2,
        Total = 3,
        Date = 4,
        Time = 5,
        Distance = 6,
        Fuel = 7,
        Notes = 8,
        Other = 9,
    }

    /// <summary>
    /// The explicit values make int casts predictable; for example, (SyncMode)2 is Ready. Idle is 0
    /// and is also the starting SyncState.
    /// </summary>
    public enum SyncMode : int
    {
        Idle = 0,
        Pending = 1,
        Ready = 2,
    }

    /// <summary>
    /// A mutable struct: reading an element of MenuEntries through the list indexer gives a copy.
    /// To change a field, modify that copy and assign it back to the same list slot.
    /// </summary>
    public struct MenuEntry
    {
        public SessionState.Category Kind;
        public string Label;
        public string Hint;
        public string Unit;
        public string Note;
    }

    /// <summary>
    /// Copies work the same way as with MenuEntry. In a default TextRecord all four strings are
    /// null, whereas SessionState's own string fields start empty.
    /// </summary>
    public struct TextRecord
    {
        public string Title;
        public string Subtitle;
        public string Body;
        public string Footer;
    }
}
