/*
 * Deletes one dated report folder: the one for the date a configured number of days back. It reads
 * Report:SaveDay, defaulting to 1 when the setting is absent or not an integer. It builds
 * filePath/yyyyMMdd from that date and removes the folder recursively if it exists. Only the
 * folder for that exact date is touched, and older folders are left alone.
 */
using AppsettingsHelper;
using System;

namespace Selmevan.Amazon.Processer.Report
{
    public class ClearOldFilesProcesser
    {
        public void Delete()
        {
            int saveDay = 1;
            // TryParse sets saveDay to 0 on failure, so the fallback has to be assigned again
            // here.
            if (!int.TryParse(Appsettings.Instance.GetByKey("Report:SaveDay"), out saveDay))
            {
                saveDay = 1;
            }

            // For example, SaveDay 3 targets the folder named after the date three days before
            // now, as eight digits.
            DateTime deleteDate = DateTime.Now.AddDays(-saveDay);
            string targetPath = System.IO.Path.Combine(Appsettings.Instance.GetByKey("Report:filePath"), deleteDate.ToString("yyyyMMdd"));
            if (System.IO.Directory.Exists(targetPath))
            {
                DeleteDir(targetPath);
            }
        }

        private static void DeleteDir(string srcPath)
        {            
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(srcPath);
            System.IO.FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();          
            foreach (System.IO.FileSystemInfo i in fileinfo)
            {
                if (i is System.IO.DirectoryInfo)
                { 
                    System.IO.DirectoryInfo subdir = new System.IO.DirectoryInfo(i.FullName);
                    subdir.Delete(true);       
                }
                else
                {
                    System.IO.File.Delete(i.FullName);
                }
            }
            // The child files and folders were removed above; this call then removes the emptied
            // root folder.
            System.IO.Directory.Delete(srcPath, true);
        }
    }
}
