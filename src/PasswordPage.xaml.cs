/*
 * Gates the developer parameter page behind a password. The user types into a masked box or, after
 * pressing the eye button, a plain text box; each toggle copies the text across so the visible box
 * is current. Confirm hashes that box's text and compares it to a stored hex digest, then asks
 * Monitor to switch pages or shows an error.
 */
using System;
using System.Net.WebSockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace LaserHeadMonitor
{
    /// <summary>
    /// PasswordPage.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordPage : Page
    {
        /// <summary>
        /// Toggle icons: the first shows while the text is masked, the second while it is in clear.
        /// </summary>
        private BitmapImage cipherBmp = new BitmapImage(new Uri("../Resources/闭眼睛.png", UriKind.Relative));
        private BitmapImage clearBmp = new BitmapImage(new Uri("../Resources/睁眼.png", UriKind.Relative));

        public PasswordPage()
        {
            InitializeComponent();
            ciphertext.Focus();
        }
        #region button

        private void Cancel(object sender, RoutedEventArgs e)
        {
            Monitor.PageClosed?.Invoke();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (ciphertext.Visibility == Visibility.Visible)
            {
                cleartext.Visibility = Visibility.Visible;
                // Copy the password before swapping boxes so no typed character is lost.
                cleartext.Text = ciphertext.Password;
                ciphertext.Visibility = Visibility.Collapsed;

                PasswordImage.Source = clearBmp;
                cleartext.Focus();           // 让 TextBox 获得焦点
                cleartext.SelectionStart = cleartext.Text.Length; // 光标移到最后
            }
            else if (ciphertext.Visibility == Visibility.Collapsed)
            {

                cleartext.Visibility = Visibility.Collapsed;
                ciphertext.Password = cleartext.Text;
                ciphertext.Visibility = Visibility.Visible;

                PasswordImage.Source = cipherBmp;
                ciphertext.Focus();
                // PasswordBox has no public caret API, so its non-public Select(start, length) is
                // called by reflection; start equal to the length with length 0 puts the caret
                // after the last character, e.g. five characters give Select(5, 0).
                ciphertext.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(ciphertext, new object[] { ciphertext.Password.Length, 0 });
            }
        }
        private void Comfirm(object sender, RoutedEventArgs e)
        {
            // The SHA-256 of the password, so the password itself is not kept in the program.
            string passwordHash = "449E744977CBF6264AE4BFFE7373499DAECB1A8291B0EF3AE68EF6F88E125415";

            if (ciphertext.Visibility == Visibility.Visible)
            {
                if (Sha256(ciphertext.Password) == passwordHash)
                {
                    Monitor.PageChanged?.Invoke(new DeveloperParamWritePage());
                }
                else
                {
                    errorTip.Visibility = Visibility.Visible;
                }
            }
            else if (ciphertext.Visibility == Visibility.Collapsed)
            {
                if (Sha256(cleartext.Text) == passwordHash)
                {
                    Monitor.PageChanged?.Invoke(new DeveloperParamWritePage());
                }
                else
                {
                    errorTip.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Reached when the masked box is Hidden rather than Visible or Collapsed; treated
                // as a failed attempt.
                errorTip.Visibility = Visibility.Visible;
            }
        }

        private static string Sha256(string text)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                // Text is hashed as UTF-8; BitConverter yields uppercase pairs like "AB-CD", so
                // removing dashes leaves 64 uppercase hex characters, the same case as the stored
                // digest.
                return BitConverter.ToString(sha256.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }
        #endregion
    }
}
