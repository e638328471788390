// Scene builders for the debug scene (SceneDebug) and the IAP test screen (SceneTest), from blanks.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Utility;
using static GameWorld;

public static class DebugScenes
{
    /// <summary>
    /// SceneDebug: the DebugManager; its menu holds the point, character, time and the two wait
    /// controls (wait and appear); the replay list has eight buttons and its dropdown wired.
    /// </summary>
    public static void SceneDebug()
    {
        Host.Blank<DebugManager>(m =>
        {
            var menu = Get<GameObject>(m, "menuPanel").transform;
            Host.Child<DebugPointCtrl>(menu);
            Host.Child<DebugTimeCtrl>(menu);
            Host.Child<DebugWaitTimeCtrl>(menu, "Wait");
            Set(Host.Child<DebugWaitTimeCtrl>(menu, "Appear"), "type", DebugWaitTimeCtrl.Type.Appear);
            var chara = Host.Child<DebugCharaCtrl>(menu);
            Get<Dropdown>(chara, "doropDown").onValueChanged.AddListener(chara.OnValueChanged);
            var check = Get<DebugScriptCheck>(m, "scriptCheck");
            Get<Dropdown>(check, "doropDown").onValueChanged.AddListener(check.OnValueChanged);
            var buttons = Get<List<DebugEventBtn>>(check, "buttonList");
            for (int i = 0; i < 8; i++) buttons.Add(Host.Child<DebugEventBtn>(check, "Btn" + i));
        });
    }

    /// <summary>SceneTest: the IAPTest screen with the pay item table's products and its three buttons.</summary>
    public static void SceneTest()
    {
        Host.Blank<IAPTest>(t =>
        {
            var db = Cymemex.Framework.Core.I.App.PayItemDb;
            for (int i = 0; i < db.count; i++)
                t.iapItemList.Add(new InAppPurchaseItem { productId = db.getStr(i, (int)MST_PAY_ITEM.COLUMN.product_id), productType = (UnityEngine.Purchasing.ProductType)db.getInt(i, (int)MST_PAY_ITEM.COLUMN.product_type) });
            foreach (var name in new[] { "Btn_Init", "Btn_BuyItem", "Btn_Restore" })
            {
                var b = Host.Child<Button>(t, name);
                b.onClick.AddListener(() => t.OnButtonClick(b.gameObject));
            }
        });
    }
}
