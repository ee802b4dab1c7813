/*
 * Plays a scripted chat between levels, revealing message objects one at a time as send is tapped.
 * The current level picks a block of the conversation, shows its earlier messages at once and
 * scrolls to them. Each tap reveals the next message, then CheckMessages starts one of four
 * coroutines, chosen by whether the index is in devilMessage and in messageinrow. Devil-index
 * messages are revealed by their coroutine after a delay. Send stays disabled until a coroutine or
 * the video closer re-enables it. When the block is finished, the currentCount reached decides
 * which level LevelManager generates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Converstion : MonoBehaviour
{
    public GameObject[] messages;
    int currentLevel;
    int messageCount;


    int currentCount;

    public GameObject content;
    /// <summary>
    /// Indices that select the in-row coroutines; each in-row devil index is followed by another
    /// devil index, which ScrollTwoDevilMessage shows along with it.
    /// </summary>
    int[] messageinrow = new int[] { 3, 6, 9, 13, 19,26};
    int[] devilMessage = new int[] { 0, 2, 5, 9, 10, 13, 14,16,19, 20,23,26,27 };
    /// <summary>
    /// Indices after which send stays disabled until PlayVideo's closer re-enables it.
    /// </summary>
    int[] videoMessages = new int[] { 2 };

    public GameObject closeButton;
    bool isDevil;
    bool isInRow;

    Vector2 maxPanelPos;

    public GameObject[] videoClips;
    public Button sendButton;

    void Start()
    {
        currentLevel = LevelManager.instance.currentLevel;
        CheckMessageLine();
    }

    void CheckMessageLine()
    {
        // Only these levels have a block; for any other level both counts stay 0, so a tap goes
        // straight to SwitchToLevel, where no case matches.
        switch (currentLevel)
        {
            case 0:
                sendButton.interactable = false;
                messageCount = 8;
                currentCount = 0;
                CheckMessages();
                break;
            // Block from index 8 to 12: messages 0 to 7 reappear at once, and taps then reveal 8
            // through 11.
            case 11:
                messageCount = 12;
                currentCount = 8;
                // maxPanelPos is still zero here, so the content lands at 302 × -6 = -1812.
                MoveScrollPad(-6);
                for (int i = 0; i < currentCount; i++)
                {
                    messages[i].SetActive(true);
                    messages[i].transform.GetChild(0).GetComponent<Animator>().SetTrigger("popUp");
                }
                sendButton.interactable = true;
                sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);

                break;
            case 25:
                messageCount = 15;
                currentCount = 12;
                MoveScrollPad(-3);
                for (int i = 0; i < currentCount; i++)
                {
                    messages[i].SetActive(true);
                    messages[i].transform.GetChild(0).GetComponent<Animator>().SetTrigger("popUp");
                }
                sendButton.interactable = true;
                sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);

                break;
            case 41:
                messageCount = 18;
                currentCount = 15;
                MoveScrollPad(-0.9f);
                for (int i = 0; i < currentCount; i++)
                {
                    messages[i].SetActive(true);
                    messages[i].transform.GetChild(0).GetComponent<Animator>().SetTrigger("popUp");
                }
                sendButton.interactable = true;
                sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);

                break;
            case 61:
                messageCount = 22;
                currentCount = 18;
                MoveScrollPad(1.4f);
                for (int i = 0; i < currentCount; i++)
                {
                    messages[i].SetActive(true);
                    messages[i].transform.GetChild(0).GetComponent<Animator>().SetTrigger("popUp");
                }
                sendButton.interactable = true;
                sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);

                break;
            case 91:
                messageCount = 25;
                currentCount = 22;
                MoveScrollPad(4.8f);
                for (int i = 0; i < currentCount; i++)
                {
                    messages[i].SetActive(true);
                    messages[i].transform.GetChild(0).GetComponent<Animator>().SetTrigger("popUp");
                }
                sendButton.interactable = true;
                sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);

                break;
            case 121:
                messageCount = 29;
                currentCount = 25;
                MoveScrollPad(6.8f);
                for (int i = 0; i < currentCount; i++)
                {
                    messages[i].SetActive(true);
                    messages[i].transform.GetChild(0).GetComponent<Animator>().SetTrigger("popUp");
                }
                sendButton.interactable = true;
                sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);

                break;
        }
    }
    public void TapToContinue()
    {
        // This activation is what shows non-devil messages; ScrollGodMessage never activates one
        // itself.
        if (currentCount < messageCount)
        {
            messages[currentCount].SetActive(true);
            CheckMessages();
            sendButton.interactable = false;
        }
        else
        {
            SwitchToLevel();
        }
    }

    void SwitchToLevel()
    {
        // currentCount equals messageCount once all messages are shown, so it names the block: 8
        // leads to GenerateLevel(-1), and each later total leads to the level that block started
        // at.
        switch (currentCount)
        {
            case 8:
                LevelManager.instance.GenerateLevel(-1);
                break;
            case 12:
                LevelManager.instance.GenerateLevel(11);
                break;
            case 15:
                LevelManager.instance.GenerateLevel(25);
                break;
            case 18:
                LevelManager.instance.GenerateLevel(41);
                break;
            case 22:
                LevelManager.instance.GenerateLevel(61);
                break;
            case 25:
                LevelManager.instance.GenerateLevel(91);
                break;
            case 29:
                LevelManager.instance.GenerateLevel(121);
                break;
        }
    }
    #region Srcoll Message

    void CheckMessages()
    {

        if (currentCount < messageCount)
        {
            CheckWhichMessage();
            CheckMessageInRow();

            if (isDevil)
            {
                if (isInRow)
                {
                    // Each coroutine takes the delay first, then the scroll multiple.
                    StartCoroutine(ScrollTwoDevilMessage(2, 1.5f));
                }
                else
                {
                    StartCoroutine(ScrollDevilMessage(2, 0.9f));
                }
            }
            else
            {
                if (isInRow)
                {
                    StartCoroutine(ScrollTwoGodMessage(1.5f, 1));
                }
                else
                {

                    StartCoroutine(ScrollGodMessage(1.5f, 0.9f));
                }
            }
        }
        else
        {
            // All messages of the block are shown, so the close button appears instead of another
            // reveal.
            closeButton.SetActive(true);
            closeButton.GetComponent<Button>().interactable = true;
            closeButton.GetComponent<Button>().GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);

        }

    }
    void CheckWhichMessage()
    {

        // A match sets true and stops; otherwise the last miss leaves false, so this works as a
        // membership test.
        for (int i = 0; i < devilMessage.Length; i++)
        {
            if (currentCount == devilMessage[i])
            {
                isDevil = true;
                break;
            }
            else
            {
                isDevil = false;
            }
        }
    }
    void CheckMessageInRow()
    {
        for (int i = 0; i < messageinrow.Length; i++)
        {
            if (currentCount == messageinrow[i])
            {
                isInRow = true;
                break;
            }
            else
            {
                isInRow = false;
            }
        }
    }

    void MoveScrollPad(float times)
    {
        // At index 2 or below the position is only recorded; after that, each call offsets from
        // the last recorded position, so moves accumulate: a recorded 0 with times 0.9 gives
        // 271.8, and the next 0.9 gives 543.6.
        if (currentCount > 2)
        {
            content.transform.localPosition = new Vector2(0, maxPanelPos.y + 302 * times);
        }

        maxPanelPos = content.transform.localPosition;
    }

    public void ClampScrollPos()
    {
        // Keeps the content's y from exceeding the last position set by MoveScrollPad.
        if (content.transform.localPosition.y >= maxPanelPos.y)
        {
            content.transform.localPosition = maxPanelPos;
        }
    }

    public void PlayVideo(int clipNumber)
    {
        videoClips[clipNumber].SetActive(true);
        // After 9.5 s the clip closes and send is re-enabled, which is the only way send returns
        // after a video message.
        StartCoroutine(CloseVideoAuto(9.5f,clipNumber));
    }

    IEnumerator CloseVideoAuto(float delay,int clipNumber)
    {
        yield return new WaitForSeconds(delay);
        videoClips[clipNumber].SetActive(false);
        sendButton.interactable = true;
        sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);
        StopCoroutine("CloseVideoAuto");
    }
    IEnumerator ScrollDevilMessage(float delay,float times)
    {

        MoveScrollPad(times);
        messages[currentCount].SetActive(true);


        yield return new WaitForSeconds(delay);
        // Send is re-enabled unless the current message is in videoMessages.
        for (int i = 0; i < videoMessages.Length; i++)
        {
            if (currentCount != videoMessages[i])
            {
                sendButton.interactable = true;
                sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);
            }
        }
        // Incremented only after the delay, so the video check above still sees the message just
        // shown.
        currentCount++;
        StopCoroutine("ScrollDevilMessage");


    }
    IEnumerator ScrollTwoGodMessage(float delay,float times)
    {
        MoveScrollPad(times);
        messages[currentCount].SetActive(true);
        // The increment comes before the wait, so the next tap reveals the following index; this
        // coroutine ends the chain by re-enabling send.
        currentCount++;
        yield return new WaitForSeconds(delay);

        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.send, 1);


        sendButton.interactable = true;
        sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);
        StopCoroutine("ScrollTwoGodMessage");

    }
    IEnumerator ScrollTwoDevilMessage(float delay,float times)
    {
        MoveScrollPad(times);
        messages[currentCount].SetActive(true);

        currentCount++;
        yield return new WaitForSeconds(delay);

        // Second devil message of the pair, shown after the same delay that also comes before send
        // returns.
        messages[currentCount].SetActive(true);
        currentCount++;
        yield return new WaitForSeconds(delay);
        sendButton.interactable = true;
        sendButton.GetComponent<Animator>().SetTrigger(sendButton.animationTriggers.normalTrigger);
        StopCoroutine("ScrollTwoDevilMessage");


    }
    IEnumerator ScrollGodMessage(float delay,float times)
    {
        MoveScrollPad(times);
        // No activation here, because TapToContinue already showed this message. After the delay,
        // CheckMessages runs for the next index, which starts its own coroutine without waiting
        // for a tap.
        currentCount++;


        yield return new WaitForSeconds(delay);

        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.send, 1);

        CheckMessages();
        StopCoroutine("ScrollGodMessage");
    }
    #endregion
}
