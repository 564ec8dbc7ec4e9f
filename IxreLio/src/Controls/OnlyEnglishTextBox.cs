/*
 * Restricts typing in a TextBox to letters, digits, whitespace, backspace and a fixed set of
 * punctuation; any other typed character is dropped by marking its KeyPress handled.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace IxreLio.Controls
{
    public class OnlyEnglishTextBox : System.Windows.Forms.TextBox
    {
        public OnlyEnglishTextBox()
        {
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnlyEnglishTextBox_KeyPress);
        }

        private void OnlyEnglishTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // The string is the single typed character. In .NET, \d and \s also match non-ASCII
            // digits and spaces, and \b inside brackets means backspace.
            if (Regex.IsMatch(e.KeyChar.ToString(), "^[a-zA-Z\\t\\n\\d\\s\\b]"))
                e.Handled = false;
            else if(e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '?' || e.KeyChar == '!' || e.KeyChar == '@' || e.KeyChar == '\'' || e.KeyChar == '"' || e.KeyChar == '[' || e.KeyChar == ']' || e.KeyChar == '{' || e.KeyChar == '}' || e.KeyChar == '#' || e.KeyChar == '%' || e.KeyChar == '^' || e.KeyChar == '$' || e.KeyChar == ':' || e.KeyChar == ';' || e.KeyChar == '&' || e.KeyChar == '*' || e.KeyChar == '(' || e.KeyChar == ')' || e.KeyChar == '-' || e.KeyChar == '_' || e.KeyChar == '=' || e.KeyChar == '+' || e.KeyChar == '\\' || e.KeyChar == '/' || e.KeyChar == '>' || e.KeyChar == '<' || e.KeyChar == '|')
                e.Handled = false;
            else
                e.Handled = true;
        }
    }
}
