// The namespaces the dialogs import; their types live elsewhere.
namespace DalveRa.Droid.Helpers
{
}
