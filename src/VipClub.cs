/*
 * Runs an email sign-up prompt. After app initialization, and again on each return from the
 * background, it may ask a server whether to open the "VIP" menu. Tapping the text field opens the
 * keyboard and mirrors the typed address into a sprite label; when the keyboard closes, the
 * address is checked to enable or reset the send button. Sending posts the address and then
 * switches to "VIPThanks". A "done" reply or the skip button stores DoneVIP, which stops later
 * prompts.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Linq;

public class VipClub : MonoBehaviour
{
    public float maxTextWidth = 80f;
    public exSpriteFont textMail;
    public Button textField;
    public Button skipButton;

    public Button sendButton;
    public exSpriteBorder sendBorder;
    public exSpriteFont sendFont;
    public Color sendActiveColor;

    private TouchScreenKeyboard keyboard;
    private bool mailCorrect;
    private string visibleText;
    private bool isHandlingKeyboard;
    private bool isSending;
    private bool isVipServerActive;

    //URLS
    private readonly string vipCheckUrl = "http://www.gamestudio.example/studio/trucker_construction/checkVip.php";
    private readonly string url = "http://www.gamestudio.example/studio/trucker_construction/index.php";

    //PluginMaAnagerKeys;
    private readonly string xmlVipKey = "VIP_CLUB";
    private readonly string tooLongAppendix = "...";
    /// <summary>
    /// Holds the full typed address. textMail may show a shortened copy, but only this value is
    /// validated and sent.
    /// </summary>
    private string realText = string.Empty;

    private void Awake()
    {
        textField.ButtonPressed += ButtonUp;
        sendButton.ButtonPressed += HandleSendButtonButtonPressed;
        skipButton.ButtonPressed += HandleSkipButtonButtonPressed;

        // Send stays unusable until HandleKeyboard accepts an address.
        DisableSendButton();
    }

    private void Start()
    {
        if (ApplicationInitialization.IsInitialized)
        {
            Init();
        }
        else
        {
            ApplicationInitialization.InitializedEvent += Init;
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added does nothing for C# events, so this works
        // whichever path Init took.
        ApplicationInitialization.InitializedEvent -= Init;
        PluginManager.BackFromBackgroundEvent -= CheckForVIP;
    }

    private void Init()
    {
        // Unsubscribing here keeps Init to a single run, and the resume hook repeats the check
        // each time the app returns.
        ApplicationInitialization.InitializedEvent -= Init;
        PluginManager.BackFromBackgroundEvent += CheckForVIP;
        CheckForVIP();
    }

    private void CheckForVIP()
    {
        if (PluginManagerUtil.GetRemoteParameter(xmlVipKey) == "TRUE")
        {
            // GetInt returns 0 for a missing key, so the prompt can first appear on the third
            // start and keeps appearing until DoneVIP is set.
            if ((ApplicationStartsCounter.StartsCount > 2) &&
                (PlayerPrefs.GetInt(PrefNamesInt.DoneVIP.ToString()) == 0) &&
                (Application.internetReachability != NetworkReachability.NotReachable))
            {
                StartCoroutine(CheckForOpenVIP());
            }
        }
        else
        {
            Debug.Log("OFF IN PLUGIN MANAGER");
        }
    }

    private IEnumerator CheckForOpenVIP()
    {
        // This wait uses scaled time. The reply counts if "TRUE" appears anywhere in its text.
        yield return new WaitForSeconds(0.5f);
        var www = new WWW(vipCheckUrl);

        yield return www;

        if (www.text.Contains("TRUE"))
        {
            MenuManager.Instance.EnableMenu("VIP", true, false);
        }
        else
        {
            Debug.Log("???????? NOT TRUE");
        }
    }

    private IEnumerator SendMail()
    {
        isSending = true;
        Dimmer.Instance.EnableDimm(true);

        // The menus switch after the request finishes, whatever the reply was; only
        // SendEmailToSerwerCor decides whether DoneVIP is stored.
        yield return StartCoroutine(SendEmailToSerwerCor(realText));

        Dimmer.Instance.DisableDimm(true);
        MenuManager.Instance.DisableMenu("VIP");
        MenuManager.Instance.EnableMenu("VIPThanks", true, false);
        isSending = false;
    }

    private IEnumerator SendEmailToSerwerCor(string email)
    {
        Debug.Log("SENDING:" + email);
        var wwwForm = new WWWForm();
        wwwForm.AddField("email", email);

        var www = new WWW(url + "?req=email", wwwForm);

        yield return www;

        Debug.Log(www.text);

        // Only the text between <body> and </body> is compared. For example,
        // "<html><body>done</body></html>" gives "done"; a reply without a body gives "".
        if (StripWwwData(www.text) == "done")
        {
            Debug.Log("DONE");
            DisableVIPForever();
        }
    }

    private void DisableSendButton()
    {
        sendButton.enabled = false;
        sendBorder.color = Color.gray;
        sendFont.botColor = Color.gray;
    }

    private void EnableSendButton()
    {
        sendButton.enabled = true;
        sendBorder.color = Color.white;
        sendFont.botColor = sendActiveColor;
    }

    private void DisableVIPForever()
    {
        PlayerPrefs.SetInt(PrefNamesInt.DoneVIP.ToString(), 1);
    }

    private void HandleSendButtonButtonPressed(Button button)
    {
        Debug.Log("SEND");

        // Presses are ignored while a send runs, so one tap can't start two posts.
        if (!isSending)
        {
            StartCoroutine(SendMail());
        }
    }

    private void HandleSkipButtonButtonPressed(Button button)
    {
        // Stores the same flag as a successful send; this handler doesn't change menus.
        DisableVIPForever();
    }

    private void ButtonUp(Button button)
    {
        Debug.Log("OPEN KEYBOARD");
        if (!isHandlingKeyboard)
        {
            Debug.Log("STARTING COROUTINE");
            StartCoroutine(HandleKeyboard());
        }
    }

    public bool isEmail(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        const string strRegex = "^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\." +
                                "[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\" +
                                ".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$";
        var re = new Regex(strRegex);
        if (re.IsMatch(text))
            return true;
        else
            return false;
    }

    private void OnDisable()
    {
        if (keyboard == null)
        {
            return;
        }

        if (keyboard.active)
        {
            keyboard.active = false;
        }
    }

    private string StripWwwData(string s)
    {
        // Returns the text after the first <body> up to the next tag, so "x<body>ok" with no
        // closing tag still gives "ok".
        string[] parts = s.Split(new[] { "<body>", "</body>" }, StringSplitOptions.None);
        return parts.Length > 1 ? parts[1] : string.Empty;
    }

    private IEnumerator HandleKeyboard()
    {
        isHandlingKeyboard = true;

        keyboard = new TouchScreenKeyboard(realText, TouchScreenKeyboardType.EmailAddress, false, false, false, false, "Enter your email");
        while (!keyboard.done)
        {
            realText = keyboard.text;
            textMail.text = realText;
            textMail.Commit();
            // Each pass cuts four characters and adds the three-character "...", a net loss of one
            // character per pass; for example "abcdefgh" becomes "abcd...".
            while (textMail.renderer.bounds.size.x > maxTextWidth)
            {
                textMail.text = textMail.text.Substring(0, textMail.text.Length - 4) + tooLongAppendix;
                textMail.Commit();
            }
            yield return null;
        }

        if (keyboard.done)
        {
            // An invalid address clears both the stored and the shown text, shows a popup, closes
            // the keyboard and disables send.
            mailCorrect = isEmail(realText);
            if (mailCorrect)
            {
                EnableSendButton();
            }
            else
            {
                textMail.text = string.Empty;
                realText = string.Empty;
                PluginManager.ShowPopup(string.Empty, "Incorrect email", "OK");
                keyboard.active = false;
                DisableSendButton();
            }
        }

        isHandlingKeyboard = false;
    }
}
