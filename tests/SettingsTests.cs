using Xunit;

namespace JalvoVel.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedFoldersAreRestoredAfterReload()
        {
            Properties.Settings.Default.strSyncFilesDir = @"C:\Sync\";
            Properties.Settings.Default.strODOTcaddStdDir = @"C:\Standards\";
            Properties.Settings.Default.Save();
            Properties.Settings.Default.Reload();

            Assert.Equal(@"C:\Sync\", Properties.Settings.Default.strSyncFilesDir);
            Assert.Equal(@"C:\Standards\", Properties.Settings.Default.strODOTcaddStdDir);
        }
    }
}
