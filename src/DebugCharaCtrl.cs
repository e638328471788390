/*
 * Debug panel for editing one character's favorability and talk values in the saved user data.
 * Start fills the dropdown with every character name, then loads the first character's values into
 * the two input fields, and OnValueChanged reloads them when the selection changes. The
 * label-changed handlers parse the field text into pending numbers. Each submit button writes its
 * number to the selected character and saves the user data.
 */
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.UI;

public class DebugCharaCtrl : MonoBehaviour
{
    [SerializeField] private InputField favorability;
    [SerializeField] private InputField talk;
    [SerializeField] private Dropdown doropDown;

    private User.CharaData charaData;
    private int favorability_num;
    private int talk_num;

    // Use this for initialization
    void Start()
    {
        var tableList = CharacterData.GetAllCharacterData();

        foreach (var id in tableList)
        {
            doropDown.options.Add(new Dropdown.OptionData(id.name));
        }

        doropDown.value = 0;
        OnValueChanged(0);
        doropDown.RefreshShownValue();

        // The dropdown index itself is the key passed to GetCharaData, here and in both submit
        // handlers.
        charaData = Core.I.App.user.GetCharaData(doropDown.value);
        favorability_num = charaData.favorability;
        talk_num = charaData.talk;

        favorability.text = string.Format("{0}", favorability_num);
        talk.text = string.Format("{0}", talk_num);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnValueChanged(int result)
    {
        charaData = Core.I.App.user.GetCharaData(result);
        favorability_num = charaData.favorability;
        talk_num = charaData.talk;

        favorability.text = string.Format("{0}", favorability_num);
        talk.text = string.Format("{0}", talk_num);
    }

    public void OnFavorabilityLabelChanged()
    {
        // Text that is not a number, such as a cleared field, counts as 0.
        int.TryParse(favorability.text, out favorability_num);
    }

    public void OnTalkLabelChanged()
    {
        // Parsed the same way as favorability, so text that is not an integer becomes 0.
        int.TryParse(talk.text, out talk_num);
    }

    public void OnFavorabilitySubmitBtn()
    {
        Debug.Log("favorability = " + favorability_num);
        // Editing a field only changes favorability_num, and nothing reaches the user data until
        // this button is pressed.
        Core.I.App.user.GetCharaData(doropDown.value).favorability = favorability_num;
        Core.I.App.user.Save();
    }

    public void OnTalkSubmitBtn()
    {
        Debug.Log("talk = " + talk_num);
        Core.I.App.user.GetCharaData(doropDown.value).talk = talk_num;
        Core.I.App.user.Save();
    }
}
