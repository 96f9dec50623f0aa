/*
 * Wraps System.IO and Android calls so that reads, writes, deletes and searches work on files
 * named relative to the app's Personal folder. Failures come back as false or as an empty list,
 * not as exceptions. Every name-based method builds its path through PathToFile, so callers pass
 * bare names. The list overload of Delete sends each Immagine either to the content-resolver
 * delete by URI or to the file delete by path. WriteLog appends to a file in a Downloads subfolder
 * of the app's external files directory and ignores any error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Provider;
using DalveRa.Structs;
using JavaFile = Java.IO.File;

namespace DalveRa.Classi
{
    public static class FileRW
    {
        public static bool Exists(string FileName) { return File.Exists(PathToFile(FileName)); }

        public static bool WriteAllText(string FileName, string Testo)
        {
            try { File.WriteAllText(PathToFile(FileName), Testo); } catch { return false; }
            return true;
        }

        /// <summary>
        /// If the read fails, Testo keeps the value the caller passed in, because File.ReadAllText
        /// throws before the assignment happens.
        /// </summary>
        public static bool ReadAllText(string NomeFile, ref string Testo)
        {
            try { Testo = File.ReadAllText(PathToFile(NomeFile)); } catch { return false; }
            return true;
        }

        public static bool WriteAllBytes(string FileName, byte[] bytes)
        {
            try { File.WriteAllBytes(PathToFile(FileName), bytes); } catch { return false; }
            return true;
        }

        public static bool ReadAllBytes(string FileName, ref byte[] bytes)
        {
            try { bytes = File.ReadAllBytes(PathToFile(FileName)); } catch { return false; }
            return true;
        }

        /// <summary>
        /// Path.Combine returns FileName unchanged when it is already rooted, so the full paths
        /// that GetFiles returns also work with Exists, Delete and the read and write methods.
        /// </summary>
        public static string PathToFile(string FileName) { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), FileName); }
        public static bool Delete(Android.Net.Uri FileName) { try { Application.Context.ContentResolver.Delete(FileName, null, null); } catch { return false; } return true; }
        public static bool Delete(string FileName) { try { File.Delete(PathToFile(FileName)); } catch { return false; } return true; }


        /// <summary>
        /// SearchPattern is matched in all subfolders. Full paths come back, and the
        /// list is empty when the search throws.
        /// </summary>
        public static List<string> GetFiles(string SearchPattern)
        {
            List<string> FileNames = new List<string>();
            try
            {
                // GetFileSystemInfos returns matching directories as well as files, so a folder
                // whose name fits the pattern also shows up in the result.
                FileSystemInfo[] FileSystemInfos = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal)).GetFileSystemInfos(SearchPattern, SearchOption.AllDirectories);

                for (int i = 0; i < FileSystemInfos.Length; i++)
                {
                    FileSystemInfo FileSystemInfo = FileSystemInfos[i];
                    FileNames.Add(FileSystemInfo.FullName);
                }
            }
            catch { }
            return FileNames;
        }

        public static void Delete(List<Immagine> Immagini)
        {
            // There is no try here, so a null list throws before any image is handled.
            foreach (Immagine immagine in Immagini)
            {
                // Each image is handled by its FileReferenceType. One resolved value deletes
                // through the content resolver by URI, but only if a bitmap can be loaded from
                // that URI. The other deletes the file named by FilePath, but only if it exists.
                if (immagine.FileReferenceType == StringResolver.Get(55565))
                {
                    if (BitmapHelpers.GetBitmap(immagine.FileUri)!=null) Delete(immagine.FileUri);
                }
                if (immagine.FileReferenceType == StringResolver.Get(55567))
                {
                    if (Exists(immagine.FilePath)) Delete(immagine.FilePath);
                }
            }
        }

        public static void WriteLog(string Testo)
        {
            try
            {
                // The loop body runs once: when the directory is missing it is created together
                // with any parents by Mkdirs, and then the loop exits.
                JavaFile FileDir = new JavaFile(Application.Context.GetExternalFilesDir(null), Android.OS.Environment.DirectoryDownloads); while (true) { if (FileDir.Exists()) break; FileDir.Mkdirs(); break; }
                System.IO.File.AppendAllText(new JavaFile(FileDir, StringResolver.Get(55674)).AbsolutePath, Testo);
            }
            catch (Exception) { }
        }
    }
}
