/*
 * Debug panel that simulates the character lottery for a chosen item and area. Initialize fills
 * both dropdowns and the run count field, and the dropdown handlers store the selected index.
 * Execute sums the item's and the area's per-character weights into one table, draws from it count
 * times, and prints each character's summed weight beside how many times it was drawn.
 */
using Cymemex.Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugLotCtrl : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Dropdown itemDropDown;
    [SerializeField]
    private Dropdown areaDropDown;
    [SerializeField]
    private Text result;

    [SerializeField]
    private InputField counter;

    private int itemId = -1;
    private int areaId = -1;
    private int count = 100;

    private const string RESULT_TEXT = "キャラ名[{0}]\t\t期待値[{1,3}]結果[{2}]\n";

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void Initialize()
    {
        var itemDataList = ItemData.GetAllItemData();
        var areaDataList = AreaData.GetAllAreaData();

        areaDropDown.ClearOptions();
        itemDropDown.ClearOptions();

        foreach (ItemData id in itemDataList)
        {
            itemDropDown.options.Add(new Dropdown.OptionData(id.name));
        }
        itemDropDown.value = 0;
        ItemUpdate(0);
        itemDropDown.RefreshShownValue();

        foreach (AreaData ad in areaDataList)
        {
            areaDropDown.options.Add(new Dropdown.OptionData(ad.area_name + " - " + ad.installation_time));
        }
        areaDropDown.value = 0;
        AreaUpdate(0);
        areaDropDown.RefreshShownValue();

        counter.text = count.ToString();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AreaUpdate(int id)
    {
        areaId = id;
    }

    public void ItemUpdate(int id)
    {
        itemId = id;
    }

    public void OnLabelChanged()
    {
        int result = 1;

        // Whole numbers are clamped to 1–1000, so 5000 becomes 1000 and -3 becomes 1. TryParse
        // writes 0 to result when it fails, which means text that is not a whole number skips the
        // clamp and gives a count of 0.
        if (int.TryParse(counter.text, out result))
        {
            if (result <= 0) result = 1;
            if (result > 1000) result = 1000;
        }

        count = result;
        counter.text = count.ToString();
    }

    public void Execute()
    {
        var lotDic = new Dictionary<int, int>();

        var item = new ItemData(itemId);

        Debug.Log("アイテム：" + item.name);

        foreach (KeyValuePair<int, int> keyVal in item.incidence)
        {
            // Weights for the same character key are added together, so an item weight of 10 and
            // an area weight of 5 for one character give 15.
            if (!lotDic.ContainsKey(keyVal.Key)) lotDic.Add(keyVal.Key, keyVal.Value);
            else lotDic[keyVal.Key] += keyVal.Value;
        }

        var area = new AreaData(areaId);

        Debug.Log("エリア：" + area.area_name + " - " + area.installation_time);

        foreach (KeyValuePair<int, int> keyVal in area.incidence)
        {
            if (!lotDic.ContainsKey(keyVal.Key)) lotDic.Add(keyVal.Key, keyVal.Value);
            else lotDic[keyVal.Key] += keyVal.Value;
        }

        var checkDic = new Dictionary<int,int>();

        var characterDataList = CharacterData.GetAllCharacterData();

        foreach (var character in characterDataList)
        {
            if (!checkDic.ContainsKey(character.id))
            {
                checkDic.Add(character.id, 0);
            }
        }

        for (int i = 0; i < count; i++)
        {
            // The drawn key has to be a character id already in checkDic, otherwise the indexer
            // throws.
            checkDic[Core.I.App.GetLottaryResult<int>(lotDic)]++;
        }

        string message = string.Empty;
        
        foreach (KeyValuePair<int, int> keyVal in checkDic)
        {
            // The character list is indexed by the id key, and names are padded with full-width
            // spaces to six characters. The middle column shows the summed weight from lotDic.
            message += string.Format(RESULT_TEXT, characterDataList[keyVal.Key].name.PadRight(6, '　'), lotDic[keyVal.Key], keyVal.Value);
        }

        result.text = message;
    }
}
