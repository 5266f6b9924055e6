/*
 * Checks that the assembly's WPF resource bundle holds exactly the listed compiled BAML entries,
 * one per XAML view. Entry keys are lower-case paths, and the names are sorted before the
 * comparison, so the order the reader returns them in does not matter.
 */
using System.Collections;
using System.Linq;
using System.Resources;
using Xunit;

namespace Common.Tests
{
    public class ViewsTests
    {
        [Fact]
        public void EveryViewIsCompiledFromItsXaml()
        {
            // typeof(Regedit) serves only to find the assembly that holds the views.
            var assembly = typeof(Regedit).Assembly;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("Common.g.resources")))
            {
                var baml = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
                Assert.Equal(new[]
                {
                    "advertising/pages/view/cudaupdatepage.baml",
                    "advertising/pages/view/goldpackpage.baml",
                    "advertising/pages/view/megapackwithtimer.baml",
                    "advertising/pages/view/timercontrol.baml",
                    "views/packs/animalpack.baml",
                    "views/removebrandingnotificationpopupnewdesign.baml"
                }, baml.OrderBy(name => name));
            }
        }
    }
}
