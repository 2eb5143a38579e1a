/*
 * Reads strings from the embedded table MaterialToolkit.Resources.CommandStringTable, in the
 * assembly that holds MainWindowDataContext, through a CommandResourceManager, checking UI text,
 * description and category lookups by command key.
 */
using RSG.Editor.SharedCommands;
using Xunit;

namespace MaterialToolkit.Tests
{
    public class CommandStringTableTests
    {
        [Fact]
        public void TheStartReadsEachCommandsStringsFromTheEmbeddedTable()
        {
            CommandResourceManager manager = new CommandResourceManager(
                "MaterialToolkit.Resources.CommandStringTable", typeof(MainWindowDataContext).Assembly);

            Assert.Equal("Force texture export", manager.GetString("ForceTextureExportOption", CommandStringCategory.UIText));
            Assert.Equal("Performs local material conversion.", manager.GetString("LocalConvert", CommandStringCategory.Description));
            // One key gives a different string per category.
            Assert.Equal("VIEW_OPTIONS", manager.GetString("ForceTextureExportOption", CommandStringCategory.Category));
        }
    }
}
