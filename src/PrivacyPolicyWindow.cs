/*
 * Gives buttons that open the legal pages in the browser, each with a click sound, and a
 * data-management dialog. The BackHUD window is shown while this window is shown and hidden when
 * it hides. The dialog's answer reaches the consent handler through dataManagementCallback, which
 * is subscribed in OnShown and unsubscribed in OnWillHide.
 */
using UnityEngine;
using Valtanix.UI;

public class PrivacyPolicyWindow : StandardWindow {
    IWindow backHud;
    string[] defaultLinks = new string[] {
    "https://www.publisher.example/protocol/site/privacy.html",
    "http://www.publisher.example/protocol/site/tos.html",
    "http://www.publisher.example/protocol/site/ad-choice.html",
    "http://www.publisher.example/en-us/opt-out/index.html?pkg=com.example.game"
  };

    public void TermsOfServiceButton() {
        Core.Audio.Play("Button");
        Application.OpenURL(defaultLinks[1]);
    }

    public void PrivacyPolicyButton() {
        Core.Audio.Play("Button");
        Application.OpenURL(defaultLinks[0]);
    }

    public void AdChoicesButton() {
        Core.Audio.Play("Button");
        Application.OpenURL(defaultLinks[3]);
    }

    public void DataManagementButton() {
        Core.Audio.Play("Button");
        // The dialog's button index is forwarded through the event; index 0 is the first button,
        // "Confirm", and 1 is "Cancel".
        Core.UI.DefinedWindows.MessageDialog.Show("Don’t collect my data", "DataInfoPopup",
          new string[]{"Confirm", "Cancel"}, x => {
            dataManagementCallback(x);
          });
    }

    private event System.Action<int> dataManagementCallback;

    protected override void OnWillShow() {
        base.OnWillShow();
    }

    protected override void OnShown() {
        base.OnShown();

        // BackHUD is looked up once and cached; if it is not found the show is skipped and the
        // lookup is tried again on the next call.
        if (backHud == null)
            backHud = Core.UI.GetWindow("BackHUD");
        if (backHud != null)
            backHud.Show();
        // Subscribed on each show and removed on each hide, so the handler is attached once for
        // each time the window is open.
        dataManagementCallback += PrivacyPolicyWindow_dataManagementCallback;
    }

    protected override void OnWillHide() {
        base.OnWillHide();
        if (backHud == null)
            backHud = Core.UI.GetWindow("BackHUD");
        if (backHud != null)
            backHud.Hide();
        dataManagementCallback -= PrivacyPolicyWindow_dataManagementCallback;
    }

    private void PrivacyPolicyWindow_dataManagementCallback(int buttonId) {

        Debug.LogError(buttonId);

        // Confirm (0) records that the player chose not to stay informed and reports consent as
        // false to the native layer; Cancel (1) records and reports true. Any other index changes
        // nothing.
        if (buttonId == 0) {
            CMPGDPRUtils.Instance.setGDPRAgreedAdStayInformed(false);
            PM.Utils.PMNativeUtils.ConsentChange(false);
        } else if (buttonId == 1) {
            CMPGDPRUtils.Instance.setGDPRAgreedAdStayInformed(true);
            PM.Utils.PMNativeUtils.ConsentChange(true);
        }
    }
}
