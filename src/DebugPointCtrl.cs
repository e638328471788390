/*
 * Debug panel for editing the user's three point balances. Start copies the saved values into
 * pending fields and into the inputs. Each label handler parses its input into the matching
 * pending value. Each submit button writes that one value, saves the user and refreshes the
 * header's point display.
 */
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.UI;

public class DebugPointCtrl : MonoBehaviour
{
    [SerializeField]
    private InputField freePoint;
    [SerializeField]
    private InputField payPoint;
    [SerializeField]
    private InputField freePayPoint;

    private int free;
    private int pay;
    private int freepay;

    // Use this for initialization
    void Start()
    {
         free = Core.I.App.user.PointData.freePoint;
         pay = Core.I.App.user.PointData.payPoint;
         freepay = Core.I.App.user.PointData.freePayPoint;

        freePoint.text = string.Format("{0}", Core.I.App.user.PointData.freePoint);
        payPoint.text = string.Format("{0}", Core.I.App.user.PointData.payPoint);
        freePayPoint.text = string.Format("{0}", Core.I.App.user.PointData.freePayPoint);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnFreeSubmitBtn()
    {
        // Only this button's value is written, and the other pending values stay unsaved.
        Core.I.App.user.PointData.freePoint = free;
        Core.I.App.user.Save();
        SingletonMonoBehaviour<CommonHeader>.I.UpdatePoint();
    }

    public void OnPaySubmitBtn()
    {
        Core.I.App.user.PointData.payPoint = pay;
        Core.I.App.user.Save();
        SingletonMonoBehaviour<CommonHeader>.I.UpdatePoint();
    }

    public void OnFreePaySubmitBtn()
    {
        Core.I.App.user.PointData.freePayPoint = freepay;
        Core.I.App.user.Save();
        SingletonMonoBehaviour<CommonHeader>.I.UpdatePoint();
    }

    public void OnFreePointLabelChanged()
    {
        // Text that is not a whole number becomes 0, and values above 999999999 are capped at
        // 999999999. Negative numbers pass through unchanged.
        if (!int.TryParse(freePoint.text, out free)) free = 0;
        if (free > 999999999) free = 999999999;
    }

    public void OnPayPointLabelChanged()
    {
        if (!int.TryParse(payPoint.text, out pay)) pay = 0;
        if (pay > 999999999) pay = 999999999;
    }

    public void OnFreePayPointLabelChanged()
    {
        if (!int.TryParse(freePayPoint.text, out freepay)) freepay = 0;
        if (freepay > 999999999) freepay = 999999999;
    }
}
