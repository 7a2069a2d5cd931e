/*
 * Moves chosen directories into a backup folder and builds a table of each subdirectory's path,
 * last write time and total size in megabytes. ExportDirInfo seeds the shared DirContentSize field
 * with one subdirectory's own file bytes. DirSize then adds the bytes of each deeper directory by
 * recursion, and the field is reset to zero before the next row. Folders that deny access are
 * skipped rather than failing the whole listing.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace OldFileFinder
{
    class FolderActions
    {
        private long DirContentSize ;

        public void MoveFolder(string saveToPath, string[] dirCollection)
        {
            foreach ( string dirPath in dirCollection) {
                try {
                    // The leading separator is kept, so C:\data\old gives \old, and with a backup
                    // path of D:\backup the target becomes D:\backup\old\.
                    string baseFolderName = dirPath.Substring(dirPath.LastIndexOf(Path.DirectorySeparatorChar));
                    string folderPath = saveToPath + baseFolderName + (Path.DirectorySeparatorChar);
                    Directory.Move(dirPath, folderPath);
                } catch (ArgumentNullException ex1) {
                    MessageBox.Show("Path is a null reference.");
                } catch (System.Security.SecurityException ex2) {
                    MessageBox.Show("The caller does not have the required permission.");
                } catch (ArgumentException ex3) {
                    MessageBox.Show("Path is an empty string, contains only white spaces, or contains invalid characters."); // One or more of the directory names are invalid.
                } catch (IOException ex4) {
                    MessageBox.Show("An attempt was made to move a directory to a different volume, or destDirName already exists.");
                }
            }
        }

        public DataTable ExportDirInfo(string mainDirPath)
        {
            DataTable directories = new DataTable();
            directories.Columns.Add("Directory");
            directories.Columns.Add("Last Modified Date");
            directories.Columns.Add("Directory Size");

            DataRow myDataRow;
            string[] dirPaths = Directory.GetDirectories(mainDirPath);
    
            for (int i = 0; ! (i > (dirPaths.Length - 1)); i++) {
                myDataRow = directories.NewRow();
                myDataRow["Directory"] = dirPaths[i];
                myDataRow["Last Modified Date"] = Directory.GetLastWriteTime(dirPaths[i]).ToString();
                DirContentSize = FilesInDir(dirPaths[i]);
                myDataRow["Directory Size"] = DirSize(dirPaths[i]);
                DirContentSize = 0;
                directories.Rows.Add(myDataRow);
            }
            return directories;
        }

        public long DirSize(string dirPath)
        {
            try {
                string[] dirPaths = Directory.GetDirectories(dirPath);
                foreach(string dir in dirPaths) {
                    DirContentSize = DirContentSize + FilesInDir(dir);
                    // The returned value is ignored; the recursion works only through the shared
                    // DirContentSize field.
                    DirSize(dir);
                }
            } catch (UnauthorizedAccessException dirErr) {}
            // Integer division truncates: 3,500,000 bytes becomes 3417 after the first division
            // and 3 MB after the second.
            return DirContentSize / 1024 / 1024;
        }

        public long FilesInDir(string dirPath)
        {
            long FileLength = 0;
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            try {
                FileInfo[] files = dirInfo.GetFiles();
                foreach (FileInfo file in files) {
                    FileLength = FileLength + file.Length;
                }
            }
            catch (UnauthorizedAccessException dirErr) { }
            return FileLength;
        }
    }
}
