/*
 * Types scenario lines out character by character. Update reveals a growing prefix of the current
 * line over a time span proportional to its length. OnClick either completes the current line or
 * moves to the next one, and after the last line it calls OnEndMessageAction once. Playback waits
 * for isPlayStart to be set by the scene manager. Each line can also set the speaker name, change
 * the character's pose and expression through CharaImageCtrl, and play a one-shot or looping
 * sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour
{
    [SerializeField]
    private Text uiText;
    [Range(0.001f, 0.3f)]
    [SerializeField]
    private float intervalForCharacterDisplay = 0.05f;
    [SerializeField]
    private HyphenationJpn hyphenationJpn; 
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private GameObject underArrow;
    private string currentText = string.Empty;
    private float timeUntilDisplay = 0;
    /// <summary>
    /// A start time of 1 with a duration of 0 makes a line count as complete once Time.time passes
    /// 1.
    /// </summary>
    private float timeElapsed = 1;
    private int currentLine = 0;
    private int lastUpdateCharacter = -1;
    public System.Action OnEndMessageAction;
    private bool IsAllMessageEnd = false;
    public List<Scenarios> scenarios = new List<Scenarios>();

    /// <summary>
    /// These caches hold the last pose and expression, so lines that leave either as zero keep the
    /// character's previous look.
    /// </summary>
    private int expressionCache = -1;
    private CharaImageCtrl charaImage;
    private ScriptData.PoseType poseCache;
    [Serializable]
    public class Scenarios
    {
        public string name;
        public string message;
        public int expression;
        public ScriptData.PoseType pose;
        public MST_SOUND.ROW playSe;
        public bool isSeLoop;
        public Scenarios(ScriptData.Data script)
        {
            name = script.name;
            message = script.message;
            expression = script.expression_type;
            pose = script.pose_type;
            playSe = script.se;
            isSeLoop = script.is_se_loop;
        }
    }

    public bool IsCompleteDisplayText
    {
        get { return Time.time > timeElapsed + timeUntilDisplay; }
    }
    public bool isPlayStart = false;

    private void Awake()
    {
        scenarios = new List<Scenarios>();
        isPlayStart = false;
        nameText.text = string.Empty;
        uiText.text = string.Empty;
    }

    private IEnumerator Start()
    {
        underArrow.SetActive(false);
        while (!isPlayStart)
        {
            yield return null;
        }
        IsAllMessageEnd = false;
        SetNextLine();
        yield break;
    }

    /// <summary>
    /// Shows the first line's speaker and pose without starting its text or advancing currentLine.
    /// A name of "NONE" clears the name label, and an empty name leaves it unchanged.
    /// </summary>
    public void Initialize()
    {
        Scenarios scenario = scenarios[currentLine];

        if (!string.IsNullOrEmpty(scenario.name))
        {
            if (scenario.name.Equals("NONE"))
            {
                nameText.text = string.Empty;
            }
            else
            {
                nameText.text = scenarios[currentLine].name;
            }
        }
        if (charaImage != null)
        {
            charaImage.ChangePose(scenario.pose != 0 ? scenario.pose : poseCache, scenario.expression != 0 ? scenario.expression : expressionCache);
            poseCache = scenario.pose;
            expressionCache = scenario.expression;
        }

        uiText.text = string.Empty;
    }

    void Update()
    {
        if (IsAllMessageEnd)
        {
            return;
        }

        if (!isPlayStart)
        {
            return;
        }

        // Shows the fraction of elapsed time times the text length. Example: 20 characters at 0.05
        // seconds each last 1.0 second, so 10 characters show at 0.5 seconds. The label is
        // rewritten only when the count changes.
        int displayCharacterCount = (int)(Mathf.Clamp01((Time.time - timeElapsed) / timeUntilDisplay) * currentText.Length);

        if (displayCharacterCount != lastUpdateCharacter)
        {
            uiText.text = currentText.Substring(0, displayCharacterCount);
            lastUpdateCharacter = displayCharacterCount;
        }

        // 矢印制御
        if (IsCompleteDisplayText)
        {
            if (!underArrow.activeSelf)
            {
                underArrow.SetActive(true);
            }
        }
        else if (underArrow.activeSelf)
        {
            underArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Because currentLine is incremented after a line is shown, reaching the scenario count means
    /// the last line has finished. The end flag is set before the callback so that later clicks are
    /// ignored.
    /// </summary>
    public void OnClick()
    {
        if (IsAllMessageEnd)
        {
            return;
        }

        if (!isPlayStart)
        {
            return;
        }

        if (IsCompleteDisplayText)
        {
            if (currentLine == scenarios.Count)
            {
                IsAllMessageEnd = true;
                OnEndMessageAction();
                return;
            }
            if (currentLine < scenarios.Count)
            {
                SetNextLine();
                SoundManager.I.PlaySe(MST_SOUND.ROW.SE_005);
            }
        }
        else
        {
            // A zero duration makes the ratio clamp to 1 on later frames, so the whole line
            // appears at once.
            timeUntilDisplay = 0;
        }
    }
    /// <summary>
    /// The message is pre-wrapped by the Japanese hyphenation helper for this label before any
    /// characters are revealed. Any looping sound from the previous line is stopped first, and a
    /// sound value of zero plays nothing.
    /// </summary>
    private void SetNextLine()
    {
        Scenarios scenario = scenarios[currentLine];
        currentText = hyphenationJpn.GetFormatedText(uiText, scenario.message);
        uiText.text = string.Empty;

        if (!string.IsNullOrEmpty(scenario.name))
        {
            if (scenario.name.Equals("NONE"))
            {
                nameText.text = string.Empty;
            }
            else
            {
                nameText.text = scenarios[currentLine].name;
            }
        }
        if (charaImage != null)
        {
            charaImage.ChangePose(scenario.pose != 0 ? scenario.pose : poseCache, scenario.expression != 0 ? scenario.expression : expressionCache);
            if(scenario.pose != 0)
            {
                poseCache = scenario.pose;
            }
            if(scenario.expression != 0)
            {
                expressionCache = scenario.expression;
            }
            Debug.Log("poseCache[" + poseCache + "]");
            Debug.Log("expressionCache[" + expressionCache + "]");
        }
        SoundManager.I.StopLoopSe();
        if (scenario.playSe != 0)
        {
            if (scenario.isSeLoop)
            {
                SoundManager.I.PlayLoopSe(scenario.playSe);
            }
            else
            { 
                SoundManager.I.PlaySe(scenario.playSe);
            }
        }

        // The duration comes from the wrapped text length, and the reveal restarts from now.
        // Resetting the last count to -1 forces the label to refresh on the next frame.
        timeUntilDisplay = currentText.Length * intervalForCharacterDisplay;
        timeElapsed = Time.time;
        currentLine++;
        lastUpdateCharacter = -1;
    }

    public void SetCharaImage(CharaImageCtrl chara)
    {
        charaImage = chara;
    }
}
