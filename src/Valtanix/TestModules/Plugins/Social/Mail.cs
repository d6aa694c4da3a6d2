/*
 * Test mail plugin. Both composer overloads only log their arguments. No config is read, and
 * nothing is shown or sent.
 */
using Valtanix.Plugins.Social;

namespace Valtanix.TestModules.Plugins.Social
{
    public class Mail : IMail
    {
        public void Initialize()
        {
        }

        public void Deinitialize()
        {
        }

        public void ShowComposer(string toAddress, string subject, string text, bool isHTML)
        {
            // Null arguments are written as empty text by the format call.
            Log.InfoFormat("Show Mail composer. Address: {0}, Subject: {1}, Text: {2}, HTML: {3}", toAddress, subject, text, isHTML);
        }

        public void ShowComposer(string toAddress, string subject, string text, string imageUrl)
        {
            Log.InfoFormat("Show Mail composer. Address: {0}, Subject: {1}, Text: {2}, imageUrl: {3}", toAddress, subject, text, imageUrl);
        }
    }
}
