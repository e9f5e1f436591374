using Xunit;

namespace JalvoVel.Tests
{
    public class AssemblyInfoTests
    {
        [Fact]
        public void AboutValuesComeFromTheProgramsAssembly()
        {
            AssemblyInfo ai = new AssemblyInfo();

            Assert.Equal("CADD Standards Sync Tool", ai.Title);
            Assert.Equal("1.0.0.0", ai.AssemblyVersion);
            Assert.Equal("Ixletec Department of Transportation", ai.Company);
            Assert.Contains("Ixletec Department of Transportation", ai.Copyright);
            Assert.NotEmpty(ai.Description);
        }
    }
}
