/*
 * Holds three helpers for screens. FragmentNavigator keeps a static list of fragments stacked
 * above a root fragment in one container. DetailRowBuilder collects title/value rows for a detail
 * view. LocalizedText looks up translated text by key and the session's language prefix.
 * FragmentNavigator.Initialize must run before its other methods, each of which builds one
 * transaction and keeps ListaStackFragment in step with the removes and adds it commits.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DalveRa.TableItems;
using DalveRa.Classi;

internal class FragmentNavigator
{
    private const int ContenitoreFragment = Resource.Id.content;

    /// <summary>
    /// Set by Initialize. PrimoFragment is not in the list: pages are hidden over it, and it is
    /// shown again when the list empties.
    /// </summary>
    private static FragmentManager MioManager;
    private static Fragment PrimoFragment;

    /// <summary>
    /// Pages above PrimoFragment, bottom first; the last entry is the current page. Being static,
    /// it is shared by every caller in the process.
    /// </summary>
    private static List<Fragment> ListaStackFragment = new List<Fragment>();

    /// <summary>
    /// Must run before any other method, since they all use MioManager and the pages that are shown
    /// or hidden. A new first page starts an empty list.
    /// </summary>
    public static void Initialize(FragmentManager manager, Fragment primoFragment)
    {
        MioManager = manager;
        PrimoFragment = primoFragment;
        ListaStackFragment.Clear();
    }

    /// <summary>
    /// Hides the current top, or PrimoFragment when the list is empty, rather than removing it,
    /// then adds newFragment. The hidden page stays in the container and PopFragment can show it
    /// again.
    /// </summary>
    public static void ShowFragment(Fragment newFragment)
    {
        FragmentTransaction fragtTrans = MioManager.BeginTransaction();
        if (ListaStackFragment.Count != 0)
            /// questa cosa la faccio per controllare se lista è vuota o no
            fragtTrans.Hide(ListaStackFragment[ListaStackFragment.Count - 1]);
        else
            fragtTrans.Hide(PrimoFragment);

        fragtTrans.Add(ContenitoreFragment, newFragment);
        fragtTrans.Commit();
        ListaStackFragment.Add(newFragment);
    }

    /// <summary>
    /// On an empty list it does nothing, so PrimoFragment itself cannot be popped. Otherwise it
    /// removes the top and shows the page below it, or PrimoFragment when none is left.
    /// </summary>
    public static void PopFragment()
    {
        if (ListaStackFragment.Count == 0) /// questa cosa la faccio per controllare se lista è vuota o no
            return;

        FragmentTransaction fragtTrans = MioManager.BeginTransaction();
        fragtTrans.Remove(ListaStackFragment[ListaStackFragment.Count - 1]);
        ListaStackFragment.RemoveAt(ListaStackFragment.Count - 1);

        if (ListaStackFragment.Count == 0)
            fragtTrans.Show(PrimoFragment);
        else
            fragtTrans.Show(ListaStackFragment[ListaStackFragment.Count - 1]);

        fragtTrans.Commit();
    }

    /// <summary>
    /// Names are compared through GetTypeName, so any fragment of the matching class counts. If
    /// none matches, a toast lists the names in the stack and nothing changes.
    /// </summary>
    public static void PopToFragment(Activity activity, string NomeControllo, Fragment newFragment)
    {
        if (ListaStackFragment.Count == 0) /// questa cosa la faccio per controllare se lista è vuota o no
            return;

        bool Trovato = false;
        foreach (Fragment f in ListaStackFragment)
        {
            if (GetTypeName(f) == NomeControllo)
            {
                Trovato = true;
                break;
            }
        }

        if (!Trovato)
        {
            string lista = "";
            foreach (Fragment f in ListaStackFragment)
            {
                if (lista.Length != 0)
                    lista += "\n";
                lista += GetTypeName(f);
            }

            Dialogs.Toast(activity, "Backstack:'" + NomeControllo + "' Fragment NOT FOUND\ntra la lista: " + lista);
            return;
        }

        FragmentTransaction fragtTrans = MioManager.BeginTransaction();

        int conta;
        /// tolgo i Fragment fino a quello con NomeControllo compreso
        for (conta = ListaStackFragment.Count - 1; conta >= 0; conta--)
        {
            // Read before RemoveAt, while index conta still holds this fragment.
            bool Ultimo = GetTypeName(ListaStackFragment[conta]) == NomeControllo;

            fragtTrans.Remove(ListaStackFragment[conta]);
            ListaStackFragment.RemoveAt(conta);

            if (Ultimo)
                break;
        }

        /// aggiungo il nuovo
        fragtTrans.Add(ContenitoreFragment, newFragment);
        ListaStackFragment.Add(newFragment);

        fragtTrans.Commit();
    }

    /// <summary>
    /// Unlike ShowFragment, the current page is not hidden, so it and newFragment both stay in the
    /// container.
    /// </summary>
    public static void PushFragment(Fragment newFragment)
    {
        FragmentTransaction fragtTrans = MioManager.BeginTransaction();
        fragtTrans.Add(ContenitoreFragment, newFragment);
        ListaStackFragment.Add(newFragment);
        fragtTrans.Commit();
    }

    /// <summary>
    /// Swaps the top page for newFragment and keeps the list length. An empty list returns
    /// unchanged, so PrimoFragment cannot be replaced this way.
    /// </summary>
    public static void ReplaceCurrent(Fragment newFragment)
    {
        if (ListaStackFragment.Count == 0)
            return;

        FragmentTransaction fragtTrans = MioManager.BeginTransaction();
        fragtTrans.Remove(ListaStackFragment[ListaStackFragment.Count - 1]);
        ListaStackFragment.RemoveAt(ListaStackFragment.Count - 1);
        fragtTrans.Add(ContenitoreFragment, newFragment);
        ListaStackFragment.Add(newFragment);
        fragtTrans.Commit();
    }

    /// <summary>
    /// Needs at least two pages: [A, B, C] becomes [A, new]. With one page or none, the second
    /// removal would have nothing to take, so it returns unchanged.
    /// </summary>
    public static void ReplaceLastTwo(Fragment newFragment)
    {
        if (ListaStackFragment.Count <= 1)
            return;

        FragmentTransaction fragtTrans = MioManager.BeginTransaction();
        fragtTrans.Remove(ListaStackFragment[ListaStackFragment.Count - 1]);
        ListaStackFragment.RemoveAt(ListaStackFragment.Count - 1);
        fragtTrans.Remove(ListaStackFragment[ListaStackFragment.Count - 1]);
        ListaStackFragment.RemoveAt(ListaStackFragment.Count - 1);
        fragtTrans.Add(ContenitoreFragment, newFragment);
        ListaStackFragment.Add(newFragment);
        fragtTrans.Commit();
    }

    /// <summary>
    /// Removes pages top first until the list is empty, then shows PrimoFragment. With an empty
    /// list it only shows PrimoFragment.
    /// </summary>
    public static void ShowRootFragment()
    {
        FragmentTransaction fragtTrans = MioManager.BeginTransaction();
        while (ListaStackFragment.Count != 0)
        {
            fragtTrans.Remove(ListaStackFragment[ListaStackFragment.Count - 1]);
            ListaStackFragment.RemoveAt(ListaStackFragment.Count - 1);
        }
        fragtTrans.Show(PrimoFragment);
        fragtTrans.Commit();
    }

    /// <summary>
    /// Replaces the container's contents with a new SetupFragment. It uses only MioManager and
    /// leaves ListaStackFragment as it is.
    /// </summary>
    public static void ShowSetupFragment()
    {
        FragmentTransaction FragInizTrans = MioManager.BeginTransaction();
        FragInizTrans.Replace(ContenitoreFragment, new SetupFragment());
        FragInizTrans.Commit();
    }

    /// <summary>
    /// Keeps the text before the first '{' of ToString, so "Detail{42 ...}" gives "Detail". Text
    /// without '{' is returned whole.
    /// </summary>
    public static string GetTypeName(Fragment frag)
    {
        string FragName = frag.ToString();
        int Pos = FragName.IndexOf("{");
        if (Pos != -1)
            return FragName.Substring(0, Pos);

        return FragName;
    }
}

internal class DetailRowBuilder
{
    private List<DetailRow> _items = new List<DetailRow>();
    public List<DetailRow> Rows
    {
        get
        {
            // Drops a trailing blank or separator row each time Rows is read. At most one can
            // trail, because those rows never follow each other. The builder's own list is
            // returned.
            if ((_items.Count != 0) && ((_items[_items.Count - 1].Tipo == TipoRigaDettaglio.Vuota) || (_items[_items.Count - 1].Tipo == TipoRigaDettaglio.Separazione)))
                _items.RemoveAt(_items.Count - 1);

            return _items;
        }
    }

    public void AddTextRow(string Titolo, string Valore, bool Evidenziata)
    {
        // Every Add method goes through here, so a value that fails IsValorizzato adds no row.
        // Evidenziata only chooses between the two row types.
        if (Valore.IsValorizzato())
        {
            DetailRow Item = new DetailRow();
            Item.Titolo = Titolo;
            Item.Valore = Valore;

            if (Evidenziata)
                Item.Tipo = TipoRigaDettaglio.Evidenziata;
            else
                Item.Tipo = TipoRigaDettaglio.Normale;

            _items.Add(Item);
        }
    }
    public void AddIntRow(string Titolo, int Valore, bool Evidenziata)
    {
        // Zero counts as no value and adds nothing.
        if (Valore != 0)
            AddTextRow(Titolo, Valore.ToString(), Evidenziata);
    }
    public void AddDateRow(string Titolo, DateTime Valore, bool Evidenziata)
    {
        if (Valore.IsValorizzata())
            AddTextRow(Titolo, Valore.ToShortDateString(), Evidenziata);
    }
    public void AddDecimalRow(string Titolo, decimal Valore, byte Decimali, bool Evidenziata)
    {
        // Decimali from 0 to 4 picks a fixed pattern, rounded, with the culture's decimal
        // separator. For example, 3.14159 with Decimali 2 gives "3.14". A zero value, or any other
        // Decimali, adds nothing.
        if (Valore != 0)
        {
            switch (Decimali)
            {
                case 0: AddTextRow(Titolo, Valore.ToString("0"), Evidenziata); break;
                case 1: AddTextRow(Titolo, Valore.ToString("0.0"), Evidenziata); break;
                case 2: AddTextRow(Titolo, Valore.ToString("0.00"), Evidenziata); break;
                case 3: AddTextRow(Titolo, Valore.ToString("0.000"), Evidenziata); break;
                case 4: AddTextRow(Titolo, Valore.ToString("0.0000"), Evidenziata); break;
            }
        }
    }

    public void AddEmptyRow()
    {
        // Skipped right after a blank or separator row, so runs of spacing collapse to one row. On
        // an empty list it is still added.
        if ((_items.Count != 0) && ((_items[_items.Count - 1].Tipo == TipoRigaDettaglio.Vuota) || (_items[_items.Count - 1].Tipo == TipoRigaDettaglio.Separazione)))
            return;

        DetailRow item = new DetailRow();
        item.Titolo = "";
        item.Valore = "";
        item.Tipo = TipoRigaDettaglio.Vuota;
        _items.Add(item);
    }
    public void AddSeparatorRow()
    {
        // Same rule as AddEmptyRow: a blank row followed by a separator keeps only the blank row.
        if ((_items.Count != 0) && ((_items[_items.Count - 1].Tipo == TipoRigaDettaglio.Vuota) || (_items[_items.Count - 1].Tipo == TipoRigaDettaglio.Separazione)))
            return;

        DetailRow item = new DetailRow();
        item.Titolo = "";
        item.Valore = "";
        item.Tipo = TipoRigaDettaglio.Separazione;
        _items.Add(item);
    }
}

#region MettiTraduzioni
internal class LocalizedText
{
    /// <summary>
    /// Keys join Ordine and language with '!': Ordine "Save" and Lingua "it" give "Save!it".
    /// </summary>
    private static Dictionary<string, string> ListaTraduzioni = new Dictionary<string, string>();

    public static void ClearTranslations()
    {
        ListaTraduzioni.Clear();
    }

    public static void AddTranslation(string Ordine, string Lingua, string Testo)
    {
        string Chiave = Ordine + "!" + Lingua;
        // The first text for a key wins; later adds with the same key are ignored rather than
        // throwing.
        if (!ListaTraduzioni.ContainsKey(Chiave))
            ListaTraduzioni.Add(Ordine + "!" + Lingua, Testo);
    }

    public static string GetTranslation(string Ordine)
    {
        // Lookups build the key as Ordine + "!" + prefix, the order AddTranslation stores it in.
        string Chiave = Ordine + "!" + SessionState.Prefix;
        // Missing keys and blank texts return marker strings instead of throwing, so gaps show on
        // screen.
        if (!ListaTraduzioni.ContainsKey(Chiave))
            return "NOT FOUND:" + Ordine;

        if (ListaTraduzioni[Chiave].IsValorizzato())
            return ListaTraduzioni[Chiave];
        else
            return "BLANK:" + Ordine;
    }

    public static void SetText(View View, int IdControlloAndata, string Ordine)
    {
        TextView ControlloAndata = View.FindViewById<TextView>(IdControlloAndata);
        // A view without a TextView of that id is left alone.
        if (ControlloAndata != null)
            ControlloAndata.Text = GetTranslation(Ordine);
    }

    public static void SetRepeatedText(View View, int IdControlloAndata, string Ordine, int QuantiSpazi)
    {
        TextView ControlloAndata = View.FindViewById<TextView>(IdControlloAndata);
        if (ControlloAndata != null)
        {
            string Spazi = "";

            // Prefixes QuantiSpazi spaces, so 3 gives three spaces before the text. Zero or a
            // negative count adds none.
            if (QuantiSpazi != 0)
            {
                int conta = 0;
                for (conta = 0; conta < QuantiSpazi; conta++)
                    Spazi += " ";
            }

            ControlloAndata.Text = Spazi + GetTranslation(Ordine);
        }
    }

    public static void SetButtonText(View View, int IdControlloAndata, string Ordine)
    {
        // Same as SetText, but looks the id up as a Button.
        Button ControlloAndata = View.FindViewById<Button>(IdControlloAndata);
        if (ControlloAndata != null)
            ControlloAndata.Text = GetTranslation(Ordine);
    }
}
#endregion
