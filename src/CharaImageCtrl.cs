/*
 * Shows a character on a RawImage, using four pose arrays of textures that each hold one entry per
 * facial expression. Expressions are 1-based and pick the texture at index expression minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaImageCtrl : MonoBehaviour
{
    [SerializeField]
    private RawImage charaImage;
    [SerializeField]
    public PoseData poseList;

    [System.Serializable]
    public class PoseData
    {
        public Texture[] pose_a;
        public Texture[] pose_b;
        public Texture[] pose_c;
        public Texture[] pose_d;
    }

    /// <summary>
    /// Always starts on the first texture of pose A, so pose_a must have at least one entry.
    /// </summary>
    public void Initialize()
    {
        charaImage.texture = poseList.pose_a[0];
    }

    /// <summary>
    /// Expressions below 1 leave the image unchanged. TextController's cache starts at -1, so a
    /// first line with expression 0 does not change the face. An expression larger than the array's
    /// length is also ignored: expression 3 with two pose_b textures does nothing.
    /// </summary>
    public void ChangePose(ScriptData.PoseType pose , int expression)
    {
        Debug.LogFormat("[pose : {0}][expression : {1}]", pose, expression);
        if (expression < 1)
        {
            return;
        }
        switch (pose)
        {
            case ScriptData.PoseType.None:
                break;
            case ScriptData.PoseType.PoseA:
                if(poseList.pose_a.Length > 0 && poseList.pose_a.Length >= expression)
                {
                    charaImage.texture = poseList.pose_a[expression - 1];
                }
                break;
            case ScriptData.PoseType.PoseB:
                if (poseList.pose_b.Length > 0 && poseList.pose_b.Length >= expression)
                {
                    charaImage.texture = poseList.pose_b[expression - 1];
                }
                break;
            case ScriptData.PoseType.PoseC:
                if (poseList.pose_c.Length > 0 && poseList.pose_c.Length >= expression)
                {
                    charaImage.texture = poseList.pose_c[expression - 1];
                }
                break;
            case ScriptData.PoseType.PoseD:
                if (poseList.pose_d.Length > 0 && poseList.pose_d.Length >= expression)
                {
                    charaImage.texture = poseList.pose_d[expression - 1];
                }
                break;
        }
    }
}
