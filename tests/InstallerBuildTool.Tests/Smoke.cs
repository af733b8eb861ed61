using Xunit;
namespace InstallerBuildTool.Tests { public class Smoke { [Fact] public void Runs() { Assert.Equal("_", CCommonConstants.strValUnderScore); } } }
