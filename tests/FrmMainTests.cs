/*
 * Checks that frmMain's ListDirContents fills the lstSubDirs list with just those sub folders
 * whose last write time is not after the date picked in dtPickFileModDate.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace OldFileFinder.Tests
{
    public class FrmMainTests
    {
        [Fact]
        public void ListDirContents_lists_sub_folders_written_on_or_before_the_picked_date()
        {
            string baseDir = TempDir.Create();
            string oldDir = Directory.CreateDirectory(Path.Combine(baseDir, "old")).FullName;
            Directory.CreateDirectory(Path.Combine(baseDir, "new"));
            DateTime picked = new DateTime(2020, 6, 1, 12, 0, 0);
            // The old folder's time is set to exactly the picked date, so a folder written at that
            // same moment must still be listed. The new folder keeps today's time and must be left
            // out.
            Directory.SetLastWriteTime(oldDir, picked);

            using (frmMain form = new frmMain()) {
                ((DateTimePicker)form.Controls["dtPickFileModDate"]).Value = picked;
                form.ListDirContents(baseDir);

                ListBox listed = (ListBox)form.Controls["lstSubDirs"];
                Assert.Equal(new object[] { oldDir }, listed.Items.Cast<object>());
            }
        }
    }
}
