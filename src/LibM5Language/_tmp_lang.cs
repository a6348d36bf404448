namespace LibM5Language { public class Safe { public class Control { public static void Text(string t, System.Windows.Forms.Control c) { c.Text = t; } } } }
namespace LibM5Language.My.Resources { public static class Resources { public static string Software_reference { get { return "Software reference;English;Chinese;French;Italian;German;Turkish\r\n#FormRenrorix.ImpostaLingua\r\n"; } } } }
