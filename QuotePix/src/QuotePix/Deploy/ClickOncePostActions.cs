using System;
using System.IO;

namespace Jalteren.QuotePix.Deploy
{
    using Microsoft.VisualStudio.Tools.Applications.Deployment;

    /// <summary>
    /// Copies the bundled sample templates into the user's Documents folder on install and upgrade,
    /// and removes them again on uninstall.
    /// </summary>
    class ClickOncePostActions : IAddInPostDeploymentAction
    {
        /// <summary>
        /// Copies every file from sourceDirName into destDirName, creating destDirName if needed
        /// and replacing files of the same name. Subfolders are copied only when copySubDirs is
        /// true.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the source directory does not exist, throw an exception.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory does not exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // Clearing the attributes first lets CopyTo overwrite a destination file marked
                // read-only, which would otherwise throw UnauthorizedAccessException.
                if (File.Exists(temppath))
                    File.SetAttributes(temppath, FileAttributes.Normal);
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Any installation status other than the three handled leaves the Documents folder as it
        /// is.
        /// </summary>
        void IAddInPostDeploymentAction.Execute(AddInPostDeploymentActionArgs args)
        {
            //
            // Add the sample template files
            //
            string sourcePath = Path.Combine(args.AddInPath, "My QuotePix Templates");
            // Personal is the current user's Documents folder, so each user gets their own copy.
            string destPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My QuotePix Templates");

            switch (args.InstallationStatus)
            {
                case AddInInstallationStatus.InitialInstall:
                case AddInInstallationStatus.UpgradeInstall:
                    // copies the template files from the add-in folder, overwriting existing ones
                    DirectoryCopy(sourcePath, destPath, false);
                    break;

                case AddInInstallationStatus.Uninstall:
                    // removes dir if all files removed
                    EmptyDirectory(sourcePath, destPath, false); 
                    // Must run after EmptyDirectory, because the folder still holds the templates
                    // until then.
                    DeleteEmptyDirs(destPath);
                    break;
            }
        }

        /// <summary>
        /// Deletes from destDirName only the files whose names also exist in sourceDirName;
        /// sourceDirName must exist or DirectoryNotFoundException is thrown.
        /// </summary>
        private static void EmptyDirectory(string sourceDirName, string destDirName, bool clearSubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the source directory does not exist, throw an exception.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // Delete the files of the same names from the destination location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                if (File.Exists(temppath))
                    File.Delete(temppath);
            }

            // If clearing subdirectories, empyt them and their contents.
            if (clearSubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    EmptyDirectory(subdir.FullName, temppath, clearSubDirs);
                }
            }
        }

        /// <summary>
        /// Removes dir and its subfolders when they hold no files. Children are visited first, so a
        /// parent whose subfolders were all removed can go too.
        /// </summary>
        private static void DeleteEmptyDirs(string dir)
        {
            if (String.IsNullOrEmpty(dir))
                throw new ArgumentException("Starting directory is a null reference " +
                                            "or an empty string", "dir");

            // An UnauthorizedAccessException in one folder abandons only that folder; the caller's
            // loop goes on with its siblings. A folder that is already gone is left alone.
            try
            {
                foreach (var d in Directory.EnumerateDirectories(dir))
                {
                    DeleteEmptyDirs(d);
                }

                // A subfolder that kept its files keeps this folder too.
                if (Directory.GetFileSystemEntries(dir).Length == 0)
                {
                    try
                    {
                        // Non-recursive, so a folder that still holds anything is never removed
                        // here.
                        Directory.Delete(dir);
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (DirectoryNotFoundException) { }
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (DirectoryNotFoundException) { }
        }
    }
}
