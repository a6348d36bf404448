/*
 * Checks the translation table loaded by ClassLingua and its use on menu items. The table must
 * hold three chapters in a fixed order, with every entry filled in all six languages.
 * GetTraduction must translate a menu item it knows by name and leave an unknown one unchanged.
 */
using System.Linq;
using System.Windows.Forms;
using LibM5Language;
using Xunit;

namespace Renrorix.Tests
{
	public class LanguageTests
	{
		[Fact]
		public void TableHasEveryChapterAndEveryLanguage()
		{
			Assert.True(ClassLingua.LoadTable());
			Assert.Equal(new[] { "#FormRenrorix.ImpostaLingua", "#usrDownload.ImpostaLingua", "#usrRenrorix.ImpostaLingua" }, ClassLingua.Capitoli.Select(c => c.NomeCapitolo));
			foreach (var c in ClassLingua.Capitoli)
			{
				Assert.NotEmpty(c.ListaVoci);
				foreach (var v in c.ListaVoci)
					Assert.All(new[] { v.English, v.Chinese, v.French, v.Italian, v.German, v.Turkish }, t => Assert.False(string.IsNullOrWhiteSpace(t), c.NomeCapitolo + " " + v.Voce));
			}
		}

		[Fact]
		public void MenuItemTranslatedOrLeftAsItIs()
		{
			Assert.True(ClassLingua.LoadTable());
			ClassLingua.Language = ClassLingua.enumLingua.Italian;
			try
			{
				var about = new ToolStripMenuItem("About") { Name = "AboutToolStripMenuItem" };
				var other = new ToolStripMenuItem("Keep") { Name = "NoSuchMenuItem" };
				ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref about);
				ClassLingua.GetTraduction("#FormRenrorix.ImpostaLingua", ref other);
				Assert.Equal("Informazioni", about.Text);
				Assert.Equal("Keep", other.Text);
			}
			finally
			{
				// Language is static, so it is set back to English even on failure, or other tests
				// would inherit Italian.
				ClassLingua.Language = ClassLingua.enumLingua.English;
			}
		}
	}
}
