/*
 * Tests Methods.getStandardsDir and Methods.deleteitem against a temporary folder. xUnit builds a
 * new instance for each test, so the constructor creates a fresh folder and Dispose removes it
 * afterwards.
 */
using System;
using System.IO;
using Xunit;

namespace JalvoVel.Tests
{
    public class MethodsTests : IDisposable
    {
        /// <summary>
        /// The trailing separator lets the tests build paths by plain string joining, as in folder
        /// + "StandardsDir.txt".
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;

        public MethodsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete clears whatever a test left in the folder, including what is
            // left when an assertion failed partway through.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GetStandardsDirReadsTheFolderNamedInStandardsDirTxt()
        {
            // getStandardsDir reports problems as marker strings, not exceptions. It gives
            // MissingFile when StandardsDir.txt is absent, and DirDoesNotExist when the file is
            // empty or names a folder that does not exist. Otherwise it returns the folder path
            // read from the file.
            Assert.Equal("MissingFile", Methods.getStandardsDir(folder));

            File.WriteAllText(folder + "StandardsDir.txt", "");
            Assert.Equal("DirDoesNotExist", Methods.getStandardsDir(folder));

            File.WriteAllLines(folder + "StandardsDir.txt", new[] { folder + "Gone" });
            Assert.Equal("DirDoesNotExist", Methods.getStandardsDir(folder));

            Directory.CreateDirectory(folder + "Standards");
            File.WriteAllLines(folder + "StandardsDir.txt", new[] { folder + "Standards" });
            Assert.Equal(folder + "Standards", Methods.getStandardsDir(folder));
        }

        [Fact]
        public void DeleteitemRemovesFilesAndFoldersWithTheirContents()
        {
            Methods methods = new Methods();
            // Sets up a lone file and a Cells folder that holds both a file and a subfolder, so
            // deleting Cells must also remove everything inside it.
            File.WriteAllText(folder + "a.dgn", "x");
            Directory.CreateDirectory(Path.Combine(folder + "Cells", "Old"));
            File.WriteAllText(Path.Combine(folder + "Cells", "b.cel"), "x");

            // The second argument says whether the path is a File or a Folder, and the returned
            // true reports success.
            Assert.True(methods.deleteitem(folder + "a.dgn", "File"));
            Assert.False(File.Exists(folder + "a.dgn"));
            Assert.True(methods.deleteitem(folder + "Cells", "Folder"));
            Assert.False(Directory.Exists(folder + "Cells"));
            // A subfolder listed after its parent is already gone, which counts as deleted.
            Assert.True(methods.deleteitem(Path.Combine(folder + "Cells", "Old"), "Folder"));
        }
    }
}
