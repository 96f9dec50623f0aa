/*
 * Stores a resolved prefix plus the Personal folder joined with a resolved segment in dataFolder,
 * and always returns true.
 */
using System;

internal class DataFolderResolver
{
    private string dataFolder = "";

    public bool ResolveDataFolder()
    {
        string path = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringResolver.Get(55366));
        dataFolder = StringResolver.Get(55406) + path;
        return true;
    }
}
