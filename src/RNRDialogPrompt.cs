/*
 * Shows a modal prompt with an optional image, a localized message, and either a single OK button
 * or a Yes/No pair. SetupPrompt must run before the panel initializes, because InitializePanel
 * picks the buttons by whether a target object was given. Yes calls SendMessage on the target with
 * the stored method name. No, OK and cancel close the panel and, when there is a target and a
 * non-empty no-message, send that instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RNRDialogPrompt : RNRMenuPanel
{
    public exSpriteBorder Background;
    public exSprite PromptImage;
    public RNRSpriteFontLayout PromptMessage;
    public Transform MenuItemParent;
    /// <summary>
    /// Seconds of blocked input after the prompt opens.
    /// </summary>
    public float InputDelay = 0.5f;

    private GameObject _targetReceiver;
    private string _targetMessage = string.Empty;
    private string _noMessage = string.Empty;
    private bool _isPurchaseDialog;

    protected override void InitializePanel()
    {
        // Scaled game time stops while the prompt is up.
        Time.timeScale = 0;
        
        RNRMenuItem lMenuItem = GetMenuItem("OK");
        RNRMenuItem lMenuItem2 = GetMenuItem("No");
        RNRMenuItem lMenuItem3 = GetMenuItem("Yes");

        // With no target, only OK is kept and it just closes. With a target, OK is dropped, Yes is
        // selected first and sends the target message, and No closes.
        if (_targetReceiver == null)
        {
            lMenuItem2.gameObject.SetActive(false);
            MenuItems.Remove(lMenuItem2);
            lMenuItem3.gameObject.SetActive(false);
            MenuItems.Remove(lMenuItem3);
            FirstItemSelected = "OK";
            lMenuItem.Clicked += CloseNullPrompt;
        }
        else
        {
            lMenuItem.gameObject.SetActive(false);
            MenuItems.Remove(lMenuItem);
            FirstItemSelected = "Yes";
            lMenuItem3.Clicked += SendTargetMessage;
            lMenuItem2.Clicked += CloseNullPrompt;
        }

        StartCoroutine("DelayInput");
    }

    private IEnumerator DelayInput()
    {
        RNRGameManager.PreventInput();
        yield return new WaitForSeconds(InputDelay);
        RNRGameManager.ResumeInput();
    }

    public void SetupPrompt(string aImage, string aPromptTextID, GameObject aTarget, string aMessage)
    {
        SetupPrompt(aImage, aPromptTextID, aTarget, aMessage, string.Empty);
    }

    public void SetupPrompt(string aImage, string aPromptTextID, GameObject aTarget, string aMessage, string aNoMessage)
    {
        SetupPrompt(aImage, aPromptTextID, aTarget, aMessage, aNoMessage, false);
    }

    /// <summary>
    /// Without an image, the message moves up into the image's place and gains that height: an
    /// image at y 40 and a message at y 10 give a 30-unit lift and 30 more MaxHeight.
    /// </summary>
    public void SetupPrompt(string aImage, string aPromptTextID, GameObject aTarget, string aMessage, string aNoMessage, bool aIsPurchaseDialog)
    {
        if (aImage != string.Empty)
        {
            PromptImage.SetSprite(PromptImage.atlas, PromptImage.atlas.GetIndexByName(aImage), false);
        }
        else
        {
            PromptImage.enabled = false;
            float lDiff = PromptImage.transform.position.y - PromptMessage.transform.position.y;
            PromptMessage.transform.position += Vector3.up * lDiff;
            PromptMessage.MaxHeight += lDiff;
        }

        PromptMessage.SetText(GlobalData.GetLocalizedString(aPromptTextID));

        // Overflowing text grows the background by the excess and splits the shift: buttons move
        // down half, image and message move up half, so an excess of 20 gives shifts of 10 each
        // way.
        if (PromptMessage.IsSpillingOver)
        {
            float lDiff = PromptMessage.Height - PromptMessage.MaxHeight;

            Background.height += lDiff;
            Background.Commit();

            MenuItemParent.transform.position += Vector3.down * lDiff / 2.0f;
            
            if (PromptImage.enabled)
            {
                PromptImage.transform.position += Vector3.up * lDiff / 2.0f;
            }

            PromptMessage.transform.position += Vector3.up * lDiff / 2.0f;
            PromptMessage.MaxHeight += lDiff;

        }

        _targetReceiver = aTarget;
        _targetMessage = aMessage;
        _noMessage = aNoMessage;
        _isPurchaseDialog = aIsPurchaseDialog;
    }

    /// <summary>
    /// The prompt closes before the target's method runs, so that method sees it already closed.
    /// </summary>
    private void SendTargetMessage(RNRMenuItem aItem)
    {
        ClosePanel();
        _targetReceiver.SendMessage(_targetMessage);
    }

    private void CloseNullPrompt(RNRMenuItem aItem)
    {
        ClosePanel();
        if (_targetReceiver != null && _noMessage != string.Empty)
        {
            _targetReceiver.SendMessage(_noMessage);
        }
    }

    public override void OnMenuCancel()
    {
        CloseNullPrompt(null);
    }

    /// <summary>
    /// Input is resumed here as well, in case the panel closes before DelayInput finishes.
    /// </summary>
    public override void ClosePanel()
    {
        RNRGameManager.ResumeInput();
        base.ClosePanel();
    }
}
