/*
 * Tests FolderActions against freshly made folders under the temp path. Each test first builds a
 * tree of files of set lengths, then calls one method. ExportDirInfo's returned table is checked
 * for its column names, its rows and their sizes and dates. MoveFolder is checked by where the
 * folders end up on disk.
 */
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace OldFileFinder.Tests
{
    public class FolderActionsTests
    {
        const long MB = 1024 * 1024;

        /// <summary>
        /// SetLength gives the file its size without writing any data. The parent folder is created
        /// first, so deep paths such as inner/deeper can be used directly.
        /// </summary>
        static void WriteFile(string path, long length)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream file = File.Create(path)) {
                file.SetLength(length);
            }
        }

        [Fact]
        public void ExportDirInfo_gives_a_row_per_sub_folder_with_its_date_and_whole_MB_of_nested_files()
        {
            string baseDir = TempDir.Create();
            string full = Path.Combine(baseDir, "full");
            WriteFile(Path.Combine(full, "a.bin"), MB);
            // Together with a.bin this puts 2.5 MB under full, and the assertion below expects
            // "2". That pins both that nested files count and how the fraction is dropped.
            WriteFile(Path.Combine(full, "inner", "deeper", "b.bin"), MB + MB / 2);
            string empty = Directory.CreateDirectory(Path.Combine(baseDir, "empty")).FullName;
            // This file lies directly in the base folder, not in a sub folder. It must produce no
            // row of its own.
            WriteFile(Path.Combine(baseDir, "loose.bin"), 5 * MB);

            DataTable table = new FolderActions().ExportDirInfo(baseDir);

            Assert.Equal(new[] { "Directory", "Last Modified Date", "Directory Size" },
                table.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            var rows = table.Rows.Cast<DataRow>().ToDictionary(row => (string)row["Directory"]);
            // Rows are keyed by full path and sorted, so the check holds whatever order the table
            // uses. The check also requires exactly the two sub folders, with no row for the base
            // folder or the loose file.
            Assert.Equal(new[] { empty, full }, rows.Keys.OrderBy(path => path));
            Assert.Equal("2", rows[full]["Directory Size"]);
            Assert.Equal("0", rows[empty]["Directory Size"]);
            // The date is compared as the default ToString text of the folder's write time. The
            // column must therefore hold that exact string, not a DateTime.
            Assert.Equal(Directory.GetLastWriteTime(full).ToString(), rows[full]["Last Modified Date"]);
        }

        [Fact]
        public void MoveFolder_moves_each_folder_into_the_back_up_folder_under_its_own_name()
        {
            string baseDir = TempDir.Create();
            string backUp = TempDir.Create();
            string full = Path.Combine(baseDir, "full");
            WriteFile(Path.Combine(full, "a.bin"), 10);
            string empty = Directory.CreateDirectory(Path.Combine(baseDir, "empty")).FullName;

            new FolderActions().MoveFolder(backUp, new[] { full, empty });

            // An empty base folder shows that each folder was moved rather than copied. The empty
            // folder must move too, even though it holds no files.
            Assert.Empty(Directory.GetDirectories(baseDir));
            Assert.True(File.Exists(Path.Combine(backUp, "full", "a.bin")));
            Assert.True(Directory.Exists(Path.Combine(backUp, "empty")));
        }
    }
}
